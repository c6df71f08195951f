/*
 * Turns one CareerSettlement into the body of a settlement dialog and shows it. When the flight
 * counts, the body holds a status badge, a three-column key/value grid of pay, experience and
 * scores, a table of extra bonuses, an optional fine table, an optional passenger view, and
 * wrapped note lines. A voided settlement (NoCount) shows only the badge and its notes. Show fills
 * the grid and notes in one pass, with Extras and Fines building their own labelled tables from
 * the same settlement. Content measured taller than the limit at the fixed width is wrapped in a
 * fixed-height scroll area before Dialogs.ShowContent displays it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Forms.Pages.Pax;

namespace quadaTro.Forms.Pages.Career
{
    public static class SettlementDialog
    {
        /// <summary>
        /// The content is measured at MaxContentWidth with unbounded height, and only a result
        /// above MaxContentHeight puts it inside a scroll area of exactly that height.
        /// </summary>
        private const float MaxContentHeight = 400f;
        private const float MaxContentWidth = 324f;
        public static void Show(CareerSettlement s, System.Windows.Forms.Form owner)
        {
            var grid = new KeyValueGrid { Columns = 3 };
            // Atl passes the same key to grid.Add for both of its first two arguments.
            void Atl(string key, string value) => grid.Add(key, key, value);

            var notes = new List<string>();
            if (s.NoCount)
            {
                // Reason "missingTypeRating" picks the licence message and any other reason the
                // unknown-aircraft message, with "UNKW" shown when no type is loaded; the grid
                // stays empty on this path.
                notes.Add(s.Reason == "missingTypeRating"
                    ? Tr.F("career.settle.noLicense", ("series", s.LoadedAircraftSeries))
                    : Tr.F("career.settle.unknownAircraft",
                        ("type", s.LoadedAircraftType.Length > 0 ? s.LoadedAircraftType : "UNKW")));
                notes.Add(Tr.T("career.settle.notCounted"));
            }
            else
            {
                Atl("career.baseIncome", CareerView.Money(s.BasePay));
                Atl("career.bonus", "+" + CareerView.Money(s.Bonus));
                Atl("career.fine", "-" + CareerView.Money(s.Fine));
                Atl("career.netIncome", CareerView.Money(s.Net));
                Atl("career.flightExperience", s.AirborneHours.ToString("0.0") + " h");
                Atl("career.xpGained", "+" + s.XpGained);
                // A negative CabinScore means there is no passenger score, so Score is labelled as
                // the overall score; otherwise it is the pilot score shown beside the passenger
                // grade.
                if (s.CabinScore >= 0)
                {
                    Atl("career.pilotScore", s.Score.ToString());
                    // A stored CabinGrade wins; only when it is null or empty is the grade derived
                    // from CabinScore.
                    var grade = !string.IsNullOrEmpty(s.CabinGrade) ? s.CabinGrade : CabinGrade.Of(s.CabinScore);
                    // The sign is added by hand only for positive values: CabinPoints 3 shows
                    // "+3", -2 shows "-2" and 0 shows "0".
                    Atl("career.passengerScore", grade + "  (" + Tr.F("career.passengerScoreEffect",
                        ("n", (s.CabinPoints > 0 ? "+" : "") + s.CabinPoints)) + ")");
                    notes.Add(Tr.T("career.settle.pilotScoreNote"));
                }
                else
                {
                    Atl("career.overallScore", s.Score.ToString());
                }
                Atl("career.landingScore", s.LandingScore.ToString());
                // The debt row appears only when this flight paid something, and also shows the
                // remaining TrainingDebt.
                if (s.DebtPaid > 0)
                    Atl("career.settle.debtPaid",
                        "-" + CareerView.Money(s.DebtPaid) + "  (" + Tr.T("career.settle.debtLeft") + " " + CareerView.Money(s.TrainingDebt) + ")");
                if (s.ContractCompleted) Atl("career.settle.contractBonus", "+" + CareerView.Money(s.ContractBonus));

                if (s.ContractCompleted) notes.Add(Tr.T("career.settle.contractDone"));
                if (s.Fired) notes.Add(Tr.T("career.settle.fired"));
                if (s.Suspension) notes.Add(Tr.T("career.settle.suspension"));
                // The threshold is written as a literal, so 75 appears in the note as "75".
                if (s.PromotionHeld) notes.Add(Tr.F("career.settle.promotionHeld",
                    ("need", 75d.ToString("0"))));
                if (s.FineWaived) notes.Add(Tr.F("career.settle.fineWaived", ("value", CareerView.Money(s.FineWaivedAmount))));
                if (s.DivertedTo.Length > 0) notes.Add(Tr.F("career.settle.diverted", ("airport", s.DivertedTo)));
                // Exactly one of the two aircraft notes is always added, depending on
                // AircraftBonusEligible.
                notes.Add(s.AircraftBonusEligible
                    ? Tr.F("career.settle.aircraftMatch", ("series", s.LoadedAircraftSeries))
                    : Tr.F("career.settle.aircraftNoBonus",
                        ("required", s.RequiredAircraftSeries), ("loaded", s.LoadedAircraftSeries)));
                // The product is not computed here: the line prints PayRate, the hours rounded to
                // one decimal and BasePay as stored, so the note only matches if BasePay was built
                // from the same values.
                notes.Add(Tr.T("career.baseFormula") + ":  " + CareerView.Money(s.PayRate) + " × " +
                          s.AirborneHours.ToString("0.0") + " h = " + CareerView.Money(s.BasePay));
                // Either the penalty breakdown or the bonus breakdown is shown, never both;
                // PenaltyRate is a fraction, so 0.25 prints as "25%".
                notes.Add(Tr.T("career.rewardPenalty") + ":  " + (s.PenaltyEligible
                    ? Tr.F("career.settle.penalty",
                        ("base", CareerView.Money(s.BasePay)), ("rate", (s.PenaltyRate * 100).ToString("0") + "%"),
                        ("fine", CareerView.Money(s.PenaltyFine)))
                    : Tr.F("career.settle.bonusFormula", ("score", CareerView.Money(s.ScoreBonus)),
                        ("landing", CareerView.Money(s.LandingBonus)), ("aircraft", CareerView.Money(s.AircraftBonus)),
                        ("bonus", CareerView.Money(s.Bonus)))));
                // With runtime air time, the seconds are shown as whole minutes, e.g. 5400 s gives
                // "90"; otherwise the block hours are shown next to the airborne hours.
                notes.Add(Tr.T("career.experienceFormula") + ":  " + (s.UsedRuntimeAirTime
                    ? Tr.F("career.settle.airTime",
                        ("minutes", (s.AirTimeSeconds / 60.0).ToString("0")), ("hours", s.AirborneHours.ToString("0.0")))
                    : Tr.F("career.settle.blockTime",
                        ("block", s.BlockHours.ToString("0.0")), ("hours", s.AirborneHours.ToString("0.0")))));
            }

            var content = new Flex { Gap = 8f };
            // The badge text is chosen from NoCount and always comes first, at a fixed height of
            // 20 px.
            content.Add(new SkBadge
            {
                Text = s.NoCount ? "career.settlementVoided" : "career.settlementComplete",
                Tone = s.NoCount ? Tone.Warn : Tone.Ok
            }, FlexSize.Px(20f));
            if (!s.NoCount) content.Add(grid, FlexSize.Content);
            if (!s.NoCount) content.Add(Extras(s), FlexSize.Content);
            if (!s.NoCount && s.Fines.Count > 0) content.Add(Fines(s), FlexSize.Content);
            if (!s.NoCount && PaxSession.ShowEntries)
                content.Add(new SettlementPaxView(), FlexSize.Content);
            // The notes are already translated, so they are joined with newlines and passed
            // through UiText.Raw.
            content.Add(new SkLabel { Text = UiText.Raw(string.Join("\n", notes)), Wrap = true, FontPx = 10f }, FlexSize.Content);
            SkElement body = content;
            // Measurement uses the fixed width, so wrapping in the notes label is counted in the
            // height.
            if (content.Measure(new SizeF(MaxContentWidth, float.PositiveInfinity)).Height > MaxContentHeight)
            {
                var scroll = new ScrollStack { Gap = 0f };
                scroll.Add(content, FlexSize.Content);
                var bar = new Flex();
                bar.Add(scroll, FlexSize.Px(MaxContentHeight), 0f);
                body = bar;
            }

            // The title joins flight number and route; the confirm button uses the career.confirm
            // translation.
            Dialogs.ShowContent(s.FlightNo + "  ·  " + s.Route, body, Tr.T("career.confirm"), null, owner);
        }

        private static Flex Extras(CareerSettlement s)
        {
            // Zero or negative bonuses show "--" instead of an amount.
            static string Bonus(double v) => v > 0 ? "+" + CareerView.Money(v) : "--";
            // A null DelayMinutes means there is no on-time data; a delay of zero or less is shown
            // as minutes early with the sign flipped, so -4 shows the value 4.
            var delayed = s.DelayMinutes is int d
                ? Tr.F("career.extras.onTimeDetail",
                    ("delay", d <= 0 ? Tr.F("career.extras.minutesEarly", ("value", -d)) : Tr.F("career.extras.minutesLate", ("value", d))))
                : Tr.T("career.extras.noOtp");
            // WeatherRate is a fraction, so 0.1 prints as "10%"; each reason is translated
            // separately.
            var weather = s.WeatherReasons.Count > 0
                ? string.Join(" · ", s.WeatherReasons.Select(r => Tr.T("career.weather." + r))) + "  (" + (s.WeatherRate * 100).ToString("0") + "%)"
                : Tr.T("career.extras.noWeather");
            // Fuel details need a positive planned amount; "#,0" groups thousands by the current
            // culture, and FuelRatio 0.95 prints as "95%".
            var fuel = s.FuelPlanned > 0
                ? Tr.F("career.extras.fuelDetail",
                    ("burned", s.FuelBurned.ToString("#,0") + " " + s.FuelUnit),
                    ("planned", s.FuelPlanned.ToString("#,0") + " " + s.FuelUnit),
                    ("ratio", (s.FuelRatio * 100).ToString("0") + "%"))
                : Tr.T("career.extras.noFuel");

            var rows = new List<SkCell[]>
            {
                new[] { SkCell.Of(Tr.T(s.DelayMinutes is int dt && dt > 15 ? "career.extras.late" : "career.extras.onTime"), delayed), SkCell.Of(Bonus(s.OnTimeBonus)) },
                new[] { SkCell.Of(Tr.T("career.extras.satisfaction"), Tr.F("career.extras.satisfactionDetail", ("value", s.Satisfaction))), SkCell.Of(Bonus(s.SatisfactionBonus)) },
                new[] { SkCell.Of(Tr.T("career.extras.weather"), weather), SkCell.Of(Bonus(s.WeatherBonus)) },
                new[] { SkCell.Of(Tr.T("career.extras.fuel"), fuel), SkCell.Of(Bonus(s.FuelBonus)) }
            };
            // The sales row follows the same PaxSession.ShowEntries flag that controls the
            // passenger view in Show.
            if (PaxSession.ShowEntries) rows.Add(new[] { SkCell.Of(Tr.T("career.extras.salesCommission"), s.SalesRevenue > 0 ? Tr.F("career.extras.salesDetail", ("revenue", CareerView.Money(s.SalesRevenue))) : Tr.T("career.extras.noSales")), SkCell.Of(Bonus(s.SalesCommission)) });
            // The mission row is inserted at index 0 so it always leads the table.
            if (!string.IsNullOrEmpty(s.MissionKind))
                rows.Insert(0, new[] { SkCell.Of(Tr.T("career.mission.title") + " · " + Tr.T("career.mission." + s.MissionKind), Tr.T(s.MissionSucceeded ? "career.mission.succeeded" : "career.mission.failedDetail")), SkCell.Of(Bonus(s.MissionBonus)) });
            var table = new SkTable();
            // Bonus amounts sit in a right-aligned second column.
            table.SetColumns(new SkColumn("career.extras.item"), new SkColumn("career.extras.bonus", -1f, ContentAlignment.MiddleRight));
            table.SetRows(rows);
            return new Flex { Gap = 6f }
                .Add(new SkLabel { Text = "career.extras.title", FontPx = 10f }, FlexSize.Content)
                .Add(table, FlexSize.Content);
        }

        /// <summary>罚单表（category 去重成 advice 行）。</summary>
        private static Flex Fines(CareerSettlement s)
        {
            var table = new SkTable();
            table.SetColumns(new SkColumn("career.fine.item"), new SkColumn("career.fine", -1f, ContentAlignment.MiddleRight));
            // Each fine becomes one row, keeping the order of s.Fines.
            table.SetRows(s.Fines.Select(f => new[] { SkCell.Of(Tr.T("flightScore." + f.Key), Tr.T("career.fine.category." + f.Category)), SkCell.Of("-" + CareerView.Money(f.Amount)) }));
            // Advice is one line per distinct category in order of first appearance, so categories
            // A, B, A give two lines, A then B.
            var advice = string.Join(System.Environment.NewLine,
                s.Fines.Select(f => f.Category).Distinct().Select(c => "· " + Tr.T("career.fine.advice." + c)));
            return new Flex { Gap = 6f }
                .Add(new SkLabel { Text = UiText.Raw(Tr.F("career.fine.title", ("value", CareerView.Money(s.MistakeFines)))), FontPx = 10f }, FlexSize.Content)
                .Add(table, FlexSize.Content)
                .Add(new SkLabel { Text = UiText.Raw(advice), Wrap = true, FontPx = 10f }, FlexSize.Content);
        }
    }
}
