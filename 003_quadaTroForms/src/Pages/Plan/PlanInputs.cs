/*
 * Adds code-style text boxes to a FormPanel and converts cruise levels between typed text and
 * feet. Code creates the base field: monospace, uppercase and alphanumeric, with a length cap.
 * Airport and Airline build on that field and attach a suggestion function. The function maps the
 * current input to at most 50 entries, each with the code as its value and a longer display label.
 */
using System;
using System.Globalization;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Functions.Airport;

namespace quadaTro.Forms.Pages.Plan
{
    /// <summary>Suggestion-backed inputs shared by the Plan flows.</summary>
    internal static class PlanInputs
    {
        /// <summary>An uppercase, terse code field.</summary>
        public static SkTextBox Code(FormPanel form,string title,int maxLength,string placeholder=null)
        {
            // Without a placeholder, the default UiText is passed.
            form.AddInput(title,"",null,out SkTextBox box,
                placeholder==null?default:UiText.Raw(placeholder));
            box.Mono=true;box.MaxLength=maxLength;box.UpperCase=true;box.AlphaNumeric=true;
            return box;
        }

        public static SkTextBox Airport(FormPanel form,string title,AirportFunctions airports)
        {
            SkTextBox box=Code(form,title,4);
            box.Suggestions=input=>airports.Suggest(input,50).Select(h=>new SkSuggestion(h.Icao,h.Icao+"  "+h.Name)).ToList();
            return box;
        }

        /// <summary>ICAO input with one suggestion per carrier — code, IATA and the name in the
        /// selected audio pronunciation language.</summary>
        public static SkTextBox Airline(FormPanel form,string title,IAirlineDirectory airlines)
        {
            SkTextBox box=Code(form,title,3);
            box.Suggestions=input=>
            {
                // Null input counts as empty, and an empty query returns no suggestions rather
                // than listing every carrier.
                string query=(input??"").Trim().ToUpperInvariant();
                if(query.Length==0)return new SkSuggestion[0];
                // The language is read on every call, so the names follow the current language
                // setting.
                string language=AppLanguages.VoiceOf(Tr.Language);
                // Matching is an ordinal prefix match on the ICAO code, and the label includes the
                // IATA code only when it is non-empty, e.g. "ABC  AB  name".
                return airlines.All
                    .Where(a=>a.Icao.StartsWith(query,StringComparison.Ordinal))
                    // Carriers with a callsign come first.
                    .OrderByDescending(a=>a.Callsign.Length>0)
                    .ThenBy(a=>a.Icao,StringComparer.Ordinal)
                    .Take(50)
                    .Select(a=>new SkSuggestion(a.Icao,a.Icao+"  "+(a.Iata.Length>0?a.Iata+"  ":"")+a.Name(language)))
                    .ToList();
            };
            return box;
        }

        /// <summary>"350" → 35000, "35000" → 35000.</summary>
        public static int CruiseFeet(string text)
        {
            // Non-digits are stripped before parsing, so "FL350" reads as 350. Empty text, zero or
            // an overflowing number returns 0.
            if(!int.TryParse(new string((text??"").Where(char.IsDigit).ToArray()),NumberStyles.None,CultureInfo.InvariantCulture,out int value)||value<=0)return 0;
            // Values under 1000 are treated as flight levels: 350 becomes 35000 and 999 becomes
            // 99900, while 1000 stays 1000 feet.
            return value>=1000?value:value*100;
        }

        /// <summary>
        /// Integer division drops the remainder: 35000 gives "350", and so does 35050. Zero or
        /// negative feet gives an empty string.
        /// </summary>
        public static string CruiseText(int feet)=>feet<=0?"":(feet/100).ToString(CultureInfo.InvariantCulture);
    }
}
