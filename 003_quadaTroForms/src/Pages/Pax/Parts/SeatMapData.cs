/*
 * Turns the current cabin layout into seat-map cells for one deck, annotated for display. Each
 * seat is matched by label to a named passenger from the manifest. It gets an occupied flag, a
 * caller-chosen tone and a localized tooltip. Other cell kinds get fixed tooltips, and doors and
 * exits are marked armed. PartyTone is one tone function callers can pass in.
 */
using System.Collections.Generic;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;

namespace quadaTro.Forms.Pages.Pax.Parts
{
    /// <summary>「当前客舱」的座位地图数据。</summary>
    internal static class SeatMapData
    {
        /// <summary>
        /// The current setup is parsed again on every read.
        /// </summary>
        public static int DeckCount => LayoutLibrary.Parse(CabinSetup.Current).Decks.Count;

        public static List<SeatMapCell> Cells(int deck, System.Func<CabinPassenger, Tone?> tone, out IDictionary<int, string> rowLabels)
        {
            var layout = LayoutLibrary.Parse(CabinSetup.Current);
            // The requested deck is clamped into range, so deck 5 on a two-deck layout shows deck
            // 1 and -1 shows deck 0.
            var d = layout.Decks[System.Math.Min(System.Math.Max(0, deck), layout.Decks.Count - 1)];
            // Unnamed passengers are ignored. When two share a seat label, the first one in
            // manifest order wins.
            var byLabel = CabinManifest.Passengers.Where(p => p.Name != null)
                .GroupBy(p => p.Seat).ToDictionary(g => g.Key, g => g.First());
            var cells = PaxView.ToMapCells(d);
            foreach (var cell in cells)
                switch (cell.Kind)
                {
                    case SeatMapCellKind.Seat:
                        // Before this step Tag holds the cabin class name, so it is read here
                        // before being replaced. Afterwards Tag holds the passenger, or null for
                        // an empty seat.
                        var cabin = cell.Tag as string ?? "economy";
                        byLabel.TryGetValue(cell.Label, out var p);
                        cell.Occupied = p != null;
                        cell.Tag = p;
                        cell.Tone = p == null ? null : tone(p);
                        // The tooltip reads seat, cabin and then either the passenger's name,
                        // party kind and party number or the empty-seat text. A null party kind is
                        // shown as "solo".
                        cell.Tip = cell.Label + "  ·  " + Tr.T("pax.cabin." + cabin) + (p != null ? "  ·  " + p.Name + "  ·  " + Tr.T("pax.party." + (p.PartyKind ?? "solo")) + " #" + p.Party : "  ·  " + Tr.T("pax.map.empty"));
                        break;
                    case SeatMapCellKind.CrewSeat:
                        cell.Occupied = true;
                        cell.Tip = Tr.T("pax.map.crewSeat");
                        break;
                    case SeatMapCellKind.Door:
                        cell.Armed = true; cell.Tip = Tr.T("pax.map.door") + " " + cell.Label;
                        break;
                    case SeatMapCellKind.Exit:
                        cell.Armed = true; cell.Tip = Tr.T("pax.map.exit") + " " + cell.Label;
                        break;
                    case SeatMapCellKind.Galley: cell.Tip = Tr.T("pax.map.galley"); break;
                    case SeatMapCellKind.Toilet: cell.Tip = Tr.T("pax.map.toilet"); break;
                    case SeatMapCellKind.Stairs: cell.Tip = Tr.T("pax.map.stairs"); break;
                    case SeatMapCellKind.Cockpit: cell.Tip = Tr.T("pax.map.cockpit"); break;
                    case SeatMapCellKind.Intercom: cell.Tip = Tr.T("pax.map.intercom"); break;
                    case SeatMapCellKind.Bar: cell.Tip = Tr.T("pax.map.bar"); break;
                }
            // The row labels come from the clamped deck, so they line up with the returned cells.
            rowLabels = d.RowLabels;
            return cells;
        }

        public static Tone? PartyTone(CabinPassenger p)
        {
            // The passenger type codes are checked before party kind, so a listed code gives
            // Warning even for a family member. Any other case returns null, which means no tone.
            if (p.Ptc == "UNMIN" || p.Ptc == "WCHR" || p.Ptc == "NERV") return Tone.Warning;
            if (p.PartyKind == "family") return Tone.Success;
            if (p.PartyKind == "couple" || p.PartyKind == "friends") return Tone.Info;
            return null;
        }
    }
}
