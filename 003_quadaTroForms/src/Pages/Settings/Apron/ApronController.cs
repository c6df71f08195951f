/*
 * Draws a round marker and builds per-type apron geometry for aircraft: span, length, fuselage
 * half-width, family and the positions of ground services. ApronAircraftGeometry.For combines a
 * static dimension table, an optional observed wingspan and an optional ApronShape into one
 * instance, and the shape wins when given. Base stores each service as a two-value offset scaled
 * from length, span and half-width. Shows and StairsAuto then read that finished instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using quadaTro.Controls;
using Serilog;

namespace quadaTro.Forms.Pages.Settings.Apron {
    sealed class ApronDot : SkElement {
        public Color Color { get; set; }
        protected override void Draw(SkCanvas c) {
            // The diameter is the smaller side, and the rectangle is offset by half the leftover,
            // so a 40×20 bounds gives a 20-wide circle starting 10 in from the left.
            float d = Math.Min(Bounds.Width, Bounds.Height);
            var r = new RectangleF((Bounds.Width - d) / 2f, (Bounds.Height - d) / 2f, d, d);
            c.FillEllipse(r, Color);
        }
    }

    sealed class ApronAircraftGeometry {
        public string Type;
        public double Span;
        public double Length;
        public double HalfWidth;
        public string Family;
        public bool Prop;
        public bool Approximate;
        public ApronShape Shape;
        /// <summary>
        /// Each entry is a pair: the first value scales with length, and the second value's sign
        /// picks the side of the fuselage.
        /// </summary>
        public Dictionary<string, double[]> Base = new Dictionary<string, double[]>();
        public bool Wide => Family == "WIDE";

        // ICAO aircraft type → wingspan & overall length (metres).
        static readonly Dictionary<string, double[]> Dims = new Dictionary<string, double[]>(StringComparer.Ordinal) {
            ["A318"] = new[] { 34.1, 31.4 }, ["A319"] = new[] { 35.8, 33.8 }, ["A19N"] = new[] { 35.8, 33.8 },
            ["A320"] = new[] { 35.8, 37.6 }, ["A20N"] = new[] { 35.8, 37.6 }, ["A321"] = new[] { 35.8, 44.5 },
            ["A21N"] = new[] { 35.8, 44.5 }, ["B736"] = new[] { 34.3, 31.2 }, ["B737"] = new[] { 35.8, 33.6 },
            ["B738"] = new[] { 35.8, 39.5 }, ["B739"] = new[] { 35.8, 42.1 }, ["B37M"] = new[] { 35.9, 35.6 },
            ["B38M"] = new[] { 35.9, 39.5 }, ["B39M"] = new[] { 35.9, 42.2 }, ["B3XM"] = new[] { 35.9, 43.8 },
            ["E170"] = new[] { 26.0, 29.9 }, ["E175"] = new[] { 26.0, 31.7 }, ["E190"] = new[] { 28.7, 36.2 },
            ["E195"] = new[] { 28.7, 38.7 }, ["E290"] = new[] { 33.7, 36.2 }, ["E295"] = new[] { 35.1, 41.5 },
            ["AT72"] = new[] { 27.1, 27.2 }, ["AT76"] = new[] { 27.1, 27.2 }, ["AT75"] = new[] { 27.1, 27.2 },
            ["DH8D"] = new[] { 28.4, 32.8 }, ["CRJ7"] = new[] { 23.2, 32.5 }, ["CRJ9"] = new[] { 24.9, 36.2 },
            ["CRJX"] = new[] { 26.2, 39.1 }, ["BCS1"] = new[] { 35.1, 35.0 }, ["BCS3"] = new[] { 35.1, 38.7 },
            ["A332"] = new[] { 60.3, 58.8 }, ["A333"] = new[] { 60.3, 63.7 }, ["A338"] = new[] { 64.0, 58.8 },
            ["A339"] = new[] { 64.0, 63.7 }, ["A359"] = new[] { 64.8, 66.8 }, ["A35K"] = new[] { 64.8, 73.8 },
            ["A388"] = new[] { 79.8, 72.7 }, ["B744"] = new[] { 64.4, 70.7 }, ["B748"] = new[] { 68.4, 76.3 },
            ["B763"] = new[] { 47.6, 54.9 }, ["B764"] = new[] { 51.9, 61.4 }, ["B772"] = new[] { 60.9, 63.7 },
            ["B77L"] = new[] { 64.8, 63.7 }, ["B77W"] = new[] { 64.8, 73.9 }, ["B788"] = new[] { 60.1, 56.7 },
            ["B789"] = new[] { 60.1, 62.8 }, ["B78X"] = new[] { 60.1, 68.3 }, ["MD11"] = new[] { 51.7, 61.6 },
        };
        /// <summary>
        /// The first value is the sign for the lavatory offset and the second is the sign for
        /// water. Types not listed keep the default negative side for both.
        /// </summary>
        static readonly Dictionary<string, int[]> LavSide = new Dictionary<string, int[]>(StringComparer.Ordinal) {
            ["A318"] = new[] { 1, 1 }, ["A319"] = new[] { 1, 1 }, ["A320"] = new[] { 1, 1 }, ["A321"] = new[] { 1, 1 },
            ["A19N"] = new[] { 1, 1 }, ["A20N"] = new[] { 1, 1 }, ["A21N"] = new[] { 1, 1 },
            ["B737"] = new[] { -1, 1 }, ["B738"] = new[] { -1, 1 }, ["B739"] = new[] { -1, 1 }, ["B37M"] = new[] { -1, 1 },
            ["B38M"] = new[] { -1, 1 }, ["B39M"] = new[] { -1, 1 }, ["B788"] = new[] { 1, -1 }, ["B789"] = new[] { 1, -1 },
            ["B78X"] = new[] { 1, -1 }, ["B772"] = new[] { 1, 1 }, ["B77W"] = new[] { 1, 1 }, ["B77L"] = new[] { 1, 1 },
            ["A332"] = new[] { 1, 1 }, ["A333"] = new[] { 1, 1 }, ["A338"] = new[] { 1, 1 }, ["A339"] = new[] { 1, 1 }, ["A388"] = new[] { 1, 1 },
        };
        /// <summary>
        /// All eleven ids are listed here, but GroupOf below has an entry for every one except
        /// "jetway".
        /// </summary>
        public static readonly string[] Ids = { "stairs", "stairsRear", "jetway", "catering", "cateringFront", "beltRear", "beltFront", "fuel", "gpu", "water", "lavatory" };
        public static readonly Dictionary<string, string> GroupOf = new Dictionary<string, string> {
            ["stairs"] = "stairs", ["stairsRear"] = "stairs", ["catering"] = "catering", ["cateringFront"] = "catering",
            ["beltRear"] = "baggage", ["beltFront"] = "baggage", ["fuel"] = "fuel", ["gpu"] = "gpu", ["water"] = "water", ["lavatory"] = "lavatory",
        };

        public static ApronAircraftGeometry For(string type, double? seenSpan, ApronShape shape = null) {
            // A null type becomes an empty string, so lookups miss and the family falls back to
            // the span rule.
            string t = (type ?? "").ToUpperInvariant();
            Dims.TryGetValue(t, out double[] d);
            // An observed span is used only when the type is not in Dims and the span exceeds 5.
            // Its length of 0 makes the later length step fall back to a ratio.
            if (d == null && seenSpan is double ws && ws > 5) d = new[] { ws, 0.0 };
            // A shape replaces any table or observed dimensions, and also supplies HalfWidth
            // below.
            if (shape != null) d = new[] { shape.SpanMeters, shape.LengthMeters };
            string fam = Regex.IsMatch(t, "^A3[12]|^A(19|20|21)N|^A318") ? "A320"
                        : Regex.IsMatch(t, "^B7?3|^B3.M") ? "B737"
                        : Regex.IsMatch(t, @"^E\d") ? "EJET"
                        : Regex.IsMatch(t, "^AT|^DH8|^CRJ") ? "TURBO"
                        : Regex.IsMatch(t, "^BCS") ? "A320" : null;
            // With no dimensions at all, known families get a typical span and anything else gets
            // 60. An unknown "XYZ" gets span 60, length 63, and is then classed WIDE because 60
            // exceeds 45.
            double span = d != null ? d[0] : (fam == "EJET" ? 28 : fam == "TURBO" ? 27 : (fam != null ? 35.8 : 60));
            double length = d != null && d[1] > 0 ? d[1] : (fam != null ? 1.1 * span : 1.05 * span);
            // After this line fam is always one of the five keys used by the two tables below, so
            // their indexers cannot miss.
            if (fam == null) fam = span > 45 ? "WIDE" : "A320";
            double hw = shape != null ? shape.HalfWidth : new Dictionary<string, double> { ["A320"] = 1.98, ["B737"] = 1.88, ["EJET"] = 1.50, ["TURBO"] = 1.40, ["WIDE"] = 2.85 }[fam];
            double off = new Dictionary<string, double> { ["A320"] = 5.8, ["B737"] = 5.8, ["EJET"] = 4.8, ["TURBO"] = 4.0, ["WIDE"] = 8.5 }[fam];
            bool prop = Regex.IsMatch(t, "^AT");
            // Approximate stays false whenever a shape is given or the type is in Dims, even if an
            // observed span was also supplied.
            var g = new ApronAircraftGeometry { Type = t, Span = span, Length = length, HalfWidth = hw, Family = fam, Prop = Regex.IsMatch(t, "^AT|^DH8"), Approximate = shape == null && !Dims.ContainsKey(t), Shape = shape };
            double L = length;
            // For A320 the length is 37.6 and off is 5.8, so the stairs sit at 0.5×37.6−5.8 = 13.0
            // forward and −(1.98+1.6) = −3.58 to the side. Only types starting with AT move stairs
            // and jetway to −0.35×L.
            g.Base["stairs"] = prop ? new[] { -0.35 * L, -(hw + 1.6) } : new[] { 0.5 * L - off, -(hw + 1.6) };
            g.Base["jetway"] = prop ? new[] { -0.35 * L, -hw } : new[] { 0.5 * L - off, -hw };
            // Rear stairs sit a fixed distance in from the tail end: 9 m for WIDE and 5.5 m for
            // everything else.
            g.Base["stairsRear"] = new[] { -0.5 * L + (fam == "WIDE" ? 9.0 : 5.5), -(hw + 1.6) };
            g.Base["catering"] = new[] { -0.40 * L, hw + 4.2 };
            g.Base["cateringFront"] = new[] { 0.30 * L, hw + 4.2 };
            g.Base["beltRear"] = new[] { -0.22 * L, hw + 3.5 };
            g.Base["beltFront"] = new[] { 0.20 * L, hw + 3.5 };
            // Fuel is the only lateral offset that scales with span rather than half-width,
            // placing it outboard of the wing.
            g.Base["fuel"] = new[] { 0.14 * L + 1.5, 0.25 * span + 6.5 };
            g.Base["gpu"] = new[] { 0.40 * L, 4.0 };
            g.Base["water"] = new[] { -0.19 * L, -(hw + 2.5) };
            g.Base["lavatory"] = new[] { -0.36 * L, -(hw + 2.5) };
            LavSide.TryGetValue(t, out var side);
            if (side != null) {
                // Only the sign is taken from LavSide. The magnitude hw+2.5 is kept, so a B788
                // moves water to the positive side while the lavatory stays positive.
                g.Base["lavatory"] = new[] { g.Base["lavatory"][0], side[0] * Math.Abs(g.Base["lavatory"][1]) };
                g.Base["water"] = new[] { g.Base["water"][0], side[1] * Math.Abs(g.Base["water"][1]) };
            }
            return g;
        }

        /// <summary>
        /// The result is "both" from a 30 m span upward, so A320 (35.8) gets both stair sets and
        /// CRJ9 (24.9) gets front only.
        /// </summary>
        public string StairsAuto => Span >= 30 ? "both" : "front";
        /// <summary>
        /// Front catering is drawn only for the WIDE family, even though For always fills that
        /// entry in Base.
        /// </summary>
        public bool Shows(string id) => Base.ContainsKey(id) && !(id == "cateringFront" && !Wide);
    }
}
