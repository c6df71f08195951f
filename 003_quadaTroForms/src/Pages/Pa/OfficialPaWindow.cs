/*
 * Shows the packs an OfficialPaService offers in two tabs: official airline packs, filtered by the
 * search box, and free items, each row with a status cell and an action button. The window also
 * shows the voucher count, an invite code, a wishlist form with file attachments, and a resumable
 * upload row. Service events and async continuations are posted back to the UI thread and end in
 * Fill, which rebuilds both tables, the hints, the tab dots, the update-all button and the upload
 * row from current service state. The lists shown and freeShown map clicked row indices back to
 * items. Flags such as loading, updatingAll, inviteLoading and uploadCancel stop operations from
 * overlapping, and closed stops late continuations from touching controls.
 */
namespace quadaTro.Forms.Pages.Pa;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using quadaTro.Core.I18n;
using quadaTro.Core.Pa;
using quadaTro.Core.Settings;
using quadaTro.Core.Threading;
using quadaTro.Functions.Pa;

[Window("pa-official")]
public sealed class OfficialPaWindow : ToolWindow
{
    /// <summary>
    /// Passed to Process.Start by the buy button; any exception from that call is swallowed.
    /// </summary>
    const string BuyUrl = "https://store.example/?buy=pa_voucher";
    private readonly OfficialPaService service;
    private readonly quadaTro.Core.Data.IAirlineDirectory airlines;
    /// <summary>
    /// Rewritten with the service's voucher count on every Fill.
    /// </summary>
    private readonly SkLabel vouchers;
    /// <summary>
    /// Says why the official table is empty or held back; Fill hides it when no reason applies.
    /// </summary>
    private readonly SkLabel hint;
    private readonly SkLabel status;
    // The signed-in account's referral code, to share.
    private readonly SkLabel inviteCode;
    private readonly SkLabel inviteHint;
    private readonly SkKey copyInvite;
    /// <summary>
    /// Null until a fetch finishes, and reset to null when the license isn't purchased; a failed
    /// fetch stores an InviteCodeInfo with Reason "error" instead, so FillInvite can show the
    /// failed state.
    /// </summary>
    private InviteCodeInfo? invite;
    /// <summary>
    /// True while an invite fetch is in flight; LoadInvite drops new calls meanwhile and FillInvite
    /// holds back the failed state.
    /// </summary>
    private bool inviteLoading;
    private readonly SkTextBox search;
    private readonly SkTable table;
    private readonly SkTable freeTable;
    private readonly SkPanel freePanel;
    private readonly SkLabel freeEmpty;
    // Remembered while the app runs.
    private static int lastTab;
    private readonly SkTabStrip tabs;
    private readonly SkPanel topPanel;
    private readonly SkPanel listPanel;
    /// <summary>
    /// A single headerless row, visible only while an upload runs or the service holds a pending
    /// one, and never on the free tab.
    /// </summary>
    private readonly SkTable uploadTable;
    private readonly SkKey wishlist;
    private readonly SkKey updateAll;
    // The rows shown right now, so a row button knows what it acts on. The
    // search box filters the list as the user types.
    private readonly List<OfficialPaItem> freeShown = new();
    private readonly List<OfficialPaItem> shown = new();
    /// <summary>
    /// Snapshot of service.Items taken at each Fill; Updatable reads it, so it only reflects the
    /// service as of the last Fill.
    /// </summary>
    private IReadOnlyList<OfficialPaItem> all = Array.Empty<OfficialPaItem>();
    /// <summary>
    /// Set for the whole UpdateAll run; keeps the update-all button disabled and makes a second
    /// click a no-op.
    /// </summary>
    private bool updatingAll;
    /// <summary>
    /// True from the start of Reload until its continuation runs; Reload returns early meanwhile.
    /// </summary>
    private bool loading;
    /// <summary>
    /// Set when the last refresh task faulted and cleared when the next one starts.
    /// </summary>
    private bool loadFailed;
    /// <summary>
    /// Set on FormClosed; every continuation and event handler checks it before touching controls.
    /// </summary>
    private bool closed;
    /// <summary>
    /// Non-null exactly while RunUploadAsync is running, so FillUpload, Wishlist and OnUploadButton
    /// also use it as the "uploading" flag.
    /// </summary>
    private CancellationTokenSource? uploadCancel;
    /// <summary>
    /// Last progress reported; kept after a failed or cancelled upload so the paused row still
    /// names the file and fraction, and cleared on success or discard.
    /// </summary>
    private OfficialPaUploadProgress? uploadProgress;

    public OfficialPaWindow(OfficialPaService service, quadaTro.Core.Data.IAirlineDirectory airlines)
    {
        this.service = service;
        this.airlines = airlines;
        LockedTitle = "quadaTro Official PA";
        TitleKey = "paOfficial.title";
        TitleBarStyle = TitleBarStyle.Fixed;
        SetDesignSize(860, 580);

        var notice = new SkAlert
        {
            Kind = Kind.Warning,
            Icon = "InformationCircleOutline",
            Text = "paOfficial.copyright",
            TextPx = 10,
        };
        vouchers = new SkLabel { FontPx = 12, Bold = true, Dim = false };
        var buy = Ui.Primary("paOfficial.buy", "CartOutline");
        buy.Click += (_, _) =>
        {
            try { Process.Start(BuyUrl); } catch { /* no browser to open */ }
        };

        search = new SkTextBox { Placeholder = "paOfficial.search", FontPx = 10 };
        // Every keystroke runs the full Fill; the query only filters the official list, not the
        // free one.
        search.TextChanged += (_, _) => Fill();
        var refresh = Ui.IconButton("RefreshOutline", "paOfficial.refresh", 18);
        refresh.Click += (_, _) =>
        {
            // The refresh button reloads both the pack list and the invite code.
            Reload();
            LoadInvite();
        };
        hint = new SkLabel { FontPx = 10, Dim = true, Bold = false, Wrap = true };
        inviteCode = new SkLabel { FontPx = 12, Bold = true, Dim = false, Visible = false };
        copyInvite = Ui.Button("paOfficial.invite.copy", "CopyOutline");
        copyInvite.Visible = false;
        copyInvite.Click += (_, _) => CopyInvite();
        inviteHint = new SkLabel
        {
            Text = "paOfficial.invite.hint",
            FontPx = 10,
            Dim = true,
            Bold = false,
            Wrap = true,
            Visible = false,
        };

        // The empty Flex items are spacers: an 8 px gap after the buy button and a filler that
        // pushes the search box and refresh button to the right edge.
        var controls = new Flex { Horizontal = true, Gap = 4 };
        controls.Add(vouchers, FlexSize.Content)
            .Add(buy, FlexSize.Content, 27)
            .Add(new Flex(), FlexSize.Px(8))
            .Add(inviteCode, FlexSize.Content)
            .Add(copyInvite, FlexSize.Content, 27)
            .Add(new Flex(), FlexSize.Fill())
            .Add(search, FlexSize.Px(240), 26)
            .Add(refresh, FlexSize.Px(18), 21);
        var top = new Flex { Gap = 6 };
        top.Add(notice, FlexSize.Content)
            .Add(controls, FlexSize.Px(30))
            .Add(inviteHint, FlexSize.Content)
            .Add(hint, FlexSize.Content);

        topPanel = new SkPanel { Content = top, Padding = new SkThickness(8, 6, 8, 6) };

        tabs = new SkTabStrip
        {
            Style = SkStripStyle.Tabs,
            FontPx = 10,
            Pad = 2,
            Gap = 2,
            Uniform = true,
        };
        // Item order sets the indices: 0 is official and 1 is free, matching every SelectedIndex
        // != 1 check.
        tabs.SetItems(new UiText[] { "paOfficial.tab.official", "paOfficial.tab.free" });
        // Set before the SelectedChanged handler is attached, so restoring the tab neither writes
        // lastTab back nor calls ApplyTab; the constructor calls ApplyTab itself further down.
        tabs.SelectedIndex = lastTab;
        tabs.SelectedChanged += (_, index) =>
        {
            lastTab = index;
            ApplyTab();
        };
        var strip = new Flex { Horizontal = true };
        strip.Add(tabs, FlexSize.Content, 24).Add(new Flex(), FlexSize.Fill());

        table = new SkTable();
        // Column order must match the cell order built in Fill: airline, languages, size, status,
        // action.
        table.SetColumns(
            new SkColumn("paOfficial.col.airline", 0, ContentAlignment.MiddleLeft),
            new SkColumn("paOfficial.col.languages", -1, ContentAlignment.MiddleLeft),
            new SkColumn("paOfficial.col.size", 80, ContentAlignment.MiddleRight),
            new SkColumn("paOfficial.col.status", 180, ContentAlignment.MiddleCenter),
            new SkColumn("paOfficial.col.action", -1, ContentAlignment.MiddleCenter));
        // Fill keeps shown in the same order as the table rows, so the row index picks the item;
        // the bounds check drops a click on a row that is no longer there.
        table.CellButtonClick += (row, _) =>
        {
            if (row >= 0 && row < shown.Count) OnAction(shown[row]);
        };
        var scroll = new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 };
        scroll.Add(table, FlexSize.Content);
        listPanel = new SkPanel { Title = "paOfficial.title", Content = scroll };

        freeTable = new SkTable();
        freeTable.SetColumns(
            new SkColumn("paOfficial.free.col.kind", -1, ContentAlignment.MiddleLeft),
            new SkColumn("paOfficial.free.col.name", 0, ContentAlignment.MiddleLeft),
            new SkColumn("paOfficial.col.languages", -1, ContentAlignment.MiddleLeft),
            new SkColumn("paOfficial.col.size", 80, ContentAlignment.MiddleRight),
            new SkColumn("paOfficial.col.status", 180, ContentAlignment.MiddleCenter),
            new SkColumn("paOfficial.col.action", -1, ContentAlignment.MiddleCenter));
        // Same mapping for the free tab, through freeShown as FillFree builds it.
        freeTable.CellButtonClick += (row, _) =>
        {
            if (row >= 0 && row < freeShown.Count) OnFreeAction(freeShown[row]);
        };
        // Takes the table's place when there are no free rows; FillFree shows one of the pair at a
        // time.
        freeEmpty = new SkLabel { FontPx = 10, Dim = true, Bold = false, Wrap = true, Visible = false };
        var freeStack = new Flex { Gap = 4 };
        freeStack.Add(new SkLabel
        {
            Text = "paOfficial.free.hint",
            FontPx = 10,
            Dim = true,
            Bold = false,
            Wrap = true,
        }, FlexSize.Content).Add(freeEmpty, FlexSize.Content).Add(freeTable, FlexSize.Content);
        var freeScroll = new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 };
        freeScroll.Add(freeStack, FlexSize.Content);
        freePanel = new SkPanel { Title = "paOfficial.free.title", Content = freeScroll };

        status = new SkLabel { FontPx = 10, Dim = true, Bold = false };
        wishlist = Ui.Button("paOfficial.wishlist", "HeartOutline");
        wishlist.Click += (_, _) => Wishlist();
        updateAll = Ui.Primary("paOfficial.updateAll", "DownloadOutline");
        updateAll.Click += (_, _) => UpdateAll();
        var bottom = new Flex { Horizontal = true, Gap = 4 };
        bottom.Add(status, FlexSize.Fill())
            .Add(updateAll, FlexSize.Content, 27)
            .Add(wishlist, FlexSize.Content, 27);

        // Columns are file name with detail, progress bar, resume or cancel, and discard;
        // OnUploadButton relies on indices 2 and 3.
        uploadTable = new SkTable { ShowHeader = false, Visible = false };
        uploadTable.SetColumns(
            new SkColumn(default(UiText), 0, ContentAlignment.MiddleLeft),
            new SkColumn(default(UiText), 260, ContentAlignment.MiddleLeft),
            new SkColumn(default(UiText), -1, ContentAlignment.MiddleCenter),
            new SkColumn(default(UiText), -1, ContentAlignment.MiddleCenter));
        // Only the column matters, since the table never holds more than one row.
        uploadTable.CellButtonClick += (_, col) => OnUploadButton(col);

        var content = new Flex { Gap = 4 };
        // listPanel and freePanel both take the remaining space, and ApplyTab makes only one of
        // them visible.
        content.Add(strip, FlexSize.Px(24))
            .Add(topPanel, FlexSize.Content)
            .Add(listPanel, FlexSize.Fill())
            .Add(freePanel, FlexSize.Fill())
            .Add(uploadTable, FlexSize.Content)
            .Add(bottom, FlexSize.Px(27));
        Body.Add(content, FlexSize.Fill());
        // Sets panel visibility for the tab restored from lastTab.
        ApplyTab();

        // All three handlers are removed again in FormClosed; otherwise these publishers would
        // keep referencing the closed window and keep calling into it.
        service.Changed += OnServiceChanged;
        License.Changed += OnLicenseChanged;
        Tr.LanguageChanged += OnLanguageChanged;
        FormClosed += (_, _) =>
        {
            closed = true;
            service.Changed -= OnServiceChanged;
            License.Changed -= OnLicenseChanged;
            Tr.LanguageChanged -= OnLanguageChanged;
            // Stops a running upload; RunUploadAsync then sees closed and skips its UI work.
            uploadCancel?.Cancel();
        };
        // Fetching waits until the window is on screen, while the Fill at the end of the
        // constructor paints whatever the service already holds.
        Shown += (_, _) =>
        {
            Reload();
            LoadInvite();
        };
        Fill();
    }

    // Reloads fire on worker threads; rebuilding the table is UI work.
    private void OnServiceChanged()
    {
        // The closed check runs inside the posted callback because the window can close between
        // posting and running.
        UiThread.Post(() =>
        {
            if (!closed) Fill();
        });
    }

    private void OnLicenseChanged(LicenseInfo info)
    {
        // The pack states depend on the plan: recompute them, then fetch the
        // invite code again.
        service.RecomputeAsync().ContinueWith(_ => { }, TaskScheduler.Default);
        // Posted so LoadInvite's flag and label work run on the UI thread.
        UiThread.Post(() =>
        {
            if (!closed) LoadInvite();
        });
    }

    // The signed-in account's referral code, fetched whenever the window
    // appears — skipped unless the license is purchased.
    private void LoadInvite()
    {
        // A fetch already in flight will deliver its own result, so a second call is dropped, not
        // queued.
        if (inviteLoading) return;
        // With no purchase, no request is made and the invite row is hidden at once.
        if (!License.Current.IsPurchased)
        {
            invite = null;
            FillInvite();
            return;
        }
        inviteLoading = true;
        // t.Result is read only after RanToCompletion, so a faulted or cancelled task is never
        // rethrown here; it becomes Reason "error", as does a null result.
        service.InviteCodeAsync().ContinueWith(t => UiThread.Post(() =>
        {
            inviteLoading = false;
            if (closed) return;
            invite = t.Status == TaskStatus.RanToCompletion && t.Result is not null
                ? t.Result
                : new InviteCodeInfo { Reason = "error" };
            FillInvite();
        }), TaskScheduler.Default);
    }

    private void FillInvite()
    {
        // Earned means the server answered Ok with a non-empty code: code, copy button and hint
        // all show.
        bool earned = invite is { Ok: true } && invite.Code.Length > 0;
        // Blocked covers a finished fetch for a purchased license with no usable code. For
        // example, Reason "error" shows "—" with the failed hint, Reason "unavailable" hides the
        // whole invite row, and a null invite (never fetched) hides it too.
        bool blocked = !earned
            && !inviteLoading
            && License.Current.IsPurchased
            && invite is not null
            && invite.Reason != "unavailable";
        inviteCode.Visible = earned || blocked;
        copyInvite.Visible = earned;
        inviteHint.Visible = earned || blocked;
        if (earned)
        {
            inviteCode.Text = UiText.Raw(Tr.F("paOfficial.invite.mine", ("code", invite!.Code)));
            inviteHint.Text = "paOfficial.invite.hint";
        }
        else if (blocked)
        {
            inviteCode.Text = UiText.Raw(Tr.F("paOfficial.invite.mine", ("code", "—")));
            inviteHint.Text = "paOfficial.invite.failed";
        }
        // Visibility of the invite controls may have changed, so the window is redrawn.
        Invalidate(true);
    }

    private void CopyInvite()
    {
        // Repeats the earned test from FillInvite, so nothing is copied unless a real code is
        // held.
        if (invite is null || !invite.Ok || invite.Code.Length == 0) return;
        try
        {
            // Clipboard.SetText throws ExternalException when the clipboard can't be opened; the
            // method then returns quietly with no success dialog.
            Clipboard.SetText(invite.Code);
        }
        catch (ExternalException)
        {
            return;
        }
        Dialogs.Success(Tr.T("paOfficial.invite.copied"), "", this);
    }

    private void OnLanguageChanged(object? sender, EventArgs e)
    {
        // Cell texts and formatted labels are translated once when they are built, so both are
        // rebuilt in the new language.
        Fill();
        FillInvite();
    }

    private void Reload()
    {
        // A refresh already running makes this a no-op.
        if (loading) return;
        // With the service unavailable no request is made; Fill shows the unavailable hint
        // instead.
        if (!service.IsAvailable)
        {
            Fill();
            return;
        }
        loading = true;
        loadFailed = false;
        // Fill runs before the request starts, so an empty list shows the loading hint right away.
        Fill();
        service.RefreshAsync().ContinueWith(t => UiThread.Post(() =>
        {
            loading = false;
            // Only a faulted task counts as a failure; a cancelled one clears loading without
            // setting loadFailed.
            loadFailed = t.IsFaulted;
            // The flags are reset first, so they stay correct even when the window has closed.
            if (closed) return;
            Fill();
        }), TaskScheduler.Default);
    }

    private void Fill()
    {
        vouchers.Text = UiText.Raw(Tr.F("paOfficial.vouchers", ("count", service.VoucherCount)));

        // Re-snapshots the items so the table, the dots and Updatable all read the same list.
        all = service.Items;
        // A null search text counts as empty, and an empty query shows every item.
        string query = (search.Text ?? "").Trim();
        shown.Clear();
        // This order is the table's row order, which the row-click handler depends on.
        shown.AddRange(all.Where(i => Matches(i, query)));
        table.SetRows(shown.Select(i => new[]
        {
            SkCell.Of($"{i.Icao}  {AirlineName(i)}"),
            SkCell.Of(string.Join(" / ", i.Languages.Select(LanguageName))),
            SkCell.Of(FormatSize(i.Size)),
            StatusCell(i),
            ActionCell(i),
        }).ToList());

        // Why the table is empty, or what holds it back, right now.
        string? reasonKey = null;
        // The first matching reason wins: unavailable, loading with nothing yet, failed, inactive
        // subscription, then empty after load. A refresh over an already filled list skips the
        // loading hint and falls through to the later checks.
        if (!service.IsAvailable) reasonKey = "paOfficial.hint.unavailable";
        else if (loading && all.Count == 0) reasonKey = "paOfficial.hint.loading";
        else if (loadFailed) reasonKey = "paOfficial.hint.loadFailed";
        else if (!SubscriptionStatus.IsActive()) reasonKey = "paOfficial.hint.subscription";
        else if (service.Loaded && shown.Count == 0
            && tabs.SelectedIndex != 1)
        {
            // The free airlines tab has its own empty state.
            reasonKey = "paOfficial.hint.empty";
        }
        // Set to an empty raw text when hidden, so no stale reason lingers.
        hint.Text = reasonKey is null ? UiText.Raw("") : reasonKey;
        hint.Visible = reasonKey is not null;

        // A tab gets a dot when at least one of its packs is waiting for an update.
        tabs.SetDot(0, all.Any(i => i.State == OfficialPaState.Update));
        tabs.SetDot(1, service.FreeItems.Any(i => i.State == OfficialPaState.Update));
        // Reads the fresh snapshot of all taken above, and stays off while UpdateAll is running.
        updateAll.Enabled = !updatingAll && Updatable().Any();
        // Both run on every Fill, whichever tab is showing.
        FillFree();
        FillUpload();
    }

    // The free tab's rows, or why there are none.
    private void FillFree()
    {
        // Free rows ignore the search query and keep the service's order, which freeShown mirrors
        // for row clicks.
        freeShown.Clear();
        freeShown.AddRange(service.FreeItems);
        freeTable.SetRows(freeShown.Select(i => new[]
        {
            SkCell.Of(Tr.T($"paOfficial.free.kind.{i.Kind}")),
            SkCell.Of(FreeName(i)),
            SkCell.Of(string.Join(" / ", i.Languages.Select(LanguageName))),
            SkCell.Of(FormatSize(i.Size)),
            i.State == OfficialPaState.NotOwned
                ? SkCell.TagOf(Tr.T("paOfficial.status.notInstalled"), Kind.Warning)
                : StatusCell(i),
            ActionCell(i),
        }).ToList());

        string? reasonKey = null;
        // A reason is only chosen when the list is empty: unavailable, then loading, then failed,
        // otherwise the plain free-empty text.
        if (freeShown.Count == 0)
        {
            reasonKey = !service.IsAvailable ? "paOfficial.hint.unavailable"
                : loading ? "paOfficial.hint.loading"
                : loadFailed ? "paOfficial.hint.loadFailed"
                : "paOfficial.free.empty";
        }
        freeEmpty.Text = reasonKey is null ? UiText.Raw("") : reasonKey;
        bool showEmpty = reasonKey is not null;
        // The swap happens only when the two controls are out of step with showEmpty, so repeated
        // Fills don't trigger a relayout when nothing changed.
        if (freeEmpty.Visible != showEmpty || freeTable.Visible == showEmpty)
        {
            freeEmpty.Visible = showEmpty;
            freeTable.Visible = !showEmpty;
            Invalidate(true);
        }
    }

    private void ApplyTab()
    {
        // Any index other than 1 counts as the official tab.
        bool official = tabs.SelectedIndex != 1;
        // The top panel stays in both tabs; only the search box is specific to the official list.
        topPanel.Visible = true;
        search.Visible = official;
        listPanel.Visible = official;
        wishlist.Visible = official;
        freePanel.Visible = !official;
        // The upload row depends on the tab, so it is refreshed here.
        FillUpload();
        Invalidate(true);
    }

    // A free row's name: the series name in the language the app is
    // showing.
    private static string FreeName(OfficialPaItem item)
    {
        // For example, with a Chinese UI and an empty NameZh, NameEn is used; if both are empty
        // the Icao is shown.
        bool zh = Tr.Language == AppLanguage.ZhCn;
        string preferred = zh ? item.NameZh : item.NameEn;
        if (preferred.Length == 0)
            preferred = zh ? item.NameEn : item.NameZh;
        return preferred.Length > 0 ? preferred : item.Icao;
    }

    private void OnFreeAction(OfficialPaItem item)
    {
        // Free items are addressed by Key throughout. Locked with no vouchers does nothing,
        // matching the muted tag ActionCell shows in that case.
        switch (item.State)
        {
            case OfficialPaState.Locked:
                if (service.VoucherCount > 0) RedeemVoice(item);
                break;
            case OfficialPaState.NotOwned:
            case OfficialPaState.Update:
            case OfficialPaState.Failed:
                DownloadFree(item);
                break;
            case OfficialPaState.Downloading:
                service.CancelDownload(item.Key);
                break;
        }
    }

    private async void RedeemVoice(OfficialPaItem item)
    {
        // Items of kind "engine" are never redeemed here.
        if (item.Kind == "engine") return;
        // Redeems the first of the item's languages that the license doesn't own yet; if all are
        // owned nothing happens.
        string? language = item.Languages.FirstOrDefault(
            l => !License.Current.OwnsVoice(l));
        if (language is null) return;
        var name = LanguageName(language);
        bool confirmed = Dialogs.Confirm(
            Tr.T("paOfficial.action.redeem"),
            Tr.F("paOfficial.redeemVoiceConfirm", ("language", name)),
            Tr.T("paOfficial.action.redeem"), null, false, this);
        if (!confirmed) return;

        // The window can close while waiting, so closed is checked before any dialog.
        var result = await service.RedeemVoiceAsync(language);
        if (closed) return;
        // Success needs both an empty PaReason and a problem other than VoiceGrantFailed.
        if (string.IsNullOrEmpty(result.PaReason)
            && result.Problem != LicenseProblem.VoiceGrantFailed)
        {
            Dialogs.Success(
                Tr.T("paOfficial.free.title"),
                Tr.F("paOfficial.redeemVoiceSuccess", ("language", name)),
                this);
        }
        else
        {
            string reason = result.PaReason;
            // Maps server reasons to voice-specific wording: "owned" becomes "voiceOwned", looked
            // up by ReasonText as paOfficial.reason.voiceOwned.
            if (reason == "owned") reason = "voiceOwned";
            else if (reason == "unknown_airline") reason = "voiceUnknown";
            Dialogs.Error(Tr.T("paOfficial.redeemFailed"), ReasonText(reason, result.Message), this);
        }
        // Redraws so the redeemed item's new state shows.
        Fill();
    }

    private async void DownloadFree(OfficialPaItem item)
    {
        string name = FreeName(item);
        await service.DownloadAsync(item.Key);
        if (closed) return;
        // The item is looked up again by key to read its state after the download.
        var after = service.Find(item.Key);
        if (after is null) return;
        // Only Failed, Pending and Ready produce a dialog; any other resulting state ends
        // silently.
        if (after.State == OfficialPaState.Failed)
            Dialogs.Error(Tr.T("paOfficial.free.title"),
                Tr.F("paOfficial.downloadFailed", ("message", after.Error)), this);
        else if (after.State == OfficialPaState.Pending)
            Dialogs.Info(Tr.T("paOfficial.free.title"), Tr.T("paOfficial.pendingInfo"), this);
        else if (after.State == OfficialPaState.Ready)
            Dialogs.Success(Tr.T("paOfficial.free.title"),
                Tr.F("paOfficial.free.downloadDone", ("name", name)), this);
    }

    private static bool Matches(OfficialPaItem item, string query)
    {
        // Case-insensitive substring match on Icao, NameZh or NameEn; for example "air" matches
        // any NameEn containing "Air".
        if (query.Length == 0) return true;
        return item.Icao.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0
            || item.NameZh.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0
            || item.NameEn.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0;
    }

    /// <summary>
    /// Unlike FreeName this ignores the UI language: English first, then Chinese, then Icao.
    /// </summary>
    private static string AirlineName(OfficialPaItem item) =>
        item.NameEn.Length > 0 ? item.NameEn :
        item.NameZh.Length > 0 ? item.NameZh : item.Icao;

    // The column's language name: the voice language's display name without
    // a trailing bracketed suffix, or the upper-cased code when there is none.
    private static string LanguageName(string packLanguage)
    {
        // Only the first voice column is used. The pattern also removes full-width brackets, so
        // "English (US)" and "English（US）" both become "English". A code with no column, such as
        // "fr", shows as "FR".
        string? voice = OfficialPaFiles.ColumnsOf(packLanguage).FirstOrDefault();
        return voice == null ? packLanguage.ToUpperInvariant()
            : System.Text.RegularExpressions.Regex.Replace(
                VoiceLanguages.DisplayName(voice), @"\s*[\(（][^\)）]*[\)）]\s*$", "");
    }

    private static SkCell StatusCell(OfficialPaItem item)
    {
        switch (item.State)
        {
            case OfficialPaState.NotSubscribed:
                return SkCell.TagOf(Tr.T("paOfficial.status.needSubscription"), Kind.Info);
            case OfficialPaState.Locked:
                return SkCell.TagOf(Tr.T("paOfficial.status.notOwned"), Kind.Muted);
            case OfficialPaState.NotOwned:
                return SkCell.TagOf(Tr.T("paOfficial.status.owned"), Kind.Warning);
            case OfficialPaState.Ready:
                return SkCell.TagOf(Tr.T("paOfficial.status.upToDate"), Kind.Success);
            case OfficialPaState.Update:
                return SkCell.TagOf(Tr.T("paOfficial.status.update"), Kind.Info);
            case OfficialPaState.Pending:
                return SkCell.TagOf(Tr.T("paOfficial.status.pending"), Kind.Warning);
            case OfficialPaState.Failed:
                return SkCell.TagOf(Tr.T("paOfficial.status.failed"), Kind.Danger);
            // Covers Downloading and any state not listed: a progress bar. For example Progress
            // 0.4567 at 2,621,440 B/s shows "45% · 2.5 MB/s".
            default:
            {
                string pct = Amt(item.Progress);
                // During the "verify" stage the speed is left out, since the percent is then the
                // check's progress.
                string detail = item.Stage == "verify"
                    ? Tr.T("paOfficial.status.verifying") + " " + pct
                    : pct + " · " + FormatSpeed(item.BytesPerSecond);
                return SkCell.ProgressOf(
                    (float)item.Progress,
                    detail,
                    Kind.Primary);
            }
        }
    }

    private SkCell ActionCell(OfficialPaItem item)
    {
        switch (item.State)
        {
            case OfficialPaState.Locked:
                // The button ids are not read by OnAction, which decides by item state, so the two
                // switches must stay in step. Without vouchers a muted tag replaces the button.
                return service.VoucherCount > 0
                    ? SkCell.ButtonOf(Tr.T("paOfficial.action.redeem"), Kind.Primary, "redeem")
                    : SkCell.TagOf(Tr.T("paOfficial.action.redeem"), Kind.Muted);
            case OfficialPaState.NotOwned:
                return SkCell.ButtonOf(Tr.T("paOfficial.action.download"), Kind.Primary, "download");
            case OfficialPaState.Update:
                return SkCell.ButtonOf(Tr.T("paOfficial.action.update"), Kind.Primary, "download");
            case OfficialPaState.Failed:
                return SkCell.ButtonOf(Tr.T("paOfficial.action.retry"), Kind.Primary, "download");
            case OfficialPaState.Downloading:
                return SkCell.ButtonOf(Tr.T("paOfficial.action.cancel"), Kind.Muted, "cancel");
            // Ready, Pending, NotSubscribed and any other state get a dash with no action.
            default:
                return SkCell.Of("—");
        }
    }

    private void OnAction(OfficialPaItem item)
    {
        // Official items are addressed by Icao for redeem, download and cancel.
        switch (item.State)
        {
            case OfficialPaState.Locked:
                if (service.VoucherCount > 0) Redeem(item);
                break;
            case OfficialPaState.NotOwned:
            case OfficialPaState.Update:
            case OfficialPaState.Failed:
                Download(item);
                break;
            case OfficialPaState.Downloading:
                service.CancelDownload(item.Icao);
                break;
        }
    }

    private async void Redeem(OfficialPaItem item)
    {
        // Built before the await so the success message names the row the user clicked.
        string name = item.Icao + " " + AirlineName(item);
        bool confirmed = Dialogs.Confirm(
            Tr.T("paOfficial.action.redeem"),
            Tr.F("paOfficial.redeemConfirm", ("airline", name)),
            Tr.T("paOfficial.action.redeem"), null, false, this);
        if (!confirmed) return;

        var result = await service.RedeemAsync(item.Icao);
        if (closed) return;
        // Same success test as RedeemVoice; any failure goes through ReasonText.
        if (string.IsNullOrEmpty(result.PaReason)
            && result.Problem != LicenseProblem.VoiceGrantFailed)
        {
            Dialogs.Success(
                Tr.T("paOfficial.title"),
                Tr.F("paOfficial.redeemSuccess", ("airline", name)),
                this);
        }
        else
        {
            Dialogs.Error(Tr.T("paOfficial.redeemFailed"), ReasonText(result.PaReason, result.Message), this);
        }
        // Redraws so the redeemed item and the new voucher count show.
        Fill();
    }

    // A redemption failure: the server's reason code is authoritative
    // (where worded), with its own message as the fallback and then a
    // generic one.
    private static string ReasonText(string reason, string message)
    {
        // For example, reason "owned" with a translation gives that text; an empty reason with
        // message "x" gives "x"; both empty give the generic server text.
        string key = "paOfficial.reason." + reason;
        if (!string.IsNullOrEmpty(reason) && Tr.Has(key)) return Tr.T(key);
        if (!string.IsNullOrWhiteSpace(message)) return message;
        return Tr.T("paOfficial.reason.server");
    }

    private async void Download(OfficialPaItem item)
    {
        string name = item.Icao + " " + AirlineName(item);
        await service.DownloadAsync(item.Icao);
        if (closed) return;
        // Read back by Icao from the live service list, not from the all snapshot.
        var after = service.Items.FirstOrDefault(i => i.Icao == item.Icao);
        if (after is null) return;
        if (after.State == OfficialPaState.Failed)
            Dialogs.Error(Tr.T("paOfficial.title"),
                Tr.F("paOfficial.downloadFailed", ("message", after.Error)), this);
        else if (after.State == OfficialPaState.Pending)
            Dialogs.Info(Tr.T("paOfficial.title"), Tr.T("paOfficial.pendingInfo"), this);
        else if (after.State == OfficialPaState.Ready)
            Dialogs.Success(Tr.T("paOfficial.title"),
                Tr.F("paOfficial.downloadDone", ("airline", name)), this);
    }

    // Every pack waiting for an update: official ones by ICAO code, free
    // ones by key.
    private IEnumerable<string> Updatable() =>
        all.Where(i => i.State == OfficialPaState.Update).Select(i => i.Icao)
        .Concat(service.FreeItems
            .Where(i => i.State == OfficialPaState.Update).Select(i => i.Key));

    private async void UpdateAll()
    {
        // Distinct drops a code that appears in both the official and the free list.
        var targets = Updatable().Distinct().ToList();
        // Also guards a second run started before the button was disabled.
        if (targets.Count == 0 || updatingAll) return;
        updatingAll = true;
        updateAll.Enabled = false;
        int done = 0;
        int failed = 0;
        int pending = 0;
        try
        {
            // Downloads run one at a time, each awaited before the next, and the loop stops if the
            // window closes.
            foreach (string icao in targets)
            {
                if (closed) break;
                await service.DownloadAsync(icao);
                // A target that Find doesn't return is counted nowhere.
                var after = service.Find(icao);
                if (after is not null)
                {
                    // Any state other than Failed or Pending counts as done.
                    if (after.State == OfficialPaState.Failed) failed++;
                    else if (after.State == OfficialPaState.Pending) pending++;
                    else done++;
                }
            }
        }
        finally
        {
            // Runs even if a download throws, so the flag is cleared and Fill re-enables the
            // button.
            updatingAll = false;
            if (!closed) Fill();
        }
        if (closed) return;
        string message = Tr.F("paOfficial.updateAllDone",
            ("done", done.ToString(CultureInfo.InvariantCulture)),
            ("failed", failed.ToString(CultureInfo.InvariantCulture)),
            ("pending", pending.ToString(CultureInfo.InvariantCulture)));
        // A warning only when something failed; pending items alone still give the success dialog.
        // For example 3 targets with 1 failure report done 2, failed 1 as a warning.
        if (failed > 0)
            Dialogs.Warn(Tr.T("paOfficial.updateAll"), message, this);
        else
            Dialogs.Success(Tr.T("paOfficial.updateAll"), message, this);
    }

    // ---------------------------------------------------------- wishlist

    private async void Wishlist()
    {
        // Sending needs a signed-in account.
        if (!service.SignedIn)
        {
            Dialogs.Warn(Tr.T("paOfficial.wishlist"), Tr.T("paOfficial.error.not_signed_in"), this);
            return;
        }
        // Only one upload exists at a time: a running upload, or a paused one that must be resumed
        // or discarded first, blocks a new wishlist.
        if (uploadCancel is not null || service.Pending is not null)
        {
            Dialogs.Warn(Tr.T("paOfficial.wishlist"), Tr.T("paOfficial.error.busy"), this);
            return;
        }

        // Read once when the form opens; the rules label, the slot buttons and whether files are
        // sent all follow this value.
        bool subscribed = SubscriptionStatus.IsActive();
        var kinds = OfficialPaKinds.All;
        // One slot per kind, index-aligned with kinds, so row i of the slots table is picks[i].
        var picks = new OfficialPaAttachment[kinds.Length];

        var airline = new SkTextBox { FontPx = 12 };
        var note = new SkTextArea { FontPx = 11 };

        var slots = new SkTable();
        slots.SetColumns(
            new SkColumn("paOfficial.field.attachments", 0, ContentAlignment.MiddleLeft),
            new SkColumn(default(UiText), -1, ContentAlignment.MiddleCenter),
            new SkColumn(default(UiText), -1, ContentAlignment.MiddleCenter));

        var box = new Flex { Gap = 6 };
        box.Add(new SkLabel { Text = "paOfficial.field.airline", FontPx = 10 }, FlexSize.Px(18))
            .Add(airline, FlexSize.Px(26));
        box.Add(new SkLabel { Text = "paOfficial.field.note", FontPx = 10 }, FlexSize.Px(18))
            .Add(note, FlexSize.Px(70))
            .Add(new SkLabel
            {
                Text = subscribed ? "paOfficial.attachRules" : "paOfficial.attachNeedSubscription",
                FontPx = 10,
                Bold = !subscribed,
                Dim = subscribed,
                Wrap = true,
            }, FlexSize.Content)
            .Add(slots, FlexSize.Content);

        // This local Fill hides the window's Fill inside this method; every call here only
        // rebuilds the attachment rows.
        void Fill()
        {
            slots.SetRows(kinds.Select((kind, i) =>
            {
                var picked = picks[i];
                string desc = picked is not null
                    ? picked.FileName + " · " + FormatSize(picked.Size)
                    : Tr.T("paOfficial.attach.none");
                // Recordings slots also show the count parsed when the file was checked.
                if (picked is not null && kind == "recordings")
                    desc += " · " + Tr.F("paOfficial.attach.recordings", ("count", picked.Recordings));
                string verb = Tr.T(picked is null ? "paOfficial.attach.choose" : "paOfficial.attach.replace");
                return new[]
                {
                    SkCell.Of(Tr.T("paOfficial.kind." + kind), desc),
                    // Subscription required: otherwise a dead control.
                    subscribed ? SkCell.ButtonOf(verb, Kind.Muted, "pick") : SkCell.TagOf(verb, Kind.Muted),
                    subscribed && picked is not null
                        ? SkCell.ButtonOf(Tr.T("paOfficial.attach.clear"), Kind.Muted, "clear")
                        : SkCell.TagOf(Tr.T("paOfficial.attach.clear"), Kind.Muted),
                };
            }).ToList());
            // Called after every rebuild, because the rows change as files are picked or cleared.
            Dialogs.Refit(box);
        }

        void ChooseAttachment(int index)
        {
            string kind = kinds[index];
            // While the form is open its own window parents the file dialog; otherwise this window
            // does.
            var form = box.FindForm() ?? this;
            string? path;
            using (var dialog = new OpenFileDialog
            {
                Filter = FileFilter(kind),
                CheckFileExists = true,
                Title = Tr.T("paOfficial.kind." + kind),
            })
            {
                // A replacement starts in the folder of the previous pick.
                var previous = picks[index];
                if (previous is not null)
                {
                    try { dialog.InitialDirectory = Path.GetDirectoryName(previous.Path); }
                    catch (ArgumentException) { /* the kept path is no longer valid */ }
                }
                // Cancelling the file dialog leaves the slot as it was.
                if (dialog.ShowDialog(form) != DialogResult.OK) return;
                path = dialog.FileName;
            }

            // The check reads the file and can take a while.
            var cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            OfficialPaResult result;
            // The check runs on the UI thread; the finally restores the cursor even if the check
            // throws.
            try { result = service.CheckAttachment(kind, path); }
            finally { Cursor.Current = cursor; }
            // A rejected file isn't stored, so any previous pick in the slot stays.
            if (!result.Ok)
            {
                Dialogs.Error(Tr.T("paOfficial.kind." + kind),
                    Path.GetFileName(path) + "\n" + ErrorText(result), this);
                return;
            }
            // Detail carries the recordings count; a non-numeric or empty value leaves it at 0.
            int.TryParse(result.Detail, NumberStyles.Integer, CultureInfo.InvariantCulture, out int recordings);
            // The size is read from the file as it is at pick time.
            picks[index] = new OfficialPaAttachment
            {
                Kind = kind,
                Path = path,
                Size = new FileInfo(path).Length,
                Recordings = recordings,
            };
            Fill();
        }

        // Column 1 picks or replaces a file and column 2 clears one; without a subscription these
        // cells are tags and clicks are ignored.
        slots.CellButtonClick += (row, col) =>
        {
            if (!subscribed || row < 0 || row >= kinds.Length) return;
            if (col == 1)
            {
                ChooseAttachment(row);
                return;
            }
            if (col == 2 && picks[row] is not null)
            {
                picks[row] = null;
                Fill();
            }
        };

        // Fills the slot rows before the form first shows.
        Fill();
        // Passed to Dialogs.ShowContent as the check for the send button; it warns and returns
        // false for an empty airline or a missing first slot.
        bool Valid()
        {
            if (string.IsNullOrWhiteSpace(airline.Text))
            {
                Dialogs.Warn(Tr.T("paOfficial.wishlist"), Tr.T("paOfficial.error.empty"), this);
                return false;
            }
            // Any attachment needs the recordings in the first slot.
            if (picks.Any(p => p is not null) && picks[0] is null)
            {
                Dialogs.Warn(Tr.T("paOfficial.wishlist"),
                    Tr.T("paOfficial.error.recordings_required"), this);
                return false;
            }
            return true;
        }
        var result = Dialogs.ShowContent(
            Tr.T("paOfficial.wishlist"), box, Tr.T("paOfficial.send"), null, this, Valid);
        if (result != DialogResult.OK) return;

        // Attachments are only sent with an active subscription.
        var files = subscribed
            ? picks.Where(p => p is not null).Cast<OfficialPaAttachment>().ToList()
            : new List<OfficialPaAttachment>();
        // Disabled during the send; the finally re-enables it unless the window closed.
        wishlist.Enabled = false;
        OfficialPaResult outcome;
        try
        {
            outcome = await service.SendWishlistAsync(airline.Text, note.Text, files);
        }
        finally
        {
            if (!closed) wishlist.Enabled = true;
        }
        if (closed) return;

        if (!outcome.Ok)
        {
            Dialogs.Error(Tr.T("paOfficial.wishlist"), ErrorText(outcome), this);
            return;
        }
        // Without files the wishlist is done once the send succeeds.
        if (files.Count == 0)
        {
            Dialogs.Success(Tr.T("paOfficial.wishlist"), Tr.T("paOfficial.wishlistSent"), this);
            return;
        }
        // The files go up in a separate step; RunUploadAsync does nothing if the service holds no
        // pending upload.
        await RunUploadAsync();
    }

    /// <summary>
    /// "recordings" takes zip files, "safety" takes mp4, and every other kind takes ogg or mp3.
    /// </summary>
    private static string FileFilter(string kind) => kind switch
    {
        "recordings" => "Zip (*.zip)|*.zip",
        "safety" => "MP4 (*.mp4)|*.mp4",
        _ => "OGG / MP3 (*.ogg;*.mp3)|*.ogg;*.mp3",
    };

    // A send failure, naming the rejected file when there is one.
    private static string ErrorText(OfficialPaResult r)
    {
        // A "rejected" code with a translated reason uses the reason as the key. For example Code
        // "rejected" with Reason R and a paOfficial.error.R text shows that text alone.
        string code = r.Code == "rejected" && r.Reason.Length > 0
            && Tr.Has("paOfficial.error." + r.Reason)
            ? r.Reason : r.Code;
        // Detail is passed as both name and count because a message template uses one or the
        // other; a code without a translation is shown as is.
        string message = Tr.Has("paOfficial.error." + code)
            ? Tr.F("paOfficial.error." + code, ("name", r.Detail), ("count", r.Detail))
            : code;
        // A named code already says what went wrong; the server's own
        // wording is only worth adding for those without one.
        if (code != r.Code) return message;
        // The server's message goes on a new line unless it is blank or the code is network_error
        // or unavailable.
        return string.IsNullOrWhiteSpace(r.Message)
            || r.Code == "network_error"
            || r.Code == "unavailable" ? message : message + "\n" + r.Message;
    }

    private async Task RunUploadAsync()
    {
        var pending = service.Pending;
        // One run at a time, and only when the service holds a pending upload.
        if (uploadCancel is not null || pending is null) return;
        uploadCancel = new CancellationTokenSource();
        // Starts at the first unfinished file, or the first file when all are marked done.
        var first = pending.Files.FirstOrDefault(f => !f.Done) ?? pending.Files.FirstOrDefault();
        // Shown at once so the row reacts before the first report. FileIndex is 1-based, so with
        // the third of four files unfinished the row reads 3 / 4. The fraction carries over from a
        // paused run when there is one.
        uploadProgress = new OfficialPaUploadProgress
        {
            Stage = "hash",
            Kind = first?.Kind ?? "",
            FileName = first?.FileName ?? "",
            FileIndex = first is null ? 0 : pending.Files.ToList().IndexOf(first) + 1,
            FileCount = pending.Files.Count,
            Fraction = uploadProgress?.Fraction ?? pending.DoneFraction,
        };
        FillUpload();
        // Progress<T> captures the synchronization context it is created on, so these callbacks
        // run on the UI thread.
        var progress = new Progress<OfficialPaUploadProgress>(p =>
        {
            // Late progress from a run already being discarded must not
            // repaint the next screen.
            if (uploadCancel is null) return;
            uploadProgress = p;
            if (!closed) FillUpload();
        });
        OfficialPaResult? result;
        try
        {
            result = await service.UploadAsync(progress, uploadCancel.Token);
        }
        catch (OperationCanceledException)
        {
            // Cancellation gives a null result: no dialog, and the row falls back to its paused
            // state.
            result = null;
        }
        catch (Exception ex)
        {
            // Any other exception becomes a network_error result, worded by ErrorText.
            result = OfficialPaResult.Fail("network_error", ex.Message, "");
        }
        // Captured before progress may be cleared, so a failure dialog can still name the file.
        string fileName = uploadProgress?.FileName ?? "";
        // Cleared before the redraw, so FillUpload shows the paused state and late progress
        // callbacks are dropped.
        uploadCancel.Dispose();
        uploadCancel = null;
        // Only success clears the progress; after a failure or cancel it is kept for the paused
        // row.
        if (result is { Ok: true }) uploadProgress = null;
        if (closed) return;
        FillUpload();
        if (result is null) return;
        if (result.Ok)
            Dialogs.Success(Tr.T("paOfficial.uploadDone"),
                Tr.F("paOfficial.uploadAllDone", ("count", result.Detail)), this);
        else
            Dialogs.Error(Tr.T("paOfficial.uploadFailed"),
                (fileName.Length > 0 ? fileName + "\n" : "") + ErrorText(result)
                + "\n" + Tr.T("paOfficial.uploadResumeHint"), this);
    }

    private void OnUploadButton(int col)
    {
        // Column 2 cancels a running upload or resumes a paused one; discard, column 3, only acts
        // while nothing is running.
        if (col == 2)
        {
            if (uploadCancel is not null) uploadCancel.Cancel();
            else if (service.Pending is not null) _ = RunUploadAsync();
        }
        else if (col == 3 && uploadCancel is null && service.Pending is not null)
        {
            bool confirmed = Dialogs.Confirm(
                Tr.T("paOfficial.action.discard"), Tr.T("paOfficial.discardConfirm"),
                Tr.T("paOfficial.action.discard"), null, true, this);
            if (!confirmed) return;
            // After a discard the paused row's progress is also dropped, so the row disappears on
            // the redraw.
            service.DiscardPending();
            uploadProgress = null;
            FillUpload();
        }
    }

    // The row names the file and carries the bar.
    private void FillUpload()
    {
        // Label for the paused state, used whenever no upload task is running.
        string normal = Tr.T("paOfficial.uploadPaused");
        var pending = service.Pending;
        bool uploading = uploadCancel is not null;
        // Shown while uploading or paused, but never on the free tab.
        uploadTable.Visible = (uploading || pending is not null) && tabs.SelectedIndex != 1;
        if (!uploadTable.Visible)
        {
            // Rows are cleared while hidden, so no stale row is shown when the table reappears.
            uploadTable.SetRows(Array.Empty<SkCell[]>());
            return;
        }
        var progress = uploadProgress;
        // With no usable progress, the row is built from the pending upload's next unfinished
        // file. The fraction comes from the old progress, then DoneFraction, then 0.
        if (progress is null || progress.FileName.Length == 0)
        {
            var next = pending?.Files.FirstOrDefault(f => !f.Done);
            progress = new OfficialPaUploadProgress
            {
                Kind = next?.Kind ?? "",
                FileName = next?.FileName ?? "",
                FileIndex = next is null ? 0 : pending!.Files.ToList().IndexOf(next) + 1,
                FileCount = pending?.Files.Count ?? 0,
                Fraction = progress?.Fraction ?? pending?.DoneFraction ?? 0,
            };
        }
        string status;
        // Paused shows the label with the overall percent. The "hash" stage shows its own stage
        // percent, "complete" shows no number, and any other stage shows percent and speed.
        if (!uploading) status = normal + " " + Amt(progress.Fraction);
        else switch (progress.Stage)
        {
            case "hash":
                status = Tr.T("paOfficial.uploadHashing") + " " + Amt(progress.StageFraction);
                break;
            case "complete":
                status = Tr.T("paOfficial.uploadCompleting");
                break;
            default:
                status = Amt(progress.Fraction) + " · " + FormatSpeed(progress.BytesPerSecond);
                break;
        }
        // The kind label appears only when a translation exists for it.
        string kind = progress.Kind.Length > 0 && Tr.Has("paOfficial.kind." + progress.Kind)
            ? Tr.T("paOfficial.kind." + progress.Kind) : "";
        // With kind label K on file 2 of 3 this reads "K · 2 / 3", with no kind "2 / 3", and with
        // FileCount 0 only K.
        string detail = kind + (progress.FileCount > 0
            ? (kind.Length > 0 ? " · " : "")
                + progress.FileIndex.ToString(CultureInfo.InvariantCulture) + " / "
                + progress.FileCount.ToString(CultureInfo.InvariantCulture)
            : "");
        // Cell order must match the column indices OnUploadButton checks.
        uploadTable.SetRows(new[]
        {
            new[]
            {
                SkCell.Of(progress.FileName, detail),
                SkCell.ProgressOf((float)progress.Fraction, status, Kind.Primary),
                uploading
                    ? SkCell.ButtonOf(Tr.T("paOfficial.action.cancel"), Kind.Muted, "cancel")
                    : SkCell.ButtonOf(Tr.T("paOfficial.action.resume"), Kind.Primary, "resume"),
                uploading
                    ? SkCell.Of("")
                    : SkCell.ButtonOf(Tr.T("paOfficial.action.discard"), Kind.Muted, "discard"),
            },
        });
    }

    // ---------------------------------------------------------- formatting

    // Whole percent, floored: never rounds up to "100%" while bytes remain.
    internal static string Amt(double f) => ((int)Math.Floor(f * 100)).ToString(CultureInfo.InvariantCulture) + "%";

    private static string FormatSize(long bytes)
    {
        // For example 1,610,612,736 bytes shows as "1.50 GB". Sizes in the MB range round to whole
        // MB, so about 1.7 MB shows as "2 MB".
        if (bytes >= 1024L * 1024 * 1024)
            return (bytes / 1_073_741_824.0).ToString("0.00", CultureInfo.InvariantCulture) + " GB";
        if (bytes >= 1024L * 1024)
            return (bytes / 1_048_576.0).ToString("0", CultureInfo.InvariantCulture) + " MB";
        // Integer division, with a floor of 1: 500 bytes and 0 bytes both show as "1 KB".
        return Math.Max(1, bytes / 1024).ToString(CultureInfo.InvariantCulture) + " KB";
    }

    private static string FormatSpeed(double bytesPerSecond)
    {
        // From 1 MiB/s up the speed gets one decimal; below that it is whole KB/s, so 512,000 B/s
        // shows "500 KB/s" and a negative speed shows "0 KB/s".
        if (bytesPerSecond >= 1_048_576)
            return (bytesPerSecond / 1_048_576.0).ToString("0.0", CultureInfo.InvariantCulture) + " MB/s";
        return Math.Max(0, bytesPerSecond / 1024.0).ToString("0", CultureInfo.InvariantCulture) + " KB/s";
    }
}
