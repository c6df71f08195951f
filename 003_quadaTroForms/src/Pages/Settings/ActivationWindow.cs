/*
 * Builds the licensing dialogs: an activation window, a nested window that shows a redeemed key
 * once, a usage agreement window, and helpers that turn license state into text. The activation
 * window either redeems a code (with an optional invite code) through ILicenseService or writes
 * the email and code to UserSettings and then verifies them. A redeem that returns a key but no
 * purchase switches the dialog to activate mode with that key filled in. Each window keeps its own
 * lang field, so its texts can change language without changing the app-wide language.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using License = quadaTro.Core.Auth.License;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.State;

namespace quadaTro.Forms.Pages.Settings
{
    /// <summary>
    /// Open it through ShowFor, which disposes it when the modal loop ends. While busy is set, the
    /// confirm button cannot start a second request, and neither cancel nor Escape closes the
    /// window.
    /// </summary>
    public sealed class ActivationWindow : SkWindow
    {
        /// <summary>
        /// Design-pixel widths for the window, the input column of the form panel, and the cancel
        /// and confirm buttons.
        /// </summary>
        private const float WindowWidth = 480, ControlWidth = 270, ActionWidth = 132;

        /// <summary>
        /// Index of the redeem tab in the mode strip; index 1 is activate. The strip starts on
        /// redeem.
        /// </summary>
        private const int RedeemMode = 0;
        private const string ShopUrl = "https://shop.example";

        /// <summary>
        /// Either dependency may be null. With no license service, confirm stops after checking the
        /// inputs. With no settings, theme and language choices are not stored.
        /// </summary>
        private readonly ILicenseService? licenses;
        private readonly UserSettings? settings;
        private readonly SkSelect language;
        private readonly SkTabStrip mode;
        private readonly SkTextBox email, code;
        private readonly SkSettingRow codeRow;
        private readonly SkTextBox invite;
        private readonly FormRow inviteRow;
        private readonly SkLabel status;
        private readonly SkKey confirm;
        private readonly Flex col;
        /// <summary>
        /// Language for this window's texts only. Every L-wrapped text reads this field each time
        /// it resolves, so changing it and refreshing retranslates all labels.
        /// </summary>
        private AppLanguage lang;
        /// <summary>
        /// Set once the user picks a language here; only then is the choice saved after a purchased
        /// result.
        /// </summary>
        private bool languagePicked;
        private bool busy;

        public ActivationWindow(ILicenseService? licenses, UserSettings? settings)
        {
            this.licenses = licenses;
            this.settings = settings;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Text = T("activation.title");

            var message = new SkLabel { Text = L("activation.message"), FontPx = 12, Bold = false, Dim = true, Wrap = true };
            var form = new FormPanel(ControlWidth);
            // Select indices follow AppLanguages.All order and SetLanguage casts the index
            // straight to AppLanguage, so that list must stay in enum order.
            form.AddSelect(L("language"),
                [.. AppLanguages.All.Select(l => UiText.Raw(l.NativeName))],
                (int)lang, SetLanguage, out language);
            // Index 0 is dark; with no settings the dark option is shown as selected.
            form.AddSegmented(L("theme"),
                [L("settings.theme.dark"), L("settings.theme.light")],
                settings == null || settings.IsDarkTheme ? 0 : 1, SetTheme);
            form.AddSegmented(L("activation.mode"),
                [L("activation.mode.redeem"), L("activation.mode.activate")],
                RedeemMode, _ => UpdateMode(), out mode);
            // The email is prefilled from the last saved activation email. UpdateMode swaps the
            // code row's title and placeholder to match the mode.
            form.AddInput(L("email"), settings?.ActivationEmail ?? "", null, out email, L("emailPlaceholder"));
            // The row's Root is cast to SkSettingRow so UpdateMode can retitle it later.
            codeRow = (SkSettingRow)form.AddInput(L("activationCode"), "", null, out code,
                L("activationCodePlaceholder"), mono: true).Root;
            inviteRow = form.AddInput(L("activation.inviteCode"), "", null, out invite,
                L("activation.invitePlaceholder"));
            // Starts with the current license's detail text, which is empty when unlicensed with
            // no problem or while still checking.
            status = new SkLabel { Text = L(LicenseTexts.DetailText(License.Current)), FontPx = 12, Bold = false, Dim = false, Wrap = true };

            var buy = Ui.Button(L("activation.buy"), "CartOutline", Kind.Base, 96);
            buy.Click += (s, e) => OpenShop();
            var cancel = Ui.Button(L("activation.confirm.free"), null, Kind.Secondary, ActionWidth);
            // Closes without a request unless one is running.
            cancel.Click += (s, e) => { if (!busy) Close(); };
            confirm = Ui.Button(L("activation.confirm.redeem"), null, Kind.Primary, ActionWidth);
            // ConfigureAwait(true) keeps the continuation on the UI thread, because ConfirmAsync
            // updates controls after each await.
            confirm.Click += async (s, e) => await ConfirmAsync().ConfigureAwait(true);

            var actions = new Flex { Horizontal = true, Gap = 8 };
            actions.Add(buy, FlexSize.Content).Add(new Flex(), FlexSize.Fill()).Add(cancel, FlexSize.Content).Add(confirm, FlexSize.Content);

            col = new Flex { Gap = 10 };
            // The status line gets a fixed 40px, so the length of its message does not affect the
            // measured height.
            col.Add(message, FlexSize.Content).Add(form, FlexSize.Content).Add(status, FlexSize.Px(40)).Add(actions, FlexSize.Px(24));
            var card = new SkPanel { Title = L("activation.title"), Padding = new SkThickness(14, 8, 14, 12), Content = col };
            var root = new Flex { Padding = new SkThickness(6) };
            root.Add(card, FlexSize.Fill());
            Content = root;
            // Must run after Content is assigned, because FitHeight measures col.
            FitHeight();
            SetTitleBar(card, col);

            KeyPreview = true;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape && !busy) Close();
            };
            // Applies the labels and invite row visibility for the initial tab.
            UpdateMode();
        }

        /// <summary>
        /// T resolves a key to a string at once. L returns a UiText that resolves against lang
        /// whenever it is drawn.
        /// </summary>
        private string T(string key) => Tr.T(key, lang);
        private UiText L(UiText text) => text.In(() => lang);

        private void SetTheme(int index)
        {
            // Index 0 means dark. The setting is written first, then the theme is applied to the
            // running UI.
            var pick = index == 0;
            if (settings != null)
                settings.Theme = pick ? AppThemeName.Dark : AppThemeName.Light;
            ThemeManager.Apply(pick);
        }
        private void SetLanguage(int index)
        {
            // Only this window switches here; Tr's global language changes in ConfirmAsync, and
            // only after a purchased result. Height is refit because translated texts can wrap
            // onto a different number of lines.
            lang = (AppLanguage)index;
            languagePicked = true;
            Text = T("activation.title");
            Surface.RefreshTexts();
            FitHeight();
            Invalidate(true);
        }

        /// <summary>窗体高度按正文实际换行数量撑开。</summary>
        private void FitHeight()
        {
            // Measures the column at the window width minus 40 with unbounded height, then adds a
            // fixed 54 pixels. For example, an inner height of 300 gives a design height of 354.
            var inner = col.Measure(new SizeF(WindowWidth - 40, float.PositiveInfinity)).Height;
            SetDesignSize(WindowWidth, 36 + inner + 12 + 6, true);
        }

        private void UpdateMode()
        {
            // Index 0 is redeem, the same as RedeemMode.
            var redeem = mode.SelectedIndex == 0;
            codeRow.Title = L(redeem ? "activation.redeemCode" : "activationCode");
            code.Placeholder = L(redeem ? "activation.redeemCodePlaceholder" : "activationCodePlaceholder");
            confirm.Text = L(redeem ? "activation.confirm.redeem" : "activation.confirm.activate");
            // The invite row exists only in redeem mode. Height is refit only when visibility
            // actually flips, since a hidden row changes the measured column.
            if (inviteRow.Visible != redeem) { inviteRow.Visible = redeem; FitHeight(); }
            Invalidate(true);
        }

        private async Task ConfirmAsync()
        {
            // Re-entry guard; the button's Busy state mirrors it while a request runs.
            if (busy) return;
            var account = email.Text.Trim();
            var key = code.Text.Trim();
            // Both modes need an email and a code; the invite code stays optional.
            if (account.Length == 0 || key.Length == 0)
            {
                status.Text = L("license.problem.noCredentials");
                return;
            }
            // With no service, the inputs pass validation but nothing happens and the status line
            // is left unchanged.
            if (licenses == null) return;

            // 联机切换完成之前,窗口不接受第二次点击。
            busy = confirm.Busy = true;
            status.Text = L("activation.working");
            try
            {
                // Decides the success wording and whether the invite result is appended to it.
                var redeemed = false;
                LicenseInfo info;
                if (mode.SelectedIndex == RedeemMode)
                {
                    info = await licenses.RedeemAsync(account, key, invite.Text.Trim()).ConfigureAwait(true);
                    // A non-empty LicenseKey means the redeem produced a key, whether or not the
                    // license already counts as purchased.
                    if (!string.IsNullOrEmpty(info.LicenseKey))
                    {
                        redeemed = true;
                        // 校验码直接展示给用户自己记住。
                        CodeWindow.Show(this, lang, info.LicenseKey!);
                        // The key is not yet a purchase: the invite outcome is shown now, and the
                        // dialog moves to activate mode with the new key in the code field, so the
                        // next click verifies it.
                        if (!info.IsPurchased)
                        {
                            if (info.InviteAttempted)
                            {
                                if (info.InviteOk) Dialogs.Success(T("activation.title"), InviteText(info), this);
                                else Dialogs.Warn(T("activation.title"), InviteText(info), this);
                            }
                            // The invite code has been used and only redeem mode reads it, so it
                            // is cleared.
                            invite.Text = "";
                            mode.SelectedIndex = 1;
                            code.Text = info.LicenseKey!;
                            // Relabels the code row and hides the invite row for activate mode.
                            UpdateMode();
                        }
                    }
                }
                else
                {
                    // 设置先落盘,否则 VerifyAsync 读到的还是用户改写之前的凭据。
                    settings!.ActivationEmail = account;
                    settings.ActivationCode = key;
                    // VerifyAsync takes no arguments, so it can only see the credentials just
                    // written to settings.
                    info = await licenses.VerifyAsync().ConfigureAwait(true);
                }

                // A redeem that is purchased at once shows the key window first, then this success
                // dialog.
                if (info.IsPurchased)
                {
                    // 顺手带上用户在这里选定的语言,免得保存一次、回首页再改一次。
                    if (languagePicked)
                    {
                        if (settings != null)
                            settings.Language = lang;
                        // The global language goes through EffectiveLanguage rather than taking
                        // lang unchanged.
                        Tr.Language = SettingsStore.EffectiveLanguage(lang);
                    }
                    // Example: a redeemed subscription gives the redeemed text, a colon, then the
                    // subscription kind text; an attempted invite adds its result on a second
                    // line.
                    var message = (redeemed ? T("activation.redeemed") : T("activation.activated")) + ":" + L(LicenseTexts.KindText(info)).Resolve();
                    if (redeemed && info.InviteAttempted)
                        message += Environment.NewLine + InviteText(info);
                    Dialogs.Success(T("activation.title"), message);
                    Close();
                }
                else
                    status.Text = L(LicenseTexts.DetailText(info));
            }
            finally { busy = confirm.Busy = false; }
        }

        private string InviteText(LicenseInfo info)
        {
            // Returns the success text, or the failure text followed by a reason. Example: a
            // reason of " Self " is trimmed and lowercased to self, a listed value, giving
            // activation.invite.reason.self; a null or unlisted reason gives the server reason.
            if (info.InviteOk) return T("activation.invite.ok");
            // 落在已知枚举里才翻译成专用文案,其余一律按服务器出错处理。
            var reason = (info.InviteReason ?? "").Trim().ToLowerInvariant();
            var known = reason is "invalid_code" or "self" or "already_invited" or "not_new" or "device_used" or "rate_limited" or "network";
            return T("activation.invite.failed") + T(known ? "activation.invite.reason." + reason : "activation.invite.reason.server");
        }

        private static void OpenShop()
        {
            // Launch errors are swallowed, so a failed launch leaves the dialog unchanged.
            try { System.Diagnostics.Process.Start(ShopUrl); }
            catch (Win32Exception) { }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// With an owner, the dialog centers on it; without one, it centers on the screen.
        /// </summary>
        public static void ShowFor(IWin32Window? owner, ILicenseService? licenses, UserSettings? settings)
        {
            using var window = new ActivationWindow(licenses, settings);
            if (owner != null) window.ShowDialog(owner);
            else { window.StartPosition = FormStartPosition.CenterScreen; window.ShowDialog(); }
        }

        /// <summary>兑换成功后出示一次完整校验码。</summary>
        private sealed class CodeWindow : SkWindow
        {
            private const float CodeWidth = 440;

            /// <summary>
            /// Receives the activation window's current lang, so the key window matches the
            /// language picked there.
            /// </summary>
            private CodeWindow(AppLanguage lang, string key)
            {
                StartPosition = FormStartPosition.CenterParent;
                ShowInTaskbar = false;
                Text = Tr.T("activation.codeTitle", lang);

                var note = new SkLabel { Text = L("activation.keepCode"), FontPx = 12, Bold = false, Dim = false, Wrap = true };
                // A read-only, centered mono box lets the user select the key by hand as well as
                // copy it.
                var box = new SkTextBox { Text = key, ReadOnly = true, Mono = true, FontPx = 12, TextAlign = HorizontalAlignment.Center };
                var copy = Ui.IconButton("CopyOutline", L("activation.copyCode"), 26);
                copy.Click += (s, e) =>
                {
                    // If the clipboard cannot be set, the click does nothing and no confirmation
                    // is shown.
                    try { Clipboard.SetText(key); }
                    catch (ExternalException) { return; }
                    Dialogs.Success(Tr.T("activation.copied", lang), "", this);
                };
                var row = new Flex { Horizontal = true, Gap = 4 };
                row.Add(box, FlexSize.Fill()).Add(copy, FlexSize.Px(26));

                var ok = Ui.Button(L("OK"), null, Kind.Primary, 88);
                ok.Click += (s, e) => Close();
                var ends = new Flex { Horizontal = true };
                ends.Add(new Flex(), FlexSize.Fill()).Add(ok, FlexSize.Content);

                var col = new Flex { Gap = 10 };
                col.Add(note, FlexSize.Content).Add(row, FlexSize.Px(26)).Add(ends, FlexSize.Px(24));

                var card = new SkPanel { Title = L("activation.codeTitle"), Padding = new SkThickness(14, 8, 14, 12), Content = col };
                var root = new Flex { Padding = new SkThickness(6) };
                root.Add(card, FlexSize.Fill());
                Content = root;
                // Same sizing rule as FitHeight, measured once because this window never changes
                // language.
                var inner = col.Measure(new SizeF(CodeWidth - 40, float.PositiveInfinity)).Height;
                SetDesignSize(CodeWidth, 36 + inner + 12 + 6, true);
                SetTitleBar(card, col);

                KeyPreview = true;
                KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };

                // This local function captures the constructor's lang parameter and can be used
                // throughout the constructor, even though it is declared at the end.
                UiText L(UiText text) => text.In(() => lang);
            }

            /// <summary>
            /// Always modal on the given owner window; the key is passed in and not stored anywhere
            /// else.
            /// </summary>
            public static void Show(IWin32Window owner, AppLanguage lang, string key)
            {
                using var window = new CodeWindow(lang, key);
                window.ShowDialog(owner);
            }
        }
    }

    /// <summary>软件使用协议。</summary>
    public sealed class AgreementWindow : SkWindow
    {
        /// <summary>协议版本。</summary>
        public const int CurrentVersion = 1;

        /// <summary>
        /// A fixed size that does not follow the content; the text view fills whatever height is
        /// left.
        /// </summary>
        private const float WindowWidth = 760, WindowHeight = 680, ActionWidth = 200;

        private readonly SkTextView text;
        /// <summary>
        /// True on first run: decline and agree buttons, its own taskbar entry, centered on the
        /// screen. False when viewed later: only an OK button, centered on the parent.
        /// </summary>
        private readonly bool requireAccept;
        private AppLanguage lang;
        /// <summary>
        /// Set only by Agree. Decline and Escape both close the window with it still false.
        /// </summary>
        private bool accepted;

        private AgreementWindow(bool requireAccept)
        {
            this.requireAccept = requireAccept;
            // Starts from the app's current language; picking another changes only this window.
            lang = Tr.Language;
            StartPosition = requireAccept ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
            ShowInTaskbar = requireAccept;
            Text = T("agreement.title");

            var intro = new SkLabel
            {
                Text = L(requireAccept ? "agreement.intro" : "agreement.introView"),
                FontPx = 12, Bold = false, Dim = true, Wrap = true,
            };
            var languages = new FormPanel(220f);
            languages.AddSelect(L("language"),
                [.. AppLanguages.All.Select(l => UiText.Raw(l.NativeName))],
                (int)lang, SetLanguage, out _);
            text = new SkTextView { WordWrap = true, Mono = false, FontPx = 11, LineGap = 3, Text = Load(lang) };

            var buttons = new Flex { Horizontal = true, Gap = 8 };
            buttons.Add(new Flex(), FlexSize.Fill());
            if (requireAccept)
            {
                var decline = Ui.Danger(L("agreement.decline"), null, ActionWidth);
                decline.Click += (s, e) => Close();
                var agree = Ui.Button(L("agreement.agree"), null, Kind.Primary, ActionWidth);
                agree.Click += (s, e) => { accepted = true; Close(); };
                buttons.Add(decline, FlexSize.Content).Add(agree, FlexSize.Content);
            }
            else
            {
                var ok = Ui.Button(L("OK"), null, Kind.Primary, 88);
                ok.Click += (s, e) => Close();
                buttons.Add(ok, FlexSize.Content);
            }

            var col = new Flex { Gap = 10 };
            col.Add(intro, FlexSize.Content).Add(languages, FlexSize.Content).Add(text, FlexSize.Fill()).Add(buttons, FlexSize.Px(24));
            var card = new SkPanel { Title = L("agreement.title"), Padding = new SkThickness(14, 8, 14, 12), Content = col };
            var root = new Flex { Padding = new SkThickness(6) };
            root.Add(card, FlexSize.Fill());
            Content = root;
            SetDesignSize(WindowWidth, WindowHeight, true);
            SetTitleBar(card, col);

            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        private string T(string key) => Tr.T(key, lang);
        private UiText L(UiText value) => value.In(() => lang);

        private void SetLanguage(int index)
        {
            lang = (AppLanguage)index;
            Text = T("agreement.title");
            // Reloads the full text for the new language, with Load's English fallback.
            text.Text = Load(lang);
            Surface.RefreshTexts();
            Invalidate(true);
        }

        /// <summary>所选语种的全文,没有就落到英文。协议不能因为缺译文就发不出去。</summary>
        private static string Load(AppLanguage language)
        {
            var assembly = typeof(AgreementWindow).Assembly;
            // Resource names follow quadaTro.Forms.Agreement.<code>.txt. Example: a language with
            // code fr tries the fr file, then en, and returns an empty string if neither is
            // embedded.
            foreach (var code in new[] { AppLanguages.All[(int)language].Code, "en" })
            {
                using var stream = assembly.GetManifestResourceStream("quadaTro.Forms.Agreement." + code + ".txt");
                if (stream == null) continue;
                using var reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
            return "";
        }

        /// <summary>首次运行先看协议,不点"同意"就拿不到程序。</summary>
        public static bool EnsureAccepted(UserSettings? settings)
        {
            // Skips the dialog when there are no settings or the stored version is at least
            // CurrentVersion, so raising CurrentVersion asks every user again.
            if (settings == null || settings.AgreementVersion >= CurrentVersion) return true;
            using var window = new AgreementWindow(true);
            window.ShowDialog();
            // On decline, settings are left untouched and the caller gets false.
            if (!window.accepted) return false;
            settings.AgreementVersion = CurrentVersion;
            // Stores acceptance as local time in a string with minute resolution.
            settings.AgreementAcceptedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            return true;
        }

        public static void ShowView(IWin32Window? owner)
        {
            using var window = new AgreementWindow(false);
            window.ShowDialog(owner);
        }
    }

    /// <summary>把授权状态翻译成用户看得懂的文案。</summary>
    public static class LicenseTexts
    {
        /// <summary>
        /// Unlicensed reads as checking during a check, otherwise as not purchased. Licensed reads
        /// as trial or subscription. Every other kind reads as permanent.
        /// </summary>
        public static UiText KindText(LicenseInfo info) => info.Kind switch
        {
            LicenseKind.Unlicensed => info.Problem == LicenseProblem.Checking ? "license.state.checking" : "license.kind.notPurchased",
            LicenseKind.Licensed => info.IsTrial ? "license.kind.trial" : "license.kind.subscription",
            _ => "license.kind.permanent",
        };

        /// <summary>
        /// A paid Licensed license is success; a Licensed trial falls through to secondary. An
        /// unlicensed state with a problem other than checking is danger; checking is neutral base.
        /// </summary>
        public static Kind ToneOf(LicenseInfo info) => info.Kind switch
        {
            LicenseKind.Licensed when !info.IsTrial => Kind.Success,
            LicenseKind.Unlicensed when info.Problem != LicenseProblem.Checking => Kind.Danger,
            LicenseKind.Unlicensed => Kind.Base,
            _ => Kind.Secondary,
        };

        /// <summary>
        /// For other problems, the key is built from the enum name with its first letter
        /// lowercased; a member named FooBar would give license.problem.fooBar. Unverifiable with a
        /// message shows that trimmed message raw instead. Non-unlicensed kinds say whether the
        /// result came from cache.
        /// </summary>
        public static UiText DetailText(LicenseInfo info) => info.Kind switch
        {
            LicenseKind.Unlicensed when info.Problem is LicenseProblem.None or LicenseProblem.Checking => "",
            LicenseKind.Unlicensed => info.Problem == LicenseProblem.Unverifiable && !string.IsNullOrWhiteSpace(info.Message)
                ? UiText.Raw(info.Message!.Trim())
                : "license.problem." + char.ToLowerInvariant(info.Problem.ToString()[0]) + info.Problem.ToString().Substring(1),
            _ => info.FromCache ? "license.detail.cached" : "license.detail.verified",
        };
    }
}
