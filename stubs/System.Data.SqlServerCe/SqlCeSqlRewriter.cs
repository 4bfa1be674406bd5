// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe), storing the data in SQLite.
// Rewrites the T-SQL forms that LINQ to SQL's SQL CE mode emits and SQLite lacks.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeSqlRewriter
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        private static readonly Regex[] Simple =
        {
            new Regex(@"\[dbo\]\.", Options), new Regex(@"@@IDENTITY\b", Options), new Regex(@"\bGETDATE\s*\(\s*\)", Options)
        };
        private static readonly string[] SimpleReplacements = { "", "last_insert_rowid()", "datetime('now','localtime')" };
        private static readonly Regex Function = new Regex(@"\bCONVERT\s*\(", Options);
        private static readonly Regex Top = new Regex(@"\bSELECT\s+(DISTINCT\s+)?TOP\s*(\((?<n>[^()]*)\)|(?<n>\d+))", Options);

        public static string Rewrite(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            for (int i = 0; i < Simple.Length; i++) sql = Simple[i].Replace(sql, SimpleReplacements[i]);
            return RewritePluses(RewriteTops(RewriteFunctions(sql)));
        }

        // The last call first, so the arguments of each call are already rewritten; text before a match does not move.
        private static string RewriteFunctions(string sql)
        {
            MatchCollection matches = Function.Matches(sql);
            for (int m = matches.Count - 1; m >= 0; m--)
            {
                int open = matches[m].Index + matches[m].Length - 1;
                int close = FindClose(sql, open);
                string call = close < 0 ? null : FunctionFor(SplitArguments(sql.Substring(open + 1, close - open - 1)));
                if (call != null) sql = sql.Substring(0, matches[m].Index) + call + sql.Substring(close + 1);
            }
            return sql;
        }

        // CONVERT(Type, x[, style]) becomes CAST(x AS <SQLite type>).
        private static string FunctionFor(List<string> args)
        {
            // The style argument is dropped, so date styles that SQL Server Compact applies in
            // CONVERT have no effect here; a CONVERT with only one argument is left as it is.
            return args.Count >= 2 ? "CAST(" + args[1] + " AS " + SqliteType(args[0].ToLowerInvariant()) + ")" : null;
        }

        private static string SqliteType(string sqlType)
        {
            if (sqlType.Contains("char") || sqlType.Contains("text") || sqlType.Contains("date") || sqlType.Contains("time") || sqlType == "uniqueidentifier")
                return "TEXT";
            if (sqlType.Contains("int") || sqlType == "bit") return "INTEGER";
            return sqlType.Contains("binary") || sqlType == "image" ? "BLOB" : "REAL";
        }

        // SELECT TOP (n) ... becomes SELECT ... LIMIT n, at the end of the statement or of the enclosing brackets.
        private static string RewriteTops(string sql)
        {
            MatchCollection matches = Top.Matches(sql);
            for (int m = matches.Count - 1; m >= 0; m--)
            {
                Match match = matches[m];
                int start = match.Index + match.Length;
                int before = SkipSpace(sql, match.Index - 1, -1);
                int end = before >= 0 && sql[before] == '(' ? FindClose(sql, before) : -1;
                end = end < 0 ? sql.TrimEnd().TrimEnd(';').Length : end;
                sql = sql.Substring(0, match.Index) + "SELECT " + match.Groups[1].Value + sql.Substring(start, end - start).TrimStart()
                    + " LIMIT " + match.Groups["n"].Value.Trim() + sql.Substring(end);
            }
            return sql;
        }

        // "a + b" becomes ce_add(a, b): SQL Server's + also joins strings, SQLite's only adds numbers.
        // Only a " + " with spaces both sides and no stronger operator beside its operands is changed.
        private static string RewritePluses(string sql)
        {
            int from = 0;
            while (true)
            {
                int plus = -1;
                for (int i = from; i < sql.Length - 1 && plus < 0; i++)
                {
                    i = SkipQuoted(sql, i);
                    plus = i > 0 && sql[i] == '+' && char.IsWhiteSpace(sql[i - 1]) && char.IsWhiteSpace(sql[i + 1]) ? i : -1;
                }
                if (plus < 0) return sql;
                int left = OperandStart(sql, SkipSpace(sql, plus - 1, -1));
                int right = OperandEnd(sql, SkipSpace(sql, plus + 1, 1));
                int before = left < 0 ? -1 : SkipSpace(sql, left - 1, -1);
                int after = right < 0 ? -1 : SkipSpace(sql, right, 1);
                if (left < 0 || right < 0 || (before >= 0 && "*/%-+|&'".IndexOf(sql[before]) >= 0) || (after < sql.Length && "*/%|&".IndexOf(sql[after]) >= 0))
                {
                    from = plus + 1;
                    continue;
                }
                sql = sql.Substring(0, left) + "ce_add(" + sql.Substring(left, plus - left).Trim() + ", " + sql.Substring(plus + 1, right - plus - 1).Trim() + ")" + sql.Substring(right);
                from = left;
            }
        }

        // Start of the operand ending at index end: [t0].[name], @parameter, number, 'literal' or a (bracketed) call.
        private static int OperandStart(string sql, int end)
        {
            int i = end;
            while (i >= 0)
            {
                if (sql[i] == ')' || sql[i] == ']' || sql[i] == '\'')
                    i = (sql[i] == ')' ? FindOpen(sql, i) : sql.LastIndexOf(sql[i] == ']' ? '[' : '\'', Math.Max(i - 1, 0))) - 1;
                int wordEnd = i;
                while (i >= 0 && IsWordChar(sql[i])) i--;
                if (i < -1 || (wordEnd - i == 3 && string.Compare(sql, i + 1, "END", 0, 3, StringComparison.OrdinalIgnoreCase) == 0)) return -1;
                if (i < 0 || sql[i] != '.') return i == end ? -1 : i + 1;
                i--;
            }
            return -1;
        }

        // Index just past the operand starting at index start.
        private static int OperandEnd(string sql, int start)
        {
            for (int i = start; i >= 0 && i < sql.Length; i++)
            {
                if (sql[i] == '(') i = FindClose(sql, i);
                else if (sql[i] == '[' || sql[i] == '\'') i = SkipQuoted(sql, i);
                else if (!IsWordChar(sql[i])) return -1;
                else
                {
                    while (i + 1 < sql.Length && IsWordChar(sql[i + 1])) i++;
                    if (i + 1 < sql.Length && sql[i + 1] == '(') continue;
                }
                if (i < 0 || i + 1 >= sql.Length || sql[i + 1] != '.') return i < 0 ? -1 : i + 1;
                i++;
            }
            return -1;
        }

        private static List<string> SplitArguments(string text)
        {
            var args = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                i = SkipQuoted(text, i);
                depth += text[i] == '(' ? 1 : text[i] == ')' ? -1 : 0;
                if (text[i] == ',' && depth == 0)
                {
                    args.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            args.Add(text.Substring(start).Trim());
            return args;
        }

        private static int FindClose(string sql, int open)
        {
            int depth = 0;
            for (int i = open; i < sql.Length; i++)
            {
                i = SkipQuoted(sql, i);
                depth += sql[i] == '(' ? 1 : sql[i] == ')' ? -1 : 0;
                if (sql[i] == ')' && depth == 0) return i;
            }
            return -1;
        }

        private static int FindOpen(string sql, int close)
        {
            int depth = 0;
            for (int i = close; i >= 0; i--)
            {
                if (sql[i] == ']' || sql[i] == '\'')
                {
                    i = i == 0 ? -1 : sql.LastIndexOf(sql[i] == ']' ? '[' : '\'', i - 1);
                    continue;
                }
                depth += sql[i] == ')' ? 1 : sql[i] == '(' ? -1 : 0;
                if (sql[i] == '(' && depth == 0) return i;
            }
            return -1;
        }

        // Index of the closing quote or bracket when text[i] opens a literal or a quoted name, else i.
        private static int SkipQuoted(string text, int i)
        {
            char open = text[i];
            if (open != '\'' && open != '"' && open != '[') return i;
            int close = text.IndexOf(open == '[' ? ']' : open, i + 1);
            while (open != '[' && close > 0 && close + 1 < text.Length && text[close + 1] == open) close = text.IndexOf(open, close + 2);
            return close < 0 ? text.Length - 1 : close;
        }

        private static int SkipSpace(string sql, int i, int step)
        {
            while (i >= 0 && i < sql.Length && char.IsWhiteSpace(sql[i])) i += step;
            return i;
        }

        private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@';
    }

    // ce_add(a, b): joins the two values when either is text, else adds them; NULL when either is NULL.
    [SqliteFunction(Name = "ce_add", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal sealed class SqlCeAddFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            object a = args[0];
            object b = args[1];
            if (a == null || b == null || a is DBNull || b is DBNull) return DBNull.Value;
            // Any text operand makes a join here, so 1 + '2' gives '12', while SQL Server converts
            // the text to a number and gives 3.
            if (a is string || b is string)
                return Convert.ToString(a, CultureInfo.InvariantCulture) + Convert.ToString(b, CultureInfo.InvariantCulture);
            if (a is long && b is long) return (long)a + (long)b;
            return Convert.ToDouble(a, CultureInfo.InvariantCulture) + Convert.ToDouble(b, CultureInfo.InvariantCulture);
        }
    }
}
