using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace quadaTro.Functions.Raas.Messages;

/// <summary>
/// A condition on simulator variables, such as <c>[L:SWITCH|number] &gt; 0</c> or
/// <c>Max([L:KNOB|double], 0)</c>: numbers, <c>[X:NAME|unit]</c> variables, + - * /, comparisons,
/// <c>&amp;&amp; || !</c>, parentheses and Max/Min/Abs. A comparison or logic result is 1 or 0; a
/// condition holds when its value is not 0. The constructor throws <see cref="FormatException"/>
/// for text it cannot read.
/// </summary>
[JsonConverter(typeof(ConditionCheckJson))]
public sealed class ConditionCheck
{
    private readonly Func<Func<string, double>, double> eval;

    public ConditionCheck(string condition)
    {
        Condition = condition;
        // Parsing happens once, here, so bad text fails at construction and Evaluate only runs the
        // built delegates.
        eval = new Parser(condition).Parse();
    }

    public string Condition { get; }

    public double Evaluate(Func<string, double> variable) => eval(variable);

    public bool IsTrue(Func<string, double> variable) => Evaluate(variable) != 0;

    private sealed class Parser(string text)
    {
        private int pos;

        public Func<Func<string, double>, double> Parse()
        {
            var e = Or();
            Skip();
            // Text left over after a whole expression is an error, so "1 2" and "1 < 2 < 3" both
            // fail.
            if (pos != text.Length) throw Error();
            return e;
        }

        private FormatException Error() => new($"Cannot read the condition at {pos + 1}: {text}");

        private void Skip() { while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++; }

        private bool Take(string token)
        {
            Skip();
            if (string.CompareOrdinal(text, pos, token, 0, token.Length) != 0) return false;
            pos += token.Length;
            return true;
        }

        private static double B(bool v) => v ? 1 : 0;

        private Func<Func<string, double>, double> Or()
        {
            var left = And();
            // Copies left into l because left is reassigned; a lambda reading left would call
            // itself. || and && skip the right side, and its variables, once the left side decides
            // the result.
            while (Take("||")) { var l = left; var r = And(); left = v => B(l(v) != 0 || r(v) != 0); }
            return left;
        }

        private Func<Func<string, double>, double> And()
        {
            var left = Compare();
            while (Take("&&")) { var l = left; var r = Compare(); left = v => B(l(v) != 0 && r(v) != 0); }
            return left;
        }

        private Func<Func<string, double>, double> Compare()
        {
            var l = Sum();
            // Two-character operators are tried first so that ">=" is not read as ">" followed by
            // a stray "=".
            foreach (var op in new[] { ">=", "<=", "==", "!=", ">", "<" })
            {
                if (!Take(op)) continue;
                var r = Sum();
                return op switch
                {
                    ">=" => v => B(l(v) >= r(v)),
                    "<=" => v => B(l(v) <= r(v)),
                    "==" => v => B(l(v) == r(v)),
                    "!=" => v => B(l(v) != r(v)),
                    ">" => v => B(l(v) > r(v)),
                    _ => v => B(l(v) < r(v)),
                };
            }
            return l;
        }

        private Func<Func<string, double>, double> Sum()
        {
            var left = Product();
            while (true)
            {
                var l = left;
                // Folds left to right, so "8 - 2 - 1" gives 5, not 7.
                if (Take("+")) { var r = Product(); left = v => l(v) + r(v); }
                else if (Take("-")) { var r = Product(); left = v => l(v) - r(v); }
                else return left;
            }
        }

        private Func<Func<string, double>, double> Product()
        {
            var left = Unary();
            while (true)
            {
                var l = left;
                if (Take("*")) { var r = Unary(); left = v => l(v) * r(v); }
                else if (Take("/")) { var r = Unary(); left = v => { var d = r(v); return d == 0 ? 0 : l(v) / d; }; }
                else return left;
            }
        }

        private Func<Func<string, double>, double> Unary()
        {
            // ! and unary minus bind tighter than * and comparisons: "!2 > 0" is (!2) > 0, which
            // is 0, and "2 - -3" is 5.
            if (Take("!")) { var e = Unary(); return v => B(e(v) == 0); }
            if (Take("-")) { var e = Unary(); return v => -e(v); }
            return Primary();
        }

        private Func<Func<string, double>, double> Primary()
        {
            Skip();
            if (Take("("))
            {
                var e = Or();
                if (!Take(")")) throw Error();
                return e;
            }
            if (Take("["))
            {
                // The name runs to the first ']', so brackets cannot nest; its second character
                // must be ':'.
                var end = text.IndexOf(']', pos);
                if (end < 0) throw Error();
                var name = text.Substring(pos, end - pos).Trim();
                if (name.Length < 3 || name[1] != ':') throw Error();
                pos = end + 1;
                // The callback gets the trimmed text between the brackets with the unit included,
                // such as "L:SWITCH|number".
                return v => v(name);
            }
            // Reads only digits and dots, with no sign or exponent: "1e3" fails on the leftover
            // "e3", and TryParse rejects "1.2.3".
            var start = pos;
            while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
            if (pos > start)
            {
                if (!double.TryParse(text.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) throw Error();
                return _ => number;
            }
            while (pos < text.Length && char.IsLetter(text[pos])) pos++;
            var function = text.Substring(start, pos - start);
            // Function names are letters only and are matched without regard to case. Max and Min
            // need at least one argument and Abs exactly one; anything else fails while parsing.
            if (function.Length == 0 || !Take("(")) throw Error();
            var args = new List<Func<Func<string, double>, double>> { Or() };
            while (Take(",")) args.Add(Or());
            if (!Take(")")) throw Error();
            return function.ToLowerInvariant() switch
            {
                "max" when args.Count >= 1 => v => args.Max(a => a(v)),
                "min" when args.Count >= 1 => v => args.Min(a => a(v)),
                "abs" when args.Count == 1 => v => Math.Abs(args[0](v)),
                _ => throw Error(),
            };
        }
    }

    /// <summary>Stored as its text.</summary>
    private sealed class ConditionCheckJson : JsonConverter<ConditionCheck>
    {
        /// <summary>
        /// A null or empty string reads as no condition. Unreadable text throws FormatException out
        /// of deserialization.
        /// </summary>
        public override ConditionCheck? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
            reader.GetString() is { Length: > 0 } text ? new ConditionCheck(text) : null;

        public override void Write(Utf8JsonWriter writer, ConditionCheck value, JsonSerializerOptions options) =>
            writer.WriteStringValue(value.Condition);
    }
}
