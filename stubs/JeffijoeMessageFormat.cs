// Stand-in for the Jeffijoe.MessageFormat library (ICU MessageFormat for .NET), which no registry
// here serves. It formats the pattern parts the program's texts use: {name}, {name, number} and
// {name, number, integer}, {name, plural, [offset:n] =n {...} one {...} ... other {...}} with #,
// {name, select, key {...} other {...}}, and '' / '{...}' quoting. Plural categories follow the
// CLDR rules of the languages the program ships. An argument may be given under its plain name
// ("1") or written as its placeholder ("{1,number,integer}"), as the program's converters pass it.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Jeffijoe.MessageFormat
{
    public static class MessageFormatter
    {
        public static string Format(string pattern, IDictionary<string, object> args, string locale)
        {
            var named = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> arg in args)
            {
                named[ArgumentName(arg.Key)] = arg.Value;
            }
            CultureInfo culture;
            try
            {
                culture = string.IsNullOrEmpty(locale) ? CultureInfo.InvariantCulture : new CultureInfo(locale);
            }
            catch (CultureNotFoundException)
            {
                culture = CultureInfo.InvariantCulture;
            }
            int position = 0;
            return FormatPart(pattern ?? string.Empty, ref position, named, culture, null, false);
        }

        private static string ArgumentName(string key)
        {
            string name = key.Trim();
            if (name.StartsWith("{") && name.EndsWith("}"))
            {
                name = name.Substring(1, name.Length - 2);
            }
            int comma = name.IndexOf(',');
            return (comma >= 0 ? name.Substring(0, comma) : name).Trim();
        }

        /// <summary>
        /// Formats from position up to the end or, inside a plural/select case, up to its closing
        /// brace (which is consumed). pluralNumber is the number # stands for.
        /// </summary>
        private static string FormatPart(string pattern, ref int position, Dictionary<string, object> args,
                                         CultureInfo culture, double? pluralNumber, bool nested)
        {
            var result = new StringBuilder();
            while (position < pattern.Length)
            {
                char c = pattern[position];
                if (c == '\'')
                {
                    position++;
                    if (position < pattern.Length && pattern[position] == '\'')
                    {
                        result.Append('\'');
                        position++;
                    }
                    else if (position < pattern.Length && (pattern[position] == '{' || pattern[position] == '}' || pattern[position] == '#'))
                    {
                        int end = pattern.IndexOf('\'', position);
                        if (end < 0) end = pattern.Length;
                        result.Append(pattern, position, end - position);
                        position = Math.Min(end + 1, pattern.Length);
                    }
                    else
                    {
                        result.Append('\'');
                    }
                }
                else if (c == '{')
                {
                    position++;
                    result.Append(FormatArgument(pattern, ref position, args, culture, pluralNumber));
                }
                else if (c == '}' && nested)
                {
                    position++;
                    return result.ToString();
                }
                else if (c == '#' && pluralNumber.HasValue)
                {
                    result.Append(pluralNumber.Value.ToString("#,##0.###", culture));
                    position++;
                }
                else
                {
                    result.Append(c);
                    position++;
                }
            }
            if (nested)
            {
                throw new FormatException("Unclosed '{' in the message pattern.");
            }
            return result.ToString();
        }

        /// <summary>
        /// Formats one argument; position is just after its '{' and ends after its '}'. In a select
        /// inside a plural, # still stands for the plural's number (outerNumber).
        /// </summary>
        private static string FormatArgument(string pattern, ref int position, Dictionary<string, object> args, CultureInfo culture, double? outerNumber)
        {
            string name = ReadToken(pattern, ref position, ",}").Trim();
            object value;
            args.TryGetValue(name, out value);
            if (pattern[position] == '}')
            {
                position++;
                return Convert.ToString(value, culture);
            }
            position++;
            string type = ReadToken(pattern, ref position, ",}").Trim();
            if (type == "number")
            {
                string style = string.Empty;
                if (pattern[position] == ',')
                {
                    position++;
                    style = ReadToken(pattern, ref position, "}").Trim();
                }
                position++;
                double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return style == "integer" ? Math.Round(number).ToString("#,##0", culture) : number.ToString("#,##0.###", culture);
            }
            if (type != "plural" && type != "select")
            {
                throw new FormatException("Unknown argument type '" + type + "' in the message pattern.");
            }
            position++;
            double offset = 0;
            double pluralValue = type == "plural" ? Convert.ToDouble(value, CultureInfo.InvariantCulture) : 0;
            string wanted = type == "plural" ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            string chosen = null;
            string other = null;
            while (true)
            {
                SkipSpaces(pattern, ref position);
                if (pattern[position] == '}')
                {
                    position++;
                    break;
                }
                string key = ReadToken(pattern, ref position, "{ ").Trim();
                if (key.StartsWith("offset:"))
                {
                    offset = double.Parse(key.Substring(7), CultureInfo.InvariantCulture);
                    continue;
                }
                SkipSpaces(pattern, ref position);
                position++;
                string text = FormatPart(pattern, ref position, args, culture, type == "plural" ? pluralValue - offset : outerNumber, true);
                if (key == "other")
                {
                    other = text;
                }
                if (chosen != null)
                {
                    continue;
                }
                if (type == "select")
                {
                    if (key == wanted) chosen = text;
                }
                else if (key.StartsWith("="))
                {
                    if (double.Parse(key.Substring(1), CultureInfo.InvariantCulture) == pluralValue) chosen = text;
                }
                else if (key != "other" && key == PluralCategory(pluralValue - offset, culture))
                {
                    chosen = text;
                }
            }
            return chosen ?? other ?? string.Empty;
        }

        private static string ReadToken(string pattern, ref int position, string stops)
        {
            int start = position;
            while (position < pattern.Length && stops.IndexOf(pattern[position]) < 0)
            {
                position++;
            }
            if (position >= pattern.Length)
            {
                throw new FormatException("Unclosed '{' in the message pattern.");
            }
            return pattern.Substring(start, position - start);
        }

        private static void SkipSpaces(string pattern, ref int position)
        {
            while (position < pattern.Length && char.IsWhiteSpace(pattern[position]))
            {
                position++;
            }
            if (position >= pattern.Length)
            {
                throw new FormatException("Unclosed '{' in the message pattern.");
            }
        }

        /// <summary>
        /// The CLDR plural category of n in the culture's language.
        /// </summary>
        private static string PluralCategory(double n, CultureInfo culture)
        {
            string language = culture.TwoLetterISOLanguageName;
            bool integer = n == Math.Floor(n);
            long i = (long)Math.Abs(Math.Floor(n));
            switch (language)
            {
                case "ja":
                case "zh":
                case "ko":
                case "vi":
                case "th":
                case "id":
                case "ms":
                    return "other";
                case "fr":
                case "pt":
                    return i <= 1 ? "one" : "other";
                case "ru":
                case "uk":
                case "be":
                    if (!integer) return "other";
                    if (i % 10 == 1 && i % 100 != 11) return "one";
                    if (i % 10 >= 2 && i % 10 <= 4 && (i % 100 < 12 || i % 100 > 14)) return "few";
                    return "many";
                case "pl":
                    if (!integer) return "other";
                    if (i == 1) return "one";
                    if (i % 10 >= 2 && i % 10 <= 4 && (i % 100 < 12 || i % 100 > 14)) return "few";
                    return "many";
                case "cs":
                case "sk":
                    if (!integer) return "many";
                    if (i == 1) return "one";
                    return i >= 2 && i <= 4 ? "few" : "other";
                default:
                    return integer && i == 1 ? "one" : "other";
            }
        }
    }
}
