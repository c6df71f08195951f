/*
 * Shows a departures or arrivals board for one airport: a header with title, subtitle, ICAO box,
 * mode tabs and refresh key above a custom-drawn split-flap screen. Refresh picks the typed
 * airport over the one pushed in through SetAirport, awaits functions.LoadAsync, drops any result
 * that a newer refresh has overtaken, then updates the subtitle and hands the data and a status
 * message to the screen. One timer advances the screen's clock every second and another reloads
 * every minute; SetActive starts and stops both. The screen sizes its columns from the longest
 * texts, scales down to fit the width, scrolls by mouse wheel and caches airline logos.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Functions.Atc;
using Tr = quadaTro.Core.I18n.Tr;

namespace quadaTro.Forms.Pages.Comms;

public sealed class AirportBoardView
{
    /// <summary>
    /// Reload interval in milliseconds: 60,000 ms is one automatic reload per minute.
    /// </summary>
    private const int RefreshMs = 60_000;
    private readonly AirportBoardFunctions functions;
    private readonly SkLabel title;
    private readonly SkLabel subtitle;
    private readonly SkTabStrip mode;
    private readonly SkKey refresh;
    private readonly SkTextBox airportInput;
    private readonly System.Windows.Forms.Timer clock = new() { Interval = 1000 };
    private readonly System.Windows.Forms.Timer reload = new() { Interval = RefreshMs };
    private readonly BoardScreen screen;
    /// <summary>
    /// auto comes from SetAirport and manual from the ICAO box; a non-empty manual value takes
    /// precedence in Refresh.
    /// </summary>
    private string auto = "", manual = "";
    /// <summary>
    /// Each Refresh increments this and keeps its own copy; a finished load whose copy no longer
    /// matches is discarded, so only the newest request reaches the screen.
    /// </summary>
    private int request;
    /// <summary>
    /// Both flags feed Message to choose the text shown when the board has no flights.
    /// </summary>
    private bool loading, failed;

    public AirportBoardView(AirportBoardFunctions functions)
    {
        this.functions = functions;
        title = new SkLabel { Text = "comms.board.title", FontPx = 10, Bold = true };
        subtitle = new SkLabel { FontPx = 9, Wrap = true };
        mode = new SkTabStrip { Style = SkStripStyle.Rail, FontPx = 9, Pad = 1, Gap = 1 };
        // Index 0 is departures and index 1 arrivals; Refresh treats SelectedIndex == 1 as
        // arrivals.
        mode.SetItems(["comms.board.departures", "comms.board.arrivals"]);
        mode.SelectedIndex = 0;
        mode.SelectedChanged += (_, _) => Refresh();
        refresh = Ui.IconButton("RefreshOutline", "comms.board.refresh", 20);
        refresh.Click += (_, _) => Refresh();
        airportInput = new SkTextBox { Placeholder = UiText.Raw("ICAO"), UpperCase = true, MaxLength = 4 };
        // Submitting an empty or blank box sets manual to "", which makes Refresh fall back to the
        // auto airport.
        airportInput.Submitted += (_, _) => { manual = (airportInput.Text ?? "").Trim().ToUpperInvariant(); Refresh(); };
        var copy = new Flex { Gap = 1 };
        copy.Add(title, FlexSize.Content).Add(subtitle, FlexSize.Content);
        var head = new Flex { Horizontal = true, Gap = 8 };
        head.Add(copy, FlexSize.Fill()).Add(airportInput, FlexSize.Px(72), 22).Add(mode, FlexSize.Content, 22).Add(refresh, FlexSize.Px(20), 20);
        screen = new BoardScreen();
        var root = new Flex { Gap = 4 };
        root.Add(head, FlexSize.Content).Add(screen, FlexSize.Fill());
        Content = root;
        // The clock timer only advances the displayed time; it never reloads data.
        clock.Tick += (_, _) => screen.Tick();
        reload.Tick += (_, _) => Refresh();
    }

    public SkElement Content { get; }

    /// 設定畫面可見時才開時鐘與輪詢。
    public void SetActive(bool on)
    {
        // Starting also refreshes at once, so the board does not wait up to a minute for the first
        // reload tick.
        if (on) { clock.Start(); reload.Start(); Refresh(); }
        else { clock.Stop(); reload.Stop(); }
    }

    public void SetAirport(string value)
    {
        // Normalized the same way as the typed value, so " egll" and "EGLL" count as the same
        // airport.
        value = (value ?? "").Trim().ToUpperInvariant();
        if (value == auto) return;
        auto = value;
        // clock.Enabled serves as the active flag: while inactive, or while a manual airport is
        // set, the new value is only stored and used by a later refresh.
        if (clock.Enabled && manual.Length == 0) Refresh();
    }

    private async void Refresh()
    {
        // Computed before the await, so a change to manual or auto during the load does not alter
        // which airport this request asked for.
        var airport = manual.Length > 0 ? manual : auto;
        var id = ++request;
        var arrivals = mode.SelectedIndex == 1;
        loading = true;
        refresh.Enabled = false;
        // Redraws the current data with the loading message; with no data yet the screen reads as
        // loading, otherwise the old rows stay visible.
        screen.SetState(screen.Data, Message(screen.Data));
        failed = false;
        AirportBoardData data = null;
        // On an exception data stays null and failed is set, which Message turns into the error
        // text.
        try { data = await functions.LoadAsync(airport, arrivals); failed = false; }
        catch (Exception) { failed = true; }
        // A newer Refresh started during the await owns loading and the refresh key, so this stale
        // call leaves everything untouched.
        if (id != request) return;
        loading = false;
        refresh.Enabled = true;
        if (data != null)
        {
            var parts = new[] { data.AirportCity, data.AirportName }
                .Where(w => !string.IsNullOrWhiteSpace(w)).Select(w => w.Trim());
            var place = string.Join(" ", parts);
            // City and name are joined with spaces: city "Paris", name "Orly", Icao "LFPO" gives
            // "Paris Orly (LFPO)"; with neither only "LFPO"; an empty Icao clears the subtitle. A
            // failed load leaves the previous subtitle.
            subtitle.Text = UiText.Raw(data.Icao.Length == 0 ? "" : place.Length > 0 ? $"{place} ({data.Icao})" : data.Icao);
        }
        screen.SetState(data, Message(data));
    }

    /// <summary>
    /// Checks in order: loading with no data, load failure, no data, missing airport, no airport,
    /// then the plain empty text. The screen shows it only when there are no flights.
    /// </summary>
    private string Message(AirportBoardData data)
    {
        if (loading && data == null) return Tr.T("comms.board.loading");
        if (failed || data?.Problem == AirportBoardProblem.Load) return Tr.T("comms.board.error");
        if (data == null) return Tr.T("comms.board.loading");
        if (data.Problem == AirportBoardProblem.Missing) return Tr.T("comms.board.missing");
        if (data.Problem == AirportBoardProblem.NoAirport) return Tr.T("comms.board.noAirport");
        return Tr.T("comms.board.empty");
    }

    private sealed class BoardScreen : SkElement
    {
        /// <summary>
        /// Pixel sizes at scale 1; Draw multiplies most of them by the current scale.
        /// </summary>
        private const float Pad = 13f, ColumnGap = 10f, CellGap = 1f, CarrierWidth = 82f, FlapHeight = 28f, RowHeight = 36f,
            MetaHeight = 28f, HeaderHeight = 26f, BaseCell = 21f;
        private AirportBoardData data;
        /// <summary>
        /// Seconds since local midnight, reseeded from each non-null data set and advanced by Tick.
        /// </summary>
        private int localSeconds;
        private float scroll;
        /// <summary>
        /// Column sizes from Layout: how many flap cells each column has and how wide one cell is
        /// at scale 1.
        /// </summary>
        private int placeCells, flightCells, statusCells;
        private float placeCell, flightCell, statusCell;
        private bool anyCargo;
        /// <summary>
        /// Keyed case-insensitively; null is stored for airlines without a usable logo, so the disk
        /// lookup runs once per airline.
        /// </summary>
        private readonly Dictionary<string, Bitmap> logos = new(StringComparer.OrdinalIgnoreCase);
        private string message = "";
        private static readonly Color ScreenTop = ColorTranslator.FromHtml("#101A2E"),
            ScreenBottom = ColorTranslator.FromHtml("#0A1120"),
            Ink = ColorTranslator.FromHtml("#F6C945"),
            Dim = ColorTranslator.FromHtml("#8497B3"),
            MetaText = ColorTranslator.FromHtml("#B8C8DE"),
            Cell = Color.FromArgb(13, 226, 232, 240),
            Blank = Color.FromArgb(28, 226, 232, 240),
            Line = Color.FromArgb(33, 148, 163, 184),
            RowLine = Color.FromArgb(15, 148, 163, 184),
            Plate = ColorTranslator.FromHtml("#EEF2F7"),
            PlateText = ColorTranslator.FromHtml("#0F172A");

        public BoardScreen() => ClipToBounds = true;

        public AirportBoardData Data => data;

        public void SetState(AirportBoardData value, string emptyMessage)
        {
            // Scroll resets only when a different data object arrives; redrawing the same object
            // keeps the position.
            if (!ReferenceEquals(data, value)) scroll = 0;
            data = value;
            message = emptyMessage ?? "";
            // With null data the clock keeps counting from the last value.
            if (data != null) localSeconds = data.LocalSeconds;
            Layout();
            InvalidateVisual();
        }

        /// <summary>
        /// Wraps after 24 hours: 86399 becomes 0.
        /// </summary>
        public void Tick() { localSeconds = (localSeconds + 1) % 86400; InvalidateVisual(); }

        private static SkFont FlapFont(float scale) => SkFonts.Mono(18f * scale, true);
        private static SkFont CjkFlapFont(float scale) => SkFonts.Ui(17f * scale, true);

        /// <summary>
        /// Each column gets at least 12, 7 and 8 cells and grows to fit its longest text; a longest
        /// place of "SAN FRANCISCO" gives 13 place cells.
        /// </summary>
        private void Layout()
        {
            var flights = data?.Flights ?? [];
            placeCells = Math.Max(12, flights.Select(f => Place(f).Length).DefaultIfEmpty(0).Max());
            flightCells = Math.Max(7, flights.Select(f => f.Callsign.Length).DefaultIfEmpty(0).Max());
            var statuses = flights.Select(f => StatusText(f.Status)).ToList();
            statusCells = Math.Max(8, statuses.Select(s => s.Length).DefaultIfEmpty(0).Max());
            placeCell = CellWidth(flights.Select(Place), 1f);
            flightCell = CellWidth(flights.Select(f => f.Callsign), 1f);
            statusCell = CellWidth(statuses, 1f);
            anyCargo = flights.Any(f => f.Cargo);
        }

        /// <summary>
        /// Starts at BaseCell (21 at scale 1) and widens to the widest wide character measured in
        /// the CJK flap font plus 6 px padding, so one cell width holds every glyph in that column.
        /// </summary>
        private static float CellWidth(IEnumerable<string> texts, float scale)
        {
            var cell = BaseCell * scale;
            foreach (var raw in texts)
            {
                var text = raw ?? "";
                for (var i = 0; i < text.Length; i++)
                {
                    var c = text[i];
                    if (!IsWide(c)) continue;
                    cell = Math.Max(cell, MeasureText(c.ToString(), CjkFlapFont(scale), 0).Width + 6 * scale);
                }
            }
            return cell;
        }

        /// <summary>
        /// Any character at or above U+2E80, where the CJK blocks begin, counts as wide.
        /// </summary>
        private static bool IsWide(char c) => c >= 0x2E80;

        private static string Place(AirportBoardFlight f) =>
            (f.PeerCity.Length > 0 ? f.PeerCity : f.PeerName.Length > 0 ? f.PeerName : f.PeerIcao).ToUpperInvariant();

        private float CargoWidth => anyCargo
            ? MeasureText(Tr.T("comms.board.cargo"), SkFonts.Ui(9, true)).Width + 14 : 0;

        /// <summary>
        /// Time shows "HH:MM": four full cells with gaps plus a half-width colon cell, 4 × 22 +
        /// 10.5 = 98.5 at scale 1.
        /// </summary>
        private float TimeWidth => 4 * (BaseCell + CellGap) + BaseCell * 0.5f;

        /// <summary>
        /// Full board width at scale 1, summing padding, fixed columns, variable flap columns, gaps
        /// and the optional cargo tag.
        /// </summary>
        private float NaturalWidth => Pad * 2 + CarrierWidth + ColumnGap + TimeWidth + ColumnGap
            + placeCells * (placeCell + CellGap) + ColumnGap + flightCells * (flightCell + CellGap) + CargoWidth
            + ColumnGap + statusCells * (statusCell + CellGap);

        /// <summary>
        /// Only shrinks, never enlarges: bounds 600 wide against a natural 1000 gives 0.6; zero or
        /// negative bounds give 1.
        /// </summary>
        private float Scale => Math.Min(1f, Bounds.Width <= 0 ? 1f : Bounds.Width / NaturalWidth);

        protected override void Draw(SkCanvas c)
        {
            var screen = new RectangleF(PointF.Empty, Bounds.Size);
            c.FillRoundRect(screen, 10, SkBrush.Linear(new PointF(0, 0), new PointF(0, screen.Height), new SkStop(0, ScreenTop), new SkStop(1, ScreenBottom)));
            c.StrokeRoundRect(RectangleF.Inflate(screen, -0.5f, -0.5f), 10, Color.FromArgb(140, 2, 6, 23));
            var scale = Scale;
            var flights = data?.Flights ?? [];
            var arrivals = data?.Arrivals == true;
            var labelFont = SkFonts.Ui(9, true);
            var margin = Pad * scale;
            var band = new RectangleF(margin, 0, screen.Width - margin * 2, MetaHeight);
            var heading = Tr.T(arrivals ? "comms.board.arrivals" : "comms.board.departures");
            c.DrawText(heading, labelFont, MetaText, band, ContentAlignment.MiddleLeft);
            var clockX = margin + MeasureText(heading, labelFont).Width + 9;
            var clock = Hms(localSeconds);
            // The clock is drawn in the pixel font just after the heading, and the next label
            // starts 9 px after its measured width.
            PixelFont.DrawString(c, clock, Ink, clockX, 7, 2);
            clockX += PixelFont.Width(clock, 2) + 9;
            // Shown only when the data reports SimClock as false.
            if (data?.SimClock == false) c.DrawText(Tr.T("comms.board.systemClock"), labelFont, Dim, new RectangleF(clockX, 0, screen.Width, MetaHeight), ContentAlignment.MiddleLeft);
            c.DrawText(flights.Count + " " + Tr.T("comms.board.flights"), labelFont, Dim, band, ContentAlignment.MiddleRight);
            c.DrawLine(0, MetaHeight, screen.Width, MetaHeight, Line, 1);
            var columns = Columns(scale);
            var header = new RectangleF(0, MetaHeight, screen.Width, HeaderHeight);
            // Five header keys line up with the five column starts from Columns; the last header
            // runs to the screen's right edge.
            string[] names = ["comms.board.carrier", "comms.board.time", arrivals ? "comms.board.from" : "comms.board.to", "comms.board.flight", "comms.board.status"];
            for (var i = 0; i < names.Length; i++)
                c.DrawText(Tr.T(names[i]), labelFont, Dim, new RectangleF(columns[i], header.Y, (i + 1 < columns.Length ? columns[i + 1] : screen.Width) - columns[i], HeaderHeight), ContentAlignment.MiddleLeft);
            c.DrawLine(0, header.Bottom, screen.Width, header.Bottom, Line, 1);

            var top = header.Bottom + 3;
            var viewport = new RectangleF(0, top, screen.Width, Math.Max(0, screen.Height - top - 4));
            if (flights.Count == 0)
            {
                c.DrawText(message, SkFonts.Ui(11, true), Dim, viewport, ContentAlignment.MiddleCenter);
                return;
            }
            var rowH = RowHeight * scale;
            // Clamps scroll to content height minus viewport height: 20 rows of 36 px in a 300 px
            // viewport allow at most 420; shorter content gives a negative limit, which Max turns
            // into 0.
            scroll = Math.Max(0, Math.Min(scroll, flights.Count * rowH - viewport.Height));
            c.PushClip(viewport);
            // Starts at the first row that can be visible and stops once a row's top passes the
            // viewport bottom, so only visible rows are drawn.
            for (var i = (int)(scroll / rowH); i < flights.Count; i++)
            {
                var y = viewport.Y + i * rowH - scroll;
                if (y > viewport.Bottom) break;
                DrawRow(c, flights[i], columns, y, rowH, scale, screen.Width);
            }
            c.PopClip();
            var content = flights.Count * rowH;
            if (content > viewport.Height)
            {
                // Thumb length is proportional to the visible share with a 20 px minimum; its
                // position follows the scroll fraction of the scrollable range.
                var bar = Math.Max(20, viewport.Height * viewport.Height / content);
                var at = viewport.Y + (viewport.Height - bar) * (scroll / (content - viewport.Height));
                c.FillRoundRect(new RectangleF(screen.Width - 6, at, 4, bar), 2, Color.FromArgb(82, 246, 201, 69));
            }
        }

        /// <summary>
        /// Returns the scaled left edge of the carrier, time, place, flight and status columns; the
        /// flight column's width includes CargoWidth so the cargo tag fits after the callsign.
        /// </summary>
        private float[] Columns(float k)
        {
            var x = Pad * k;
            var carrier = x + (CarrierWidth + ColumnGap) * k;
            var time = carrier + (TimeWidth + ColumnGap) * k;
            var location = time + ((placeCells * (placeCell + CellGap)) + ColumnGap) * k;
            var flight = location + ((flightCells * (flightCell + CellGap)) + CargoWidth + ColumnGap) * k;
            return [x, carrier, time, location, flight];
        }

        private void DrawRow(SkCanvas c, AirportBoardFlight f, float[] cols, float y, float rowH, float k, float width)
        {
            // Rows with status Now or Dep are dimmed: alpha 117 instead of 255, and the logo is
            // drawn at 0.46, close to 117/255.
            var applied = f.Status == AirportBoardStatus.Now || f.Status == AirportBoardStatus.Dep;
            var alpha = applied ? 117 : 255;
            var totalH = FlapHeight * k;
            var flapTop = y + (rowH - totalH) / 2;
            var logo = new RectangleF(cols[0], y + (rowH - 32 * k) / 2, CarrierWidth * k, 32 * k);
            c.FillRoundRect(logo, 4 * k, Color.FromArgb(alpha, Plate));
            var bitmap = Logo(f.AirlineIcao);
            if (bitmap != null)
            {
                var fit = RectangleF.Inflate(logo, -5 * k, -3 * k);
                // Uniform scale preserving the logo's aspect ratio, then centered inside the inset
                // plate.
                var fitScale = Math.Min(fit.Width / bitmap.Width, fit.Height / bitmap.Height);
                var sw = bitmap.Width * fitScale;
                var sh = bitmap.Height * fitScale;
                c.DrawBitmap(bitmap, new RectangleF(fit.X + (fit.Width - sw) / 2, fit.Y + (fit.Height - sh) / 2, sw, sh), applied ? 0.46f : 1f);
            }
            else c.DrawText(f.AirlineIcao, SkFonts.Ui(11 * k, true), Color.FromArgb(alpha, PlateText), logo, ContentAlignment.MiddleCenter);
            // Five cells for "HH:MM"; the time flag makes the colon cell half width.
            Flaps(c, Hm(f.ScheduledLocalSeconds), 5, BaseCell * k, cols[1], flapTop, totalH, k, alpha, true);
            Flaps(c, Place(f), placeCells, placeCell * k, cols[2], flapTop, totalH, k, alpha);
            // Flaps returns the x just past the callsign cells, where the cargo tag is placed.
            var x = Flaps(c, f.Callsign.ToUpperInvariant(), flightCells, flightCell * k, cols[3], flapTop, totalH, k, alpha);

            if (f.Cargo)
            {
                var cargoW = CargoWidth * k;
                var tag = new RectangleF(x + 4 * k, flapTop + (totalH - 16 * k) / 2, cargoW - 6 * k, 16 * k);
                // Tag fill alpha is 60 scaled by row alpha: 60 for normal rows, 27 for dimmed
                // ones.
                c.FillRoundRect(tag, 3 * k, Color.FromArgb(alpha * 60 / 255, 125, 211, 252));
                c.DrawText(Tr.T("comms.board.cargo"), SkFonts.Ui(9 * k, true), Color.FromArgb(alpha, 125, 211, 252), tag, ContentAlignment.MiddleCenter);
            }
            Flaps(c, StatusText(f.Status), statusCells, statusCell * k, cols[4], flapTop, totalH, k, alpha);
            c.DrawLine(Pad * k, y + rowH, width - Pad * k, y + rowH, RowLine, 1);
        }

        /// <summary>
        /// Draws exactly cells flaps: longer text is cut off and shorter text is padded with blank
        /// flaps. Returns the x after the last cell and its gap.
        /// </summary>
        private static float Flaps(SkCanvas c, string text, int cells, float cellWidth, float x, float y, float h, float k, int alpha, bool timeColumn = false)
        {
            text ??= "";
            for (var i = 0; i < cells; i++)
            {
                var ch = i < text.Length ? text[i] : ' ';
                var w = timeColumn && ch == ':' ? cellWidth * 0.5f : cellWidth;
                var cell = new RectangleF(x, y, w, h);
                // Blank and filled cells use different base alphas scaled by row alpha, e.g.
                // Blank's 28 becomes 12 on a dimmed row.
                c.FillRoundRect(cell, 2 * k, Color.FromArgb(alpha * (ch == ' ' ? Blank.A : Cell.A) / 255, 226, 232, 240));
                c.DrawLine(cell.X, cell.Bottom - 0.5f, cell.Right, cell.Bottom - 0.5f, Color.FromArgb(alpha / 2, 2, 6, 23), 1);
                if (ch != ' ')
                {
                    var color = Color.FromArgb(alpha, Ink);
                    // The pixel font is tried first; when it cannot draw the character, a regular
                    // font is used, the CJK one for wide characters.
                    if (!PixelFont.Draw(c, ch, color, cell, PixelFont.Dot(3 * k)))
                        c.DrawText(ch.ToString(), IsWide(ch) ? CjkFlapFont(k) : FlapFont(k), color, cell, ContentAlignment.MiddleCenter);
                }
                x += w + CellGap * k;
            }
            return x;
        }

        private Bitmap Logo(string airline)
        {
            if (string.IsNullOrEmpty(airline)) return null;
            if (logos.TryGetValue(airline, out var cached)) return cached;
            Bitmap result = null;
            var path = AirlineLogos.Find(airline);
            // Skips missing files and the default logo path, so those airlines show their code as
            // text instead.
            if (!string.IsNullOrEmpty(path) && File.Exists(path)
                && !string.Equals(path, AirlineLogos.Default, StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // Reading the bytes into memory and copying into a fresh 32bpp premultiplied
                    // bitmap lets the stream and image be disposed without tying the bitmap to the
                    // file.
                    using var stream = new MemoryStream(File.ReadAllBytes(path));
                    using var image = Image.FromStream(stream);
                    result = new Bitmap(image.Width, image.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    using var graphics = Graphics.FromImage(result);
                    graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                }
                catch (Exception) { result = null; }
            }
            logos[airline] = result;
            return result;
        }

        protected override void OnPointerWheel(SkPointerEventArgs e)
        {
            base.OnPointerWheel(e);
            // One wheel notch (delta 120) scrolls three rows; positive delta scrolls up. The upper
            // limit is applied in Draw.
            scroll = Math.Max(0, scroll - (e.Delta / 120f) * RowHeight * Scale * 3);
            InvalidateVisual();
        }

        /// <summary>
        /// The translation key is built from the enum member's name.
        /// </summary>
        private static string StatusText(AirportBoardStatus status) => Tr.T("comms.board.status." + status);

        private static string Hm(int seconds)
        {
            // Wraps into one day, negatives included: -60 becomes 86340, shown as "23:59"; 3725
            // gives "01:02".
            seconds = (seconds % 86400 + 86400) % 86400;
            return (seconds / 3600).ToString("00") + ":" + (seconds / 60 % 60).ToString("00");
        }

        /// <summary>
        /// Appends seconds within the minute: 3725 gives "01:02:05".
        /// </summary>
        private static string Hms(int seconds) => Hm(seconds) + ":" + ((seconds % 86400 + 86400) % 86400 % 60).ToString("00");
    }
}
