using quadaTro.Core.Career;

namespace quadaTro.Functions.Career;

/// <summary>Money, shop, training, the job market and the mailbox.</summary>
public sealed partial class CareerEngine
{
    /// <summary>Shop prices, as the shop page lists them.</summary>
    public const double SkipPackPrice = 500, EnergyDrinkPrice = 180, IncomeMultiplierPrice = 2000, VacationPrice = 450,
        WarningAppealPrice = 800, FineInsurancePrice = 350;

    /// <summary>Fatigue an energy drink takes away.</summary>
    public const int EnergyDrinkRelief = 25;

    /// <summary>
    /// The whole debt is paid at once. A balance short of it changes nothing, since partial payment
    /// is refused.
    /// </summary>
    public CareerResult PayOffDebt(CareerState s)
    {
        if (s.TrainingDebt <= 0) return CareerResult.Fail("noDebt");
        if (s.Balance < s.TrainingDebt) return CareerResult.Fail("insufficientBalance");
        s.Balance -= s.TrainingDebt;
        s.TrainingDebt = 0;
        return CareerResult.Ok("debtPaid");
    }

    public CareerResult SetHomeBase(CareerState s, string hub)
    {
        // The hub must belong to the current airline. With no active offer the test is not true,
        // so it fails as unknown too.
        if (s.ActiveCompanyOffer?.Hubs.Contains(hub) != true) return CareerResult.Fail("unknownHub");
        s.HomeBase = hub;
        return CareerResult.Ok("homeBaseSet");
    }

    public CareerResult UseEnergyDrink(CareerState s)
    {
        if (s.PurchasedEnergyDrinks <= 0) return CareerResult.Fail("noEnergyDrink");
        // Refused at zero fatigue so a drink is not spent for nothing.
        if (s.Fatigue <= 0) return CareerResult.Fail("rested");
        s.PurchasedEnergyDrinks--;
        // Clamped at zero, so fatigue 10 still uses a whole drink and ends at 0.
        s.Fatigue = Math.Max(0, s.Fatigue - EnergyDrinkRelief);
        return CareerResult.Ok("energyUsed");
    }

    /// <summary>Buys a shop item: skipPack, energyDrink, incomeMultiplier, vacation, warningAppeal or fineInsurance.</summary>
    public CareerResult Buy(CareerState s, string item)
    {
        // An unknown item gets price 0 but is blocked, so it never reaches the payment.
        var (price, blocked) = item switch
        {
            "skipPack" => (SkipPackPrice, null),
            "energyDrink" => (EnergyDrinkPrice, null),
            "incomeMultiplier" => (IncomeMultiplierPrice, s.IncomeMultiplier >= 1.9999 ? "maxed" : null),
            "vacation" => (VacationPrice, s.Fatigue <= 0 ? "rested" : null),
            "warningAppeal" => (WarningAppealPrice, s.Warnings <= 0 ? "noWarnings" : null),
            "fineInsurance" => (FineInsurancePrice, s.FineInsuranceActive ? "insured" : null),
            _ => (0d, "unknownItem"),
        };
        // Checked before the balance, so a maxed or pointless item reports its own reason, not a
        // money shortfall.
        if (blocked != null) return CareerResult.Fail(blocked);
        if (s.Balance < price) return CareerResult.Fail("insufficientBalance");
        s.Balance -= price;
        switch (item)
        {
            case "skipPack": s.PurchasedSkips += 5; break;
            case "energyDrink": s.PurchasedEnergyDrinks++; break;
            // Rounding to two places keeps repeated 0.01 steps from drifting. 1.99 becomes 2.00,
            // and later buys are then "maxed", which the 1.9999 test catches despite float error.
            case "incomeMultiplier": s.IncomeMultiplier = Math.Min(2, Math.Round(s.IncomeMultiplier + 0.01, 2)); break;
            case "vacation": s.Fatigue = 0; break;
            case "warningAppeal": s.Warnings--; break;
            case "fineInsurance": s.FineInsuranceActive = true; break;
        }
        return CareerResult.Ok("purchased");
    }

    /// <summary>Pays for a type-rating course; the exam follows on the job page.</summary>
    public CareerResult StartTraining(CareerState s, string code)
    {
        var r = CareerRules.Rating(code);
        if (r == null) return CareerResult.Fail("unknownRating");
        if (!CareerRules.IsRatingAvailable(r.Code)) return CareerResult.Fail("subscriptionOnly");
        // Any entry, "owned" or "training", blocks a second purchase of the same rating.
        if (s.LicenseState.TryGetValue(r.Code, out var v)) return CareerResult.Fail(v == "owned" ? "alreadyOwned" : "alreadyTraining");
        if (s.Balance < r.TrainingCost) return CareerResult.Fail("insufficientBalance");
        s.Balance -= r.TrainingCost;
        s.LicenseState[r.Code] = "training";
        Mail(s, "trainingStarted", "training", "job", null, "", ("rating", r.Code));
        return CareerResult.Ok("trainingStarted");
    }

    /// <summary>
    /// Applies to an airline. An agency fee (paid from the net worth) raises the chance by a point
    /// per $100 and brings the answer in 30 minutes instead of 4 hours.
    /// </summary>
    public CareerResult Apply(CareerState s, AirlineOffer offer, double fee)
    {
        var airline = data.Airline(offer.Id);
        if (airline == null || airline.Id == s.ActiveCompanyId) return CareerResult.Fail("noCompany");
        // Only pending or accepted applications block, so a rejected airline can be applied to
        // again.
        if (s.MarketApplications.Any(a => a.AirlineId == airline.Id && a.Status is "pending" or "accepted")) return CareerResult.Fail("alreadyApplied");
        if (ActiveApplications(s) >= s.MarketApplicationLimit) return CareerResult.Fail("applicationLimit");
        if (MissingLicense(s, airline)) return CareerResult.Fail("missingLicense");
        // The fee may not dip into money owed as training debt. A fee of 0 is allowed and means no
        // agency.
        if (fee < 0 || fee > Math.Max(0, s.Balance - s.TrainingDebt)) return CareerResult.Fail("insufficientBalance");
        s.Balance -= fee;
        var chance = Offers(s).First(o => o.Id == airline.Id).HireChance;
        // One point per $100 of fee, capped at 99: base 40 with fee 250 gives 42.5. Any fee above
        // zero brings the decision to 30 minutes, else 240.
        s.MarketApplications.Add(new MarketApplication
        {
            Id = NewId(), AirlineId = airline.Id, AirlineName = airline.Name, HireChance = Math.Min(99, chance + fee / 100),
            AgencyFee = fee, Status = "pending", AppliedAt = Now,
            DecideAtUnixMs = Clock().AddMinutes(fee > 0 ? 30 : 240).ToUnixTimeMilliseconds(),
        });
        return CareerResult.Ok("applied");
    }

    /// <summary>
    /// Signs with an airline that accepted: the old contract's break fine is paid, other
    /// applications are withdrawn, and the pilot joins at the airline's first hub.
    /// </summary>
    public CareerResult AcceptApplication(CareerState s, string id)
    {
        var app = s.MarketApplications.FirstOrDefault(a => a.Id == id);
        if (app == null || app.Status != "accepted") return CareerResult.Fail("applicationClosed");
        if (s.CareerFlightSession.Active || s.LicenseExamSession.Active) return CareerResult.Fail("flightInProgress");
        var employed = s.ActiveCompanyId.Length > 0;
        // Debt blocks only a switch. A first hire while unemployed is allowed with debt.
        if (employed && s.TrainingDebt > 0) return CareerResult.Fail("debtBlocksSwitch");
        var airline = data.Airline(app.AirlineId);
        if (airline == null) return CareerResult.Fail("noCompany");
        // The fine is checked and paid before Leave, so a shortfall leaves the old contract
        // untouched.
        var fine = employed ? ContractBreakFine(s) : 0;
        if (s.Balance < fine) return CareerResult.Fail("insufficientBalance");
        s.Balance -= fine;
        if (employed) Leave(s);
        // Flagged as withdrawn so these can be told apart from real rejections by an airline.
        foreach (var other in s.MarketApplications.Where(a => a != app && a.Status is "pending" or "accepted"))
        {
            other.Status = "rejected";
            other.WithdrawnBySigning = true;
        }
        app.Status = "signed";
        // Always joins at the first hub. SetHomeBase can move it afterwards.
        Join(s, airline, airline.Hubs[0]);
        Mail(s, "signed", "hr", "company", null, "", ("airline", airline.Name), ("base", s.HomeBase));
        return CareerResult.Ok("contractSigned");
    }

    /// <summary>Marks one mail read, or every mail when <paramref name="id"/> is null.</summary>
    public CareerResult MarkMailRead(CareerState s, string? id)
    {
        // A null id marks every mail. An unknown id silently marks none and still succeeds.
        foreach (var m in s.Mail.Where(m => id == null || m.Id == id)) m.Read = true;
        return CareerResult.Ok("");
    }

    /// <summary>
    /// Removes every mail with that id and fails only when none matched.
    /// </summary>
    public CareerResult DeleteMail(CareerState s, string id)
        => s.Mail.RemoveAll(m => m.Id == id) > 0 ? CareerResult.Ok("") : CareerResult.Fail("mailNotFound");
}
