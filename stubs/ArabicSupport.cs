// Replacement for the Arabic text fixer library that the Arabic text components call:
// shapes Arabic into presentation forms and visual order for a renderer without Arabic support.
// Written from scratch for this project, following the Unicode standard.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public class ArabicFixer
    {
        // Triples: letter, isolated form, form count (1 non-joining, 2 right-joining, 4 dual-joining).
        // Presentation forms are consecutive: isolated, final, initial, medial.
        static readonly int[] Table =
        {
            0x0621, 0xFE80, 1, 0x0622, 0xFE81, 2, 0x0623, 0xFE83, 2, 0x0624, 0xFE85, 2,
            0x0625, 0xFE87, 2, 0x0626, 0xFE89, 4, 0x0627, 0xFE8D, 2, 0x0628, 0xFE8F, 4,
            0x0629, 0xFE93, 2, 0x062A, 0xFE95, 4, 0x062B, 0xFE99, 4, 0x062C, 0xFE9D, 4,
            0x062D, 0xFEA1, 4, 0x062E, 0xFEA5, 4, 0x062F, 0xFEA9, 2, 0x0630, 0xFEAB, 2,
            0x0631, 0xFEAD, 2, 0x0632, 0xFEAF, 2, 0x0633, 0xFEB1, 4, 0x0634, 0xFEB5, 4,
            0x0635, 0xFEB9, 4, 0x0636, 0xFEBD, 4, 0x0637, 0xFEC1, 4, 0x0638, 0xFEC5, 4,
            0x0639, 0xFEC9, 4, 0x063A, 0xFECD, 4, 0x0641, 0xFED1, 4, 0x0642, 0xFED5, 4,
            0x0643, 0xFED9, 4, 0x0644, 0xFEDD, 4, 0x0645, 0xFEE1, 4, 0x0646, 0xFEE5, 4,
            0x0647, 0xFEE9, 4, 0x0648, 0xFEED, 2, 0x0649, 0xFEEF, 2, 0x064A, 0xFEF1, 4,
            // Persian letters (Forms-A)
            0x067E, 0xFB56, 4, 0x0686, 0xFB7A, 4, 0x0698, 0xFB8A, 2, 0x06A9, 0xFB8E, 4,
            0x06AF, 0xFB92, 4, 0x06CC, 0xFBFC, 4,
        };

        static readonly Dictionary<char, int> Map = Build();

        static Dictionary<char, int> Build()
        {
            var m = new Dictionary<char, int>();
            for (int i = 0; i < Table.Length; i += 3)
            {
                m[(char)Table[i]] = i;
            }
            return m;
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str) || !HasArabic(str))
            {
                return str;
            }
            string[] lines = str.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = FixLine(lines[i], showTashkeel, useHinduNumbers);
            }
            return string.Join("\n", lines);
        }

        static bool HasArabic(string s)
        {
            foreach (char c in s)
            {
                if ((c >= 0x0621 && c <= 0x064A) || Map.ContainsKey(c))
                {
                    return true;
                }
            }
            return false;
        }

        // Harakat and other combining Arabic marks: transparent for joining.
        static bool IsMark(char c) => (c >= 0x064B && c <= 0x065F) || c == 0x0670;

        // 0/1 non-joining, 2 right-joining, 4 dual-joining (tatweel joins both ways).
        static int Join(char c) => c == 0x0640 ? 4 : Map.TryGetValue(c, out int i) ? Table[i + 2] : 0;

        static int Step(string s, int i, int d)
        {
            i += d;
            while (i >= 0 && i < s.Length && IsMark(s[i]))
            {
                i += d;
            }
            return i >= 0 && i < s.Length ? i : -1;
        }

        // Isolated lam-alef ligature for the given alef, 0 if not an alef.
        static int LamAlef(char a) => a switch
        {
            '\u0622' => 0xFEF5, '\u0623' => 0xFEF7, '\u0625' => 0xFEF9, '\u0627' => 0xFEFB, _ => 0
        };

        static string FixLine(string line, bool tashkeel, bool hindu)
        {
            string cr = line.EndsWith('\r') ? "\r" : "";
            line = line.Substring(0, line.Length - cr.Length);
            if (!HasArabic(line))
            {
                return line + cr;
            }

            // Drop hidden harakat, convert digits.
            var src = new StringBuilder(line.Length);
            foreach (char c in line)
            {
                if (IsMark(c) && !tashkeel)
                {
                    continue;
                }
                src.Append(hindu && c >= '0' && c <= '9' ? (char)(c - '0' + 0x0660) : c);
            }
            string s = src.ToString();

            // Shape in logical order.
            var t = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                int kind = Join(c);
                if (kind < 2 || c == 0x0640)
                {
                    t.Append(c);
                    continue;
                }
                int p = Step(s, i, -1), n = Step(s, i, 1);
                bool before = p >= 0 && Join(s[p]) == 4;
                int lig = c == 0x0644 && n >= 0 ? LamAlef(s[n]) : 0;
                if (lig != 0)
                {
                    // Ligature replaces lam + alef; marks on either stay after it.
                    t.Append((char)(lig + (before ? 1 : 0))).Append(s, i + 1, n - i - 1);
                    i = n;
                    continue;
                }
                bool after = kind == 4 && n >= 0 && Join(s[n]) >= 2;
                int iso = Table[Map[c] + 1];
                t.Append((char)(iso + (before && after ? 3 : after ? 2 : before ? 1 : 0)));
            }
            string u = t.ToString();

            // Clusters (base + trailing marks/low surrogate), typed 1 LTR, 2 RTL, 0 neutral.
            var parts = new List<string>();
            var type = new List<int>();
            for (int i = 0; i < u.Length;)
            {
                int j = i + 1;
                while (j < u.Length && (IsMark(u[j]) || char.IsLowSurrogate(u[j])))
                {
                    j++;
                }
                char c = u[i];
                bool rtlRange = (c >= 0x0590 && c <= 0x08FF) || (c >= 0xFB1D && c <= 0xFEFF);
                type.Add(char.IsDigit(c) ? 1 : char.IsLetter(u, i) ? (rtlRange ? 2 : 1) : 0);
                parts.Add(u.Substring(i, j - i));
                i = j;
            }

            // Neutrals between two LTR clusters belong to the LTR run.
            for (int i = 0; i < type.Count; i++)
            {
                if (type[i] != 0)
                {
                    continue;
                }
                int j = i;
                while (j < type.Count && type[j] == 0)
                {
                    j++;
                }
                if (i > 0 && j < type.Count && type[i - 1] == 1 && type[j] == 1)
                {
                    for (int k = i; k < j; k++)
                    {
                        type[k] = 1;
                    }
                }
                i = j;
            }

            // Reverse, keeping LTR runs in reading order and mirroring brackets.
            const string pairs = "()[]{}<>«»";
            var o = new StringBuilder(u.Length + 1);
            for (int i = parts.Count - 1; i >= 0;)
            {
                if (type[i] != 1)
                {
                    int m = parts[i].Length == 1 ? pairs.IndexOf(parts[i][0]) : -1;
                    o.Append(m >= 0 ? pairs[m ^ 1].ToString() : parts[i]);
                    i--;
                    continue;
                }
                int j = i;
                while (j > 0 && type[j - 1] == 1)
                {
                    j--;
                }
                for (int k = j; k <= i; k++)
                {
                    o.Append(parts[k]);
                }
                i = j - 1;
            }
            return o.Append(cr).ToString();
        }
    }
}
