/*
 * Builds the account settings page from three cards: profile names, license activation and
 * subscription redemption. Inputs write straight into Settings through change callbacks, and the
 * two name fields pass through a letters-only filter first. Each card subscribes to
 * License.Changed and posts its updates to the UI thread, so tags, detail text, the logout row and
 * the subscription card follow license changes. Logout and redeem await the Licenses service
 * behind Busy flags and report outcomes through Dialogs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using quadaTro.Controls;
using quadaTro.Core;
using quadaTro.Core.Auth;
using License = quadaTro.Core.Auth.License;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.Threading;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace quadaTro.Forms.Pages.Settings.Sections
{
    [Section("account", "settings.cat.account", "PersonCircleOutline", 1, Free = true)]
    internal sealed class AccountSection : SettingsSection
    {
        private const float CodeWidth = 360;

        /// <summary>
        /// Cards appear in call order; BuildSubscription relies on its own card being the last
        /// entry in Cards when it runs.
        /// </summary>
        protected override void Build()
        {
            BuildAccount();
            BuildActivation();
            BuildSubscription();
        }

        private void BuildAccount()
        {
            var card = AddCard("accountSettings");
            card.AddInput("simbriefAccount", Settings.SimbriefUsername, v => Settings.SimbriefUsername = v.Trim(), "simbriefPlaceholder");
            // No change callback here, because LettersOnly attaches the handler that filters and
            // then commits.
            card.AddInput("captainName", Settings.CaptainName, changed: null, out var captainName, "captainNamePlaceholder");
            LettersOnly(captainName, v => Settings.CaptainName = v);
            card.AddInput("chiefPurserName", Settings.ChiefPurserName, changed: null, out var purserName, "chiefPurserNamePlaceholder");
            LettersOnly(purserName, v => Settings.ChiefPurserName = v);
        }

        private static void LettersOnly(SkTextBox input, Action<string> commit)
        {
            input.TextChanged += (s, e) =>
            {
                // Keeps only ASCII letters, so spaces, digits, hyphens and accented letters are
                // dropped; for example "Jean-Luc 2" becomes "JeanLuc".
                var typed = new string(input.Text.Where(c => (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z')).ToArray());
                // When characters were stripped, the box is rewritten and nothing is committed in
                // this pass, so the commit depends on the filtered text arriving through a later
                // TextChanged.
                if (typed != input.Text) { input.Text = typed; return; }
                commit(typed);
            };
        }

        private void BuildActivation()
        {
            var card = AddCard("activationSettings");
            var kindTag = Ui.Tag(LicenseTexts.KindText(License.Current), LicenseTexts.ToneOf(License.Current));
            card.AddAction("licenseStatus", kindTag);
            card.AddValue("licenseDetail", LicenseTexts.DetailText(License.Current), out var detail);
            // Reads License.Current when the posted action runs rather than using the event
            // argument, so all three controls show the same license state.
            License.Changed += _ => UiThread.Post(() =>
            {
                var current = License.Current;
                kindTag.Tone = LicenseTexts.ToneOf(current).ToTone();
                kindTag.Text = LicenseTexts.KindText(current);
                detail.Text = LicenseTexts.DetailText(current);
            });

            card.AddInput("email", Settings.ActivationEmail, v => Settings.ActivationEmail = v.Trim(), out _, "emailPlaceholder", false, CodeWidth);
            card.AddInput("activationCode", Settings.ActivationCode, v => Settings.ActivationCode = v.Trim(), out var codeBox, "activationCodePlaceholder", true, CodeWidth);

            var logout = Ui.Danger("logout", "LogOutOutline");
            logout.Click += async (s, e) =>
            {
                // The Busy check stops a second click from starting another logout while the first
                // is still awaiting.
                if (Licenses == null || logout.Busy) { return; }
                if (!Dialogs.Confirm(Tr.T("logoutConfirmTitle"), Tr.T("logoutConfirmMessage"), Tr.T("logoutConfirmAction"), Tr.T("closeConfirmCancel"))) { return; }
                logout.Busy = true;
                try
                {
                    var result = await Licenses.LogoutAsync();
                    // A successful release clears only the activation code box; the email stays
                    // filled for a later activation.
                    if (result.Released) { codeBox.Text = ""; return; }
                    Dialogs.Error(Tr.T("logout"), Tr.T("logoutFailed") + "\n" + LicenseTexts.DetailText(result).Resolve());
                }
                finally { logout.Busy = false; }
            };
            var logoutRow = card.AddButtons(logout);
            // The logout row is shown only for purchased licenses, and the handler below keeps
            // that in step.
            logoutRow.Visible = SubscriptionStatus.IsPurchased();
            License.Changed += _ => UiThread.Post(() => logoutRow.Visible = SubscriptionStatus.IsPurchased());
        }

        private static UiText ExpireText(LicenseInfo info)
        {
            // A date is shown only for an active subscription with a non-empty expiry string.
            // UiText.From defers the formatting, so with 12 days left it renders as the date, a
            // dot separator, then the translated days-left pattern filled with 12.
            if (info.SubscriptionActive && info.SubscriptionExpiresDate.Length > 0)
                return UiText.From(() => info.SubscriptionExpiresDate + "  ·  " + string.Format(Tr.T("license.daysLeft"), info.SubscriptionDaysLeft));
            return UiText.Raw("-");
        }

        private void BuildSubscription()
        {
            // Trial status is read once at build time, so the code box's Enabled state and the
            // alert are not refreshed on later license changes.
            var trial = License.Current.IsTrial;
            var card = AddCard("subscriptionSettings");
            // The shell is the wrapper that AddCard just appended, and hiding it hides the whole
            // subscription card.
            var shell = Cards[Cards.Count - 1];
            shell.Visible = SubscriptionStatus.IsPurchased();
            License.Changed += _ => UiThread.Post(() => shell.Visible = SubscriptionStatus.IsPurchased());

            if (trial)
                card.AddAlert(Kind.Warning, "subscriptionTrialBlocked");
            else
                card.AddAlert(Kind.Info, "subscription.yearVoucherHint");

            var code = new SkTextBox { FontPx = 12, Enabled = !trial, Placeholder = "subscriptionCodePlaceholder" };
            var redeem = Ui.Primary("subscribe", width: 76);
            redeem.Enabled = false;
            // Input that is blank after trimming, such as "   ", leaves redeem disabled, and so
            // does trial mode.
            code.TextChanged += (s, e) => redeem.Enabled = !trial && code.Text.Trim().Length > 0;
            redeem.Click += async (s, e) =>
            {
                if (Licenses == null || redeem.Busy) { return; }
                redeem.Busy = true;
                try
                {
                    var entered = code.Text.Trim();
                    var result = await Licenses.SubscribeAsync(entered);
                    // Success needs both no problem and subscription features in the result;
                    // anything else shows the detail text as an error.
                    if (result.Problem == LicenseProblem.None && result.HasSubscriptionFeatures)
                    {
                        code.Text = "";
                        // A code that starts with "Y", in any case, gets the voucher wording in
                        // the success message.
                        var voucher = entered.StartsWith("Y", StringComparison.OrdinalIgnoreCase);
                        Dialogs.Success(Tr.T("subscriptionSettings"), Tr.T(voucher ? "settings.subscriptionRedeemedVoucher" : "settings.subscriptionRedeemed"));
                    }
                    else
                    {
                        Dialogs.Error(Tr.T("subscriptionSettings"), LicenseTexts.DetailText(result).Resolve());
                    }
                }
                finally { redeem.Busy = false; }
            };

            var buy = Ui.Button("activation.buy", "CartOutline");
            // Launch failures from the shell are swallowed, so the click simply does nothing.
            buy.Click += (s, e) => { try { Process.Start("https://shop.example"); } catch (Exception ex) when (ex is Win32Exception || ex is InvalidOperationException) { } };
            var row = new Flex { Horizontal = true, Gap = 4 };
            // The code box takes the remaining width, and the two buttons keep their own sizes.
            row.Add(code, FlexSize.Fill()).Add(redeem).Add(buy);
            card.AddFull(row, 26);

            card.AddValue("expireDate", ExpireText(License.Current), out var expire);
            License.Changed += _ => UiThread.Post(() => expire.Text = ExpireText(License.Current));
        }
    }
}
