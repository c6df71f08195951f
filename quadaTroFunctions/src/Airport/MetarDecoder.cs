using System.Globalization;
using System.Text.RegularExpressions;
using quadaTro.Core.Weather;

namespace quadaTro.Functions.Airport;

/// <summary>Reads the groups of a METAR or SPECI into the texts the airport page lists.</summary>
internal static class MetarDecoder
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// "24015G25KT" gives "240° 15 kt G25"; "VRB03KT" gives "VRB 3 kt".
    /// </summary>
    private static readonly Regex Wind = new(@"^(\d{3}|VRB)(\d{2,3})(?:G(\d{2,3}))?(KT|MPS)$");
    private static readonly Regex Variable = new(@"^(\d{3})V(\d{3})$");
    /// <summary>
    /// Four-digit metres with an optional NDV suffix; 9999 means 10 km or more.
    /// </summary>
    private static readonly Regex Meters = new(@"^(\d{4})(NDV)?$");
    private static readonly Regex Miles = new(@"^(\d+(?:/\d+)?)SM$");
    private static readonly Regex Cloud = new(@"^(FEW|SCT|BKN|OVC|VV)(\d{3}|///)(CB|TCU)?$");
    private static readonly Regex Temps = new(@"^(M?\d{2})/(M?\d{2})?$");
    private static readonly Regex Qnh = new(@"^([QA])(\d{4})$");
    private static readonly Regex Present = new(@"^(\+|-|VC)?(MI|PR|BC|DR|BL|SH|TS|FZ)?((?:DZ|RA|SN|SG|IC|PL|GR|GS|UP|BR|FG|FU|VA|DU|SA|HZ|PY|PO|SQ|FC|SS|DS)+)?$");

    public static MetarReport Decode(string raw, string source)
    {
        // Runs of whitespace collapse to one space, and the '=' that ends the report is dropped.
        var text = Regex.Replace(raw ?? "", @"\s+", " ").Trim().TrimEnd('=');
        var tokens = text.Split(' ');
        var i = 0;
        string? type = null, station = null, time = null, wind = null, variable = null, visibility = null, temperature = null,
            dew = null, humidity = null, pressure = null, remarks = null;
        var clouds = new List<string>();
        var weather = new List<string>();
        var nosig = false;

        if (i < tokens.Length && tokens[i] is "METAR" or "SPECI") type = tokens[i++];
        if (i < tokens.Length && Regex.IsMatch(tokens[i], "^[A-Z][A-Z0-9]{3}$")) station = tokens[i++];
        // Without a station the text is not a METAR: it is kept raw.
        if (station == null) return new MetarReport { Raw = raw ?? "", Source = source };
        // Day of month, then hour and minute: "121250Z" gives "12 12:50 UTC".
        if (i < tokens.Length && Regex.Match(tokens[i], @"^(\d{2})(\d{2})(\d{2})Z$") is { Success: true } t)
        {
            time = $"{t.Groups[1].Value} {t.Groups[2].Value}:{t.Groups[3].Value} UTC";
            i++;
        }
        for (; i < tokens.Length; i++)
        {
            var token = tokens[i];
            Match m;
            if (token == "RMK")
            {
                remarks = string.Join(" ", tokens.Skip(i + 1));
                break;
            }
            // AUTO or COR is added to the report type, e.g. "METAR AUTO".
            if (token is "AUTO" or "COR") type = (type ?? "METAR") + " " + token;
            else if ((m = Wind.Match(token)).Success)
            {
                var unit = m.Groups[4].Value == "KT" ? "kt" : "m/s";
                var from = m.Groups[1].Value == "VRB" ? "VRB" : m.Groups[1].Value + "°";
                // Only "00000KT" or "00000MPS" reads as CALM.
                wind = m.Groups[2].Value == "00" && m.Groups[1].Value == "000" ? "CALM"
                    : $"{from} {int.Parse(m.Groups[2].Value, Inv)} {unit}" + (m.Groups[3].Success ? $" G{int.Parse(m.Groups[3].Value, Inv)}" : "");
            }
            else if ((m = Variable.Match(token)).Success) variable = $"{m.Groups[1].Value}°–{m.Groups[2].Value}°";
            else if (token == "CAVOK")
            {
                visibility = "≥ 10 km";
                clouds.Add("CAVOK");
            }
            else if (visibility == null && (m = Meters.Match(token)).Success)
                visibility = m.Groups[1].Value == "9999" ? "≥ 10 km" : int.Parse(m.Groups[1].Value, Inv).ToString("#,0", Inv) + " m";
            else if (visibility == null && (m = Miles.Match(token)).Success) visibility = m.Groups[1].Value + " SM";
            else if ((m = Cloud.Match(token)).Success)
                clouds.Add(m.Groups[1].Value + (m.Groups[2].Value == "///" ? "" : " " + (int.Parse(m.Groups[2].Value, Inv) * 100).ToString("#,0", Inv) + " ft")
                    + (m.Groups[3].Success ? " " + m.Groups[3].Value : ""));
            else if (token is "NSC" or "SKC" or "CLR" or "NCD") clouds.Add(token);
            else if ((m = Temps.Match(token)).Success)
            {
                var tc = Celsius(m.Groups[1].Value);
                temperature = tc + " °C";
                // The dew point may be missing, as in "M05/"; then there is no humidity either.
                if (m.Groups[2].Success && m.Groups[2].Value.Length > 0)
                {
                    var dc = Celsius(m.Groups[2].Value);
                    dew = dc + " °C";
                    // Example: 20 °C with a dew point of 10 °C gives 53 %.
                    humidity = Math.Round(Humidity(tc, dc)).ToString(Inv) + " %";
                }
            }
            else if ((m = Qnh.Match(token)).Success)
                pressure = m.Groups[1].Value == "Q" ? int.Parse(m.Groups[2].Value, Inv) + " hPa"
                    : (int.Parse(m.Groups[2].Value, Inv) / 100.0).ToString("0.00", Inv) + " inHg";
            else if (token == "NOSIG") nosig = true;
            else if (token.Length > 1 && (m = Present.Match(token)).Success && (m.Groups[2].Success || m.Groups[3].Success)) weather.Add(token);
        }
        return new MetarReport
        {
            Raw = raw ?? "",
            Decoded = true,
            Source = source,
            Type = type ?? "METAR",
            Station = station,
            Time = time,
            Wind = wind,
            WindVariable = variable,
            Visibility = visibility,
            Clouds = clouds.Count > 0 ? string.Join(", ", clouds) : null,
            Weather = weather.Count > 0 ? string.Join(" ", weather) : null,
            Temperature = temperature,
            DewPoint = dew,
            Humidity = humidity,
            Pressure = pressure,
            Nosig = nosig,
            Remarks = remarks,
        };
    }

    /// <summary>
    /// "M05" gives -5 and "12" gives 12.
    /// </summary>
    private static int Celsius(string s) => s.StartsWith("M", StringComparison.Ordinal) ? -int.Parse(s.Substring(1), Inv) : int.Parse(s, Inv);

    /// <summary>Relative humidity from temperature and dew point (Magnus formula).</summary>
    private static double Humidity(double t, double td)
        => 100 * Math.Exp(17.625 * td / (243.04 + td)) / Math.Exp(17.625 * t / (243.04 + t));
}
