/*
 * Shows the player's inventory and balance above a table of six purchasable items, rebuilt on
 * every Show. Table rows are matched to ids by position. Clicking a row's button dispatches on
 * ids[row]: the skip pack and the energy drink have their own calls, and the other four items go
 * through BuyShopItemAsync with their id. Each row's last cell is either a buy button or a tag
 * giving the reason purchase is blocked. Adding or reordering an item means changing ids and the
 * row list in Show together.
 */
using System.Collections.Generic;
using System.Drawing;
using quadaTro.Controls;
using quadaTro.Core;
using I18n = quadaTro.Core.I18n;
using quadaTro.Core.Career;
using quadaTro.Core.State;
using quadaTro.Functions.Career;

namespace quadaTro.Forms.Pages.Career;

public sealed class ShopView : CareerView
{
    private readonly KeyValueGrid inventory;
    private readonly SkTable items;
    /// <summary>
    /// Order must match the rows built in Show, since the click handler maps the row index straight
    /// to this list.
    /// </summary>
    private readonly List<string> ids = ["skipPack", "energyDrink", "incomeMultiplier", "vacation", "warningAppeal", "fineInsurance"];

    public ShopView(CareerFunctions functions, CareerStore store) : base(functions, store)
    {
        // These keys are reused by inventory.Set in Show, so both places must use the same
        // strings.
        inventory = Grid(5, "career.leaveTickets", "career.energyDrink", "career.shop.fineInsurance",
            "career.shop.incomeMultiplier", "career.balance");
        items = new SkTable();
        items.SetColumns([
            new SkColumn("career.shop.item", 0f, ContentAlignment.MiddleLeft),
            new SkColumn("career.shop.price", -1f, ContentAlignment.MiddleRight),
            new SkColumn(UiText.Raw(""), -1f, ContentAlignment.MiddleCenter)]);
        items.CellButtonClick += async (row, _) =>
        {
            // Clicks outside the id list are ignored.
            if (row < 0 || row >= ids.Count) return;
            switch (ids[row])
            {
                case "skipPack": await Functions.BuySkipPackAsync(); break;
                case "energyDrink": await Functions.BuyEnergyDrinkAsync(); break;
                default: await Functions.BuyShopItemAsync(ids[row]); break;
            }
        };
        var stack = new ScrollStack { Gap = 0 };
        stack.Add(items, FlexSize.Content);
        var left = Add(new SkPanel { Title = "career.shop.inventory", Content = inventory }, FlexSize.Content);
        left.Add(new SkPanel { Title = "career.shop", Content = stack }, FlexSize.Fill(1f));
    }

    public override void Show(CareerState s)
    {
        if (s is null) return;
        inventory.Set("career.leaveTickets", s.PurchasedSkips.ToString(Inv));
        inventory.Set("career.energyDrink", s.PurchasedEnergyDrinks.ToString(Inv));
        inventory.Set("career.shop.fineInsurance", I18n.Tr.T(s.FineInsuranceActive ? "career.shop.active" : "career.shop.notInsured"));
        inventory.Set("career.shop.incomeMultiplier", "×" + s.IncomeMultiplier.ToString("0.00", Inv));
        inventory.Set("career.balance", Money(s.Balance));
        // Treats a multiplier within 0.0001 of 2 as reaching it, so floating rounding does not
        // leave the item buyable.
        bool maxed = s.IncomeMultiplier >= 1.9999d;
        // Prices here are literals used both for display and for the balance check in Buy. The
        // multiplier button shows the next value, e.g. 1.25 gives "1.26".
        items.SetRows([
            [SkCell.Of(I18n.Tr.F("career.leaveTicketPack", ("count", 5)), I18n.Tr.T("career.leaveTicketPackDescription")), SkCell.Of(Money(500)),
                Buy(500)],
            [SkCell.Of(I18n.Tr.T("career.energyDrink"), I18n.Tr.F("career.energyDrinkDescription", ("value", 25))), SkCell.Of(Money(180)),
                Buy(180)],
            // 倍数涨到顶就不再可买。
            [SkCell.Of(I18n.Tr.T("career.shop.incomeMultiplier"), I18n.Tr.T("career.shop.incomeMultiplierDetail")), SkCell.Of(Money(2000)),
                Buy(2000, maxed ? "career.shop.maxed" : null, I18n.Tr.F("career.shop.raiseTo", ("value", (s.IncomeMultiplier + 0.01).ToString("0.00", Inv))))],
            [SkCell.Of(I18n.Tr.T("career.shop.vacation"), I18n.Tr.T("career.shop.vacationDetail")), SkCell.Of(Money(450)),
                Buy(450, s.Fatigue <= 0 ? "career.shop.rested" : null)],
            [SkCell.Of(I18n.Tr.T("career.shop.warningAppeal"), I18n.Tr.T("career.shop.warningAppealDetail")), SkCell.Of(Money(800)),
                Buy(800, s.Warnings <= 0 ? "career.shop.noWarnings" : null)],
            [SkCell.Of(I18n.Tr.T("career.shop.fineInsurance"), I18n.Tr.T("career.shop.fineInsuranceDetail")), SkCell.Of(Money(350)),
                Buy(350, s.FineInsuranceActive ? "career.shop.active" : null)]
        ]);

        // 阻止条件用标签显示，文字表达原因。
        SkCell Buy(double price,
            string? blockedKey = null, string? label = null)
        {
            // A blocking reason takes precedence over balance. With balance 300 and fatigue 0, the
            // vacation row shows "rested", not the balance warning.
            if (blockedKey is not null) return SkCell.TagOf(I18n.Tr.T(blockedKey), Kind.Default);
            // For example, a balance of 400 against the 450 vacation price shows a warning tag
            // instead of a button.
            if (s.Balance < price) return SkCell.TagOf(I18n.Tr.T("career.err.insufficientBalance"), Kind.Warn);
            return SkCell.ButtonOf(label ?? I18n.Tr.T("career.buy"), Kind.Primary, null);
        }
    }
}
