/*
 * Fills the shared current cabin setup from a flight plan, lets the seat layout be switched
 * afterwards, and shows a confirmation dialog before a flight starts. FromPlan copies the plan's
 * flight, route, aircraft, passenger, baggage and time fields into CabinSetup.Current, loads
 * stored settings and picks the aircraft's default layout. It then caps passengers at that
 * layout's seat count and rebuilds the manifest. It keeps the plan's booked figure in
 * planPassengers, so a later ChangeLayout caps from the booking rather than from an already capped
 * count. Confirm saves the setup only when the dialog returns OK.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;
using quadaTro.Controls;

namespace quadaTro.Forms.Pages.Pax
{
    public static class CabinSetupConfirm
    {
        /// <summary>
        /// Booked passengers from the last plan read by FromPlan; zero until then, and ChangeLayout
        /// falls back to the setup's own count when it is not above zero.
        /// </summary>
        internal static double planPassengers;

        internal static void ChangeLayout(string key)
        {
            CabinSetup setup = CabinSetup.Current;
            // An empty or unchanged key returns early, so nothing is remembered and the manifest
            // is not rebuilt.
            if (string.IsNullOrEmpty(key) || key == setup.LayoutKey) return;
            setup.LayoutKey = key;
            // Remembers the choice under the setup's aircraft code, or under the resolved layout's
            // code when the setup has none.
            LayoutLibrary.Remember(setup.AircraftCode.Length > 0 ? setup.AircraftCode : LayoutLibrary.Resolve(setup).Code, key);
            int seats = LayoutLibrary.Parse(setup).Seats(null);
            double booked = planPassengers > 0 ? planPassengers : setup.Passengers;
            // Example: 180 booked on a 150-seat layout gave 150; switching to a 174-seat layout
            // yields 174, not 150. A seat count of 0 leaves the count unchanged.
            if (seats > 0) setup.Passengers = (int)Math.Min(booked, seats);
            // Only a manifest that is already loaded is rebuilt here, whereas FromPlan always sets
            // one.
            if (CabinManifest.Loaded) CabinManifest.Set(ManifestBuilder.Build(setup, setup.OriginIcao, setup.ArrivalIcao));
        }

        public static void FromPlan(FlightPlan p)
        {
            if (p == null) return;
            CabinSetup setup = CabinSetup.Current;
            setup.Flight = p.Airline + p.FlightNumber;
            setup.Airline = (p.Airline ?? "").Trim().ToUpperInvariant();
            string o = FlightPlan.IcaoOf(p.Origin), d = FlightPlan.IcaoOf(p.Arrival);
            setup.OriginIcao = o;
            setup.ArrivalIcao = d;
            setup.Route = o + " → " + d;
            setup.AircraftCode = (p.AircraftType ?? "").Trim().ToUpperInvariant();
            // Fields assigned after this call replace whatever it loaded for them.
            CabinSetupStore.Load(setup);
            setup.LayoutKey = LayoutLibrary.Default(setup.AircraftCode).Key;
            // Missing codes give two empty strings, which compare equal, so the flight counts as
            // domestic.
            setup.International = Country(o) != Country(d);
            int seats = LayoutLibrary.Parse(setup).Seats(null);
            planPassengers = Digits(p.Passengers);
            double booked = Digits(p.Passengers);
            // Example: "212 PAX" gives 212, capped to 189 on a 189-seat layout; with no known seat
            // count 212 is kept. Text without digits leaves Passengers unchanged.
            if (booked > 0) setup.Passengers = (int)Math.Min(booked, seats > 0 ? seats : booked);
            bool lbs = string.Equals(p.WeightUnit, "LBS", StringComparison.OrdinalIgnoreCase);
            // If either OFP field is missing the product is 0 and the plan's BaggageWeight digits
            // are used instead. Either source is converted when the unit is LBS: 100 bags × 23 =
            // 2300 becomes 1043.
            double bagKg = Number(p.OfpJson, "bag_count") * Number(p.OfpJson, "bag_weight");
            double weight = bagKg > 0 ? bagKg : Digits(p.BaggageWeight);
            if (weight > 0) setup.Baggage = (int)Math.Round(lbs ? weight * 0.453592 : weight);
            TimeSpan std;
            // Std and Block keep their previous values when the plan text does not parse.
            if (TimeSpan.TryParse(p.DepartureTime, CultureInfo.InvariantCulture, out std)) setup.Std = std;
            TimeSpan block;
            if (TimeSpan.TryParse(p.BlockTime, CultureInfo.InvariantCulture, out block)) setup.Block = block;
            CabinManifest.Set(ManifestBuilder.Build(setup, FlightPlan.IcaoOf(p.Origin), FlightPlan.IcaoOf(p.Arrival)));
        }

        // The first two ICAO letters name the country, except K, C, Y and U, where the first letter alone does.
        private static string Country(string icao)
        {
            if (string.IsNullOrEmpty(icao)) return "";
            // Example: "KJFK" gives "K", "EGLL" gives "EG", a one-letter code keeps that letter.
            return "KCYU".IndexOf(icao[0]) >= 0 ? icao.Substring(0, 1) : icao.Substring(0, Math.Min(2, icao.Length));
        }

        private static double Number(string json, string key)
        {
            if (string.IsNullOrEmpty(json)) return 0;
            // Takes the first match of "key": followed by an optional quote, then a run of digits
            // and dots; a run like "1.2.3" fails TryParse and yields 0.
            Match m = Regex.Match(json, "\"" + key + "\"\\s*:\\s*\"?([0-9.]+)");
            double v;
            return m.Success && double.TryParse(m.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0;
        }
        private static double Digits(string text)
        {
            // Every non-digit is dropped, so "1,250 kg" reads as 1250 but "12.5" reads as 125.
            string d = new string((text ?? "").Where(char.IsDigit).ToArray());
            return d.Length > 0 ? double.Parse(d, CultureInfo.InvariantCulture) : 0;
        }

        public static bool Confirm(Form owner)
        {
            CabinSetup setup = CabinSetup.Current;
            var grid = new KeyValueGrid { Columns = 2 };
            grid.Add("flight", "pax.setup.flight", (setup.Flight.Length > 0 ? setup.Flight + "  " : "") + setup.Route);
            grid.Add("aircraft", "pax.setup.aircraft", LayoutLibrary.Resolve(setup).Display);
            grid.Add("pax", "pax.setup.passengers", setup.Passengers.ToString());
            grid.Add("bags", "pax.setup.baggage", setup.Baggage.ToString("#,0", CultureInfo.InvariantCulture) + " kg");
            // Tier and Ife index fixed arrays directly, so they must lie in 0–2 and 0–3.
            grid.Add("tier", "pax.setup.tier", Tr.T(new[] { "pax.setup.tier.low", "pax.setup.tier.std", "pax.setup.tier.lux" }[setup.Tier]));
            grid.Add("ife", "pax.setup.ifeType", Tr.T(new[] { "pax.ife.type.none", "pax.ife.type.overhead", "pax.ife.type.seatback", "pax.ife.type.byod" }[setup.Ife]));
            SkKey edit = Ui.Button("pax.setup.edit", "CreateOutline");
            edit.Click += (o, e) => WindowManager.Show("cabin-setup");
            var hint = new Flex { Horizontal = true, Gap = 6 };
            hint.Add(new SkLabel { Text = "pax.setup.confirmHint", FontPx = 10, Bold = false, Wrap = true }, FlexSize.Fill(1), 0);
            hint.Add(edit, FlexSize.Content, 0);
            var content = new Flex { Gap = 4, Width = 420 };
            content.Add(grid, FlexSize.Px(122), 0);
            content.Add(hint, FlexSize.Px(27), 0);
            // Any result other than OK returns false without saving.
            if (Dialogs.ShowContent(Tr.T("pax.setup.confirmTitle"), content, Tr.T("pax.setup.startFlight"), null, owner) != DialogResult.OK) return false;
            CabinSetupStore.Save(setup);
            return true;
        }
    }
}
