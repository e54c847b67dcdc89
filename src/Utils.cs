/*
 * Static string helpers: a tokenizer that keeps quoted text together, small text formatters,
 * phone-number cleanup and display formatting, and fuzzy name matching. The helpers keep no state
 * and work only on their arguments. Two of them form chains. Sanitize_phone_number reduces
 * free-form input to digits with an optional leading '+', the shape whose prefixes
 * Format_phone_number reads. Get_matches ranks candidates by FindSimilarity, which rests on the
 * private edit-distance table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WinBot
{
    public static class Utils
    {
        /// <summary>
        /// Walks the string one character at a time with a small state machine: begin holds the
        /// open quote character, or "" outside quotes, and cur collects the token being built.
        /// Example with sep " ": say "hello world" now gives say, hello world and now.
        /// </summary>
        public static string[] Split(string arg, string sep = " ")
        {
            List<string> ret = new List<string>();
            string cur = "";
            string begin = "";
            for (int i = 0; i < arg.Length; i++)
            {
                string ch = arg[i].ToString();
                // The last character counts as followed by a separator, so a quote closing the
                // whole string still ends its token.
                bool isNextSep = (i == arg.Length - 1) || 
                    (arg[i + 1].ToString() == sep);

                if (begin == "\"")
                {
                    // A quote closes the token only when a separator or the end follows it;
                    // otherwise it is kept as a literal character. A pair of quotes with nothing
                    // between them yields an empty token.
                    if ((ch == "\"") && isNextSep)
                    {
                        ret.Add(cur);
                        cur = "";
                        begin = "";
                    }
                    else
                    {
                        cur += ch;
                    }
                }
                else if (begin == "'")
                {
                    if ((ch == "'") && isNextSep)
                    {
                        ret.Add(cur);
                        cur = "";
                        begin = "";
                    }
                    else
                    {
                        cur += ch;
                    }
                }
                else
                {
                    // A quote opens a quoted token only at the start of a token, so an apostrophe
                    // inside a word such as it's stays literal.
                    if (((ch == "\"") || (ch == "'")) && (cur.Length == 0))
                    {
                        begin = ch;
                        continue;
                    }
                    // Separators reached with an empty cur are dropped, so runs of separators
                    // never produce empty tokens. Each character is compared to sep whole, so only
                    // a one-character sep can split.
                    if ((ch == sep) && (cur.Length > 0))
                    {
                        ret.Add(cur);
                        cur = "";
                    }
                    else if (ch != sep)
                    {
                        cur += ch;
                    }
                }
            }
            // Flushes the final token, including an unterminated quoted one, which keeps its text
            // without the opening quote.
            if (cur.Length > 0)
            {
                ret.Add(cur);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Uppercases only the first character and leaves the rest as given; null or empty input
        /// returns an empty string.
        /// </summary>
        public static string Capitalize(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            char[] result = str.ToCharArray();
            result[0] = char.ToUpper(result[0]);
            return new string(result);
        }

        /// <summary>
        /// Reports whether Convert.ToInt32 accepts the value. "42" and "-7" pass, while "1.5" or a
        /// value beyond Int32 range fails. Null passes, because Convert.ToInt32(null) returns 0.
        /// </summary>
        public static bool IsDecimal(string value)
        {
            try
            {
                Convert.ToInt32(value);
            }
            catch
            {
                return false;
            }
            return true;
        }
        public static string Join_List(string[] list, string separate = ", ")
        {
            string ret = "";
            string sep = "";
            // An empty array returns "" at once.
            if (list.Length == 0)
            {
                return ret;
            }
            foreach (string str in list)
            {
                ret += sep + str;
                // sep is set only after the first element is appended, so no separator comes
                // before it. A null or empty separate falls back to ", ", so ["a","b"] with ""
                // gives "a, b".
                sep = string.IsNullOrEmpty(separate) ? ", " : separate;
            }
            return ret;
        }
        /// <summary>
        /// Builds a display form from a '+'-prefixed number. The second character, and for some
        /// values the next few, choose how many leading characters form the prefix and where dashes
        /// or parentheses go. The rest is passed through split. The input must hold at least as
        /// many characters as the chosen pattern reads, or Substring throws.
        /// </summary>
        public static string Format_phone_number(string phone)
        {
            // Puts a dash after the first three characters of a tail longer than four, so
            // "5551234" becomes "555-1234". Tails of four or fewer characters are returned
            // unchanged.
            Func<string, string> split = delegate(string tail)
            {
                if (tail.Length > 4)
                {
                    return tail.Substring(0, 3) + "-" + tail.Substring(3);
                }
                else
                {
                    return tail;
                }
            };
            string result = phone;
            string _phone = phone;
            // Input not starting with '+' is returned exactly as given.
            if (_phone[0] == '+')
            {
                if (_phone[1] == '1')
                {
                    // Example: "+12125551234" gives "+1", then "(212)", then split("5551234"),
                    // producing "+1(212)555-1234".
                    result = _phone.Substring(0, 2) + "(" + _phone.Substring(2, 3) + ")" 
                        + split(_phone.Substring(5));
                }
                else if (_phone[1] == '2')
                {
                    // A third character of 0, 7 or 8 takes a three-character prefix such as
                    // "+20-"; other values take four characters before the first dash.
                    if (("078").Contains(_phone[2]))
                    {
                        result = _phone.Substring(0, 3) + "-" + _phone.Substring(3, 3) 
                            + "-" + split(_phone.Substring(6));
                    }
                    else
                    {
                        result = _phone.Substring(0, 4) + "-" + _phone.Substring(4, 3) 
                            + "-" + split(_phone.Substring(7));
                    }
                }
                else if (_phone[1] == '3')
                {
                    // The specific prefixes are tested before the one-digit ones, so a longer
                    // match wins over the shorter, more general pattern below it.
                    if (_phone.Substring(2, 3) == "735")
                    {
                        result = _phone.Substring(0, 4) + "("
                            + _phone[4].ToString() + ")" + split(_phone.Substring(5));
                    }
                    else if ("7321 7377".Contains(_phone.Substring(2, 4)))
                    {
                        result = _phone.Substring(0, 5) + "("
                            + _phone.Substring(5, 2) + ")" + split(_phone.Substring(7));
                    }
                    else if (_phone.Substring(2, 2) == "80")
                    {
                        result = _phone.Substring(0, 3) + "("
                            + _phone.Substring(3, 3) + ")" + split(_phone.Substring(6));
                    }
                    else if (_phone.Substring(2).StartsWith("90549", StringComparison.Ordinal))
                    {
                        result = _phone.Substring(0, 3) + "("
                            + _phone.Substring(3, 4) + ")" + split(_phone.Substring(7));
                    }
                    else if (_phone.Substring(2).StartsWith("906698", StringComparison.Ordinal))
                    {
                        result = _phone.Substring(0, 3) + "("
                            + _phone.Substring(3, 2)
                            + "-" + _phone.Substring(5, 3) + ")"
                            + split(_phone.Substring(8));
                    }
                    else if (("578").Contains(_phone[2]))
                    {
                        result = _phone.Substring(0, 4) + "-"
                            + _phone.Substring(4, 3) + "-" 
                            + split(_phone.Substring(7));
                    }
                    else
                    {
                        result = _phone.Substring(0, 3) + "-"
                            + _phone.Substring(3, 3) + "-" 
                            + split(_phone.Substring(6));
                    }
                }
                else if (_phone[1] == '4') {
                    if (_phone[2] == '2')
                    {
                        result = _phone.Substring(0, 4) + "-"
                            + _phone.Substring(4, 3) + "-"
                            + split(_phone.Substring(7));
                    }
                    else if ("41481 41534 41624".Contains(_phone.Substring(2, 5)))
                    {
                        result = _phone.Substring(0, 3) + "(" 
                            + _phone.Substring(3, 4)
                            + ")" + split(_phone.Substring(7));
                    }
                    else
                    {
                        result = _phone.Substring(0, 3) + "-" 
                            + _phone.Substring(3, 3)
                            + "-" + split(_phone.Substring(6));
                    }
                }
                else if (_phone[1] == '5')
                {
                    if ("993 994 997 999".Contains(_phone.Substring(2, 3)))
                    {
                        result = _phone.Substring(0, 5) + "-" 
                            + _phone.Substring(5, 2)
                            + "-" + split(_phone.Substring(7));
                    }
                    else if (("09").Contains(_phone[2]))
                    {
                        result = _phone.Substring(0, 4) + "-"
                            + _phone.Substring(4, 3)
                            + "-" + split(_phone.Substring(7));
                    }
                    else
                    {
                        result = _phone.Substring(0, 3) + "-" 
                            + _phone.Substring(3, 3) + "-" + split(_phone.Substring(6));
                    }
                }
                else if (_phone[1] == '6')
                {
                    if (_phone.Substring(2, 4) == "1891")
                    {
                        result = _phone.Substring(0, 3) + "("
                            + _phone.Substring(3, 3) 
                            + ")" + split(_phone.Substring(6));
                    }
                    else if (("789").Contains(_phone[2]))
                    {
                        result = _phone.Substring(0, 4) + "-"
                            + _phone.Substring(4, 3) + "-" + split(_phone.Substring(7));
                    }
                    else
                    {
                        result = _phone.Substring(0, 3) + "-"
                            + _phone.Substring(3, 3) + "-" + split(_phone.Substring(6));
                    }
                }
                else if (_phone[1] == '7')
                {
                    result = _phone.Substring(0, 2) + "(" + _phone.Substring(2, 3)
                        + ")" + split(_phone.Substring(5));
                }
                else if (_phone[1] == '8')
                {
                    if ("816 817 818 819".Contains(_phone.Substring(2, 3)))
                    {
                        result = _phone.Substring(0, 5) + "-"
                            + _phone.Substring(5, 2) + "-" + split(_phone.Substring(7));
                    }
                    else if (_phone.Substring(2, 4) == "8216")
                    {
                        // This pattern has a single dash after a six-character prefix before the
                        // split tail.
                        result = _phone.Substring(0, 6) + "-" + split(_phone.Substring(6));
                    }
                    else if (("035789").Contains(_phone[2]))
                    {
                        result = _phone.Substring(0, 4) + "-"
                            + _phone.Substring(4, 3) + "-" + split(_phone.Substring(7));
                    }
                    else
                    {
                        result = _phone.Substring(0, 3) + "-"
                            + _phone.Substring(3, 3) 
                            + "-" + split(_phone.Substring(6));
                    }
                }
                else if (_phone[1] == '9')
                {
                    if (_phone.Substring(2, 4) == "0392")
                    {
                        result = _phone.Substring(0, 3) + "("
                            + _phone.Substring(3, 3)
                            + ")" + split(_phone.Substring(6));
                    }
                    else if (("679").Contains(_phone[2]))
                    {
                        result = _phone.Substring(0, 4) + "-"
                            + _phone.Substring(4, 3) 
                            + "-" + split(_phone.Substring(7));
                    }
                    else
                    {
                        result = _phone.Substring(0, 3) + "-"
                            + _phone.Substring(3, 3) + "-" 
                            + split(_phone.Substring(6));
                    }
                }
                else
                {
                    // A second character outside 1 to 9 uses the generic three-three-rest layout.
                    result = _phone.Substring(0, 3) + "-"
                        + _phone.Substring(3, 3) 
                        + "-" + split(_phone.Substring(6));
                }
            }
            return result;
        }
        /// <summary>
        /// Trims the input, keeps only ASCII digits and restores a leading '+' when the trimmed
        /// text began with one. Empty or whitespace-only input makes chars[0] throw.
        /// </summary>
        public static string Sanitize_phone_number(string phone)
        {
            string result = phone;
            char[] chars = phone.Trim().ToCharArray();
            string start = (chars[0] == '+') ? "+" : "";
            string nums = "";
            foreach (char ch in chars)
            {
                if ((ch >= '0') && (ch <= '9'))
                {
                    nums += ch.ToString();
                }
            }
            
            // A '+' counts only as the first character; one anywhere else is dropped with the
            // other non-digits.
            if (chars[0] != '+')
            {
                // Ten digits with a leading zero get "+38" in front, so "(050) 123-45-67" becomes
                // "+380501234567".
                if ((nums.Length == 10) && (nums[0] == '0'))
                {
                    result = "+38" + nums;
                }
                else if (nums.Length > 10)
                {
                    // More than ten digits without '+' are taken as already holding their prefix,
                    // so only a '+' is added. Shorter numbers stay bare digits.
                    result = "+" + nums;
                }
                else
                {
                    result = nums;
                }
            }
            else
            {
                result = start + nums;
            }
            return result;
        }
        /// <summary>
        /// Returns up to n candidates whose similarity to word is at least cutoff, best first.
        /// Invalid n or cutoff throws before any scoring.
        /// </summary>
        public static string[] Get_matches(string word
            , string[] possibilities, int n = 3, double cutoff = 0.6)
        {
            if (n <= 0)
                throw new ArgumentException("n must be > 0");

            if (cutoff < 0.0 || cutoff > 1.0)
                throw new ArgumentException("cutoff must be in [0.0, 1.0]");

            // Keyed by candidate, so a candidate listed twice that clears the cutoff makes Add
            // throw.
            Dictionary<string, double> scores = new Dictionary<string, double>();
            List<string> result = new List<string>();
            foreach (var x in possibilities)
            {
                // Every entry is scored, so the result holds the n best across the whole list.
                double score = FindSimilarity(word, x);
                if (score >= cutoff)
                {
                    scores.Add(x, score);
                }
            }
            // Repeated max extraction sorts by descending score and stops after n; the strict "<"
            // keeps the earlier-enumerated entry when scores tie.
            while (scores.Count > 0 && result.Count < n)
            {
                // Starts below every possible score, since FindSimilarity never returns less than
                // 0, so each pass picks some entry.
                double maximum = -1.0;
                string item = "";
                foreach (var pair in scores)
                {
                    if (maximum < pair.Value)
                    {
                        maximum = pair.Value;
                        item = pair.Key;
                    }
                }
                result.Add(item);
                scores.Remove(item);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Levenshtein distance by dynamic programming. T[i][j] holds the fewest insertions,
        /// deletions or substitutions that turn the first i characters of X into the first j of Y.
        /// </summary>
        private static int GetEditDistance(string X, string Y)
        {
            int m = X.Length;
            int n = Y.Length;

            int[][] T = new int[m + 1][];
            for (int i = 0; i < m + 1; i++)
            {
                T[i] = new int[n + 1];
            }
            // Turning a prefix into an empty string takes one deletion per character, and building
            // from empty takes one insertion each.
            for (int i = 1; i <= m; i++)
                T[i][0] = i;

            for (int j = 1; j <= n; j++)
                T[0][j] = j;

            int cost;
            for (int i = 1; i <= m; i++)
            {
                for (int j = 1; j <= n; j++)
                {
                    cost = X[i - 1] == Y[j - 1] ? 0 : 1;
                    // Takes the cheapest of a deletion, an insertion, or a match or substitution.
                    // For "kitten" and "sitting" this reaches 3.
                    T[i][j] = Math.Min(Math.Min(T[i - 1][j] + 1, T[i][j - 1] + 1),
                        T[i - 1][j - 1] + cost);
                }
            }

            return T[m][n];
        }
        /// <summary>
        /// Scores two strings from 0 to 1 as the share of the longer length left after the edit
        /// distance is subtracted. Null arguments throw ArgumentException.
        /// </summary>
        public static double FindSimilarity(string x, string y)
        {
            if (x == null || y == null)
            {
                throw new ArgumentException("Strings must not be null");
            }

            double maxLength = Math.Max(x.Length, y.Length);
            if (maxLength > 0)
            {
                // Example: "kitten" and "sitting" give (7 - 3) / 7, about 0.571, just under
                // Get_matches' default cutoff of 0.6.
                return (maxLength - GetEditDistance(x, y)) / maxLength;
            }
            // Both strings empty: the strings are identical, and returning early avoids dividing
            // by zero.
            return 1.0;
        }
    }
}
