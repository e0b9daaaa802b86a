// Small stand-in for the ArabicSupport plug-in's ArabicFixer, written for this project.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    /// <summary>
    /// Only the letters listed in Forms are shaped, so Persian letters such as peh, tcheh or gaf
    /// pass through this stub unshaped, while the ArabicSupport plug-in has contextual forms for
    /// them.
    /// </summary>
    public class ArabicFixer
    {
        // letter, isolated, final, initial, medial (0 = form does not exist)
        static readonly int[,] Forms =
        {
            { 0x0621, 0xFE80, 0, 0, 0 },                // hamza (joins neither side)
            { 0x0622, 0xFE81, 0xFE82, 0, 0 },           // alef madda
            { 0x0623, 0xFE83, 0xFE84, 0, 0 },           // alef hamza above
            { 0x0624, 0xFE85, 0xFE86, 0, 0 },           // waw hamza
            { 0x0625, 0xFE87, 0xFE88, 0, 0 },           // alef hamza below
            { 0x0626, 0xFE89, 0xFE8A, 0xFE8B, 0xFE8C }, // yeh hamza
            { 0x0627, 0xFE8D, 0xFE8E, 0, 0 },           // alef
            { 0x0628, 0xFE8F, 0xFE90, 0xFE91, 0xFE92 }, // beh
            { 0x0629, 0xFE93, 0xFE94, 0, 0 },           // teh marbuta
            { 0x062A, 0xFE95, 0xFE96, 0xFE97, 0xFE98 }, // teh
            { 0x062B, 0xFE99, 0xFE9A, 0xFE9B, 0xFE9C }, // theh
            { 0x062C, 0xFE9D, 0xFE9E, 0xFE9F, 0xFEA0 }, // jeem
            { 0x062D, 0xFEA1, 0xFEA2, 0xFEA3, 0xFEA4 }, // hah
            { 0x062E, 0xFEA5, 0xFEA6, 0xFEA7, 0xFEA8 }, // khah
            { 0x062F, 0xFEA9, 0xFEAA, 0, 0 },           // dal
            { 0x0630, 0xFEAB, 0xFEAC, 0, 0 },           // thal
            { 0x0631, 0xFEAD, 0xFEAE, 0, 0 },           // reh
            { 0x0632, 0xFEAF, 0xFEB0, 0, 0 },           // zain
            { 0x0633, 0xFEB1, 0xFEB2, 0xFEB3, 0xFEB4 }, // seen
            { 0x0634, 0xFEB5, 0xFEB6, 0xFEB7, 0xFEB8 }, // sheen
            { 0x0635, 0xFEB9, 0xFEBA, 0xFEBB, 0xFEBC }, // sad
            { 0x0636, 0xFEBD, 0xFEBE, 0xFEBF, 0xFEC0 }, // dad
            { 0x0637, 0xFEC1, 0xFEC2, 0xFEC3, 0xFEC4 }, // tah
            { 0x0638, 0xFEC5, 0xFEC6, 0xFEC7, 0xFEC8 }, // zah
            { 0x0639, 0xFEC9, 0xFECA, 0xFECB, 0xFECC }, // ain
            { 0x063A, 0xFECD, 0xFECE, 0xFECF, 0xFED0 }, // ghain
            { 0x0640, 0x0640, 0x0640, 0x0640, 0x0640 }, // tatweel (joins both sides, no own forms)
            { 0x0641, 0xFED1, 0xFED2, 0xFED3, 0xFED4 }, // feh
            { 0x0642, 0xFED5, 0xFED6, 0xFED7, 0xFED8 }, // qaf
            { 0x0643, 0xFED9, 0xFEDA, 0xFEDB, 0xFEDC }, // kaf
            { 0x0644, 0xFEDD, 0xFEDE, 0xFEDF, 0xFEE0 }, // lam
            { 0x0645, 0xFEE1, 0xFEE2, 0xFEE3, 0xFEE4 }, // meem
            { 0x0646, 0xFEE5, 0xFEE6, 0xFEE7, 0xFEE8 }, // noon
            { 0x0647, 0xFEE9, 0xFEEA, 0xFEEB, 0xFEEC }, // heh
            { 0x0648, 0xFEED, 0xFEEE, 0, 0 },           // waw
            { 0x0649, 0xFEEF, 0xFEF0, 0, 0 },           // alef maksura
            { 0x064A, 0xFEF1, 0xFEF2, 0xFEF3, 0xFEF4 }, // yeh
        };

        static readonly Dictionary<char, int> Rows = BuildRows();

        static Dictionary<char, int> BuildRows()
        {
            var rows = new Dictionary<char, int>();
            for (int r = 0; r < Forms.GetLength(0); r++) rows[(char)Forms[r, 0]] = r;
            return rows;
        }

        public static string Fix(string str)
        {
            if (string.IsNullOrEmpty(str) || !HasArabic(str)) return str;
            string[] lines = Shape(str).Split('\n');
            for (int i = 0; i < lines.Length; i++) lines[i] = Reverse(lines[i]);
            return string.Join("\n", lines);
        }

        static int Row(char c) { int r; return Rows.TryGetValue(c, out r) ? r : -1; }
        static bool JoinsPrev(int row) { return row >= 0 && Forms[row, 2] != 0; }
        static bool JoinsNext(int row) { return row >= 0 && Forms[row, 3] != 0; }
        static bool IsMark(char c) { return c >= '\u064B' && c <= '\u0652'; }

        static bool HasArabic(string s)
        {
            foreach (char c in s) if (Row(c) >= 0) return true;
            return false;
        }

        // isolated lam-alef ligature for lam + this alef (final form is +1), or 0
        static int LamAlef(char c)
        {
            switch (c)
            {
                case '\u0622': return 0xFEF5;
                case '\u0623': return 0xFEF7;
                case '\u0625': return 0xFEF9;
                case '\u0627': return 0xFEFB;
                default: return 0;
            }
        }

        static string Shape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                int row = Row(s[i]);
                if (row < 0) { sb.Append(s[i]); continue; }
                int p = i - 1, n = i + 1; // neighbours, skipping diacritics
                while (p >= 0 && IsMark(s[p])) p--;
                while (n < s.Length && IsMark(s[n])) n++;
                bool prev = JoinsPrev(row) && p >= 0 && JoinsNext(Row(s[p]));
                if (s[i] == '\u0644' && n < s.Length && LamAlef(s[n]) != 0)
                {
                    sb.Append((char)(LamAlef(s[n]) + (prev ? 1 : 0)));
                    sb.Append(s, i + 1, n - i - 1); // diacritics of the lam
                    i = n;
                    continue;
                }
                bool next = JoinsNext(row) && n < s.Length && JoinsPrev(Row(s[n]));
                sb.Append((char)Forms[row, prev ? (next ? 4 : 2) : (next ? 3 : 1)]);
            }
            return sb.ToString();
        }

        static bool IsStrongLtr(char c)
        {
            return (c >= '0' && c <= '9') || (c >= '\u0660' && c <= '\u0669') || (c >= '\u06F0' && c <= '\u06F9')
                || (char.IsLetter(c) && c <= '\u024F');
        }

        // digits and Latin letters, plus one separator between two of them (3.5, 12:30, Hello World)
        static bool IsLtr(string s, int i)
        {
            if (IsStrongLtr(s[i])) return true;
            return " .,:/-".IndexOf(s[i]) >= 0 && i > 0 && i < s.Length - 1
                && IsStrongLtr(s[i - 1]) && IsStrongLtr(s[i + 1]);
        }

        // reverses a line for a left-to-right renderer, keeping left-to-right runs in order
        static string Reverse(string line)
        {
            int end = line.Length;
            bool cr = end > 0 && line[end - 1] == '\r';
            if (cr) end--;
            var sb = new StringBuilder(line.Length);
            int i = end - 1;
            while (i >= 0)
            {
                if (!IsLtr(line, i)) { sb.Append(line[i]); i--; continue; }
                int start = i;
                while (start > 0 && IsLtr(line, start - 1)) start--;
                sb.Append(line, start, i - start + 1);
                i = start - 1;
            }
            if (cr) sb.Append('\r');
            return sb.ToString();
        }
    }
}
