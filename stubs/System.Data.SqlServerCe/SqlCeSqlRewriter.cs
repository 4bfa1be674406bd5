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
        private static readonly Regex Function = new Regex(@"\b(CONVERT|LEN|DATALENGTH|CHARINDEX|DATEPART|DATEADD)\s*\(", Options);
        private static readonly Regex Apply = new Regex(@"\bOUTER\s+APPLY\s*\(", Options);
        private static readonly Regex ApplyAlias = new Regex(@"\G\s*AS\s+(\[\w+\])", Options);
        private static readonly Regex SelectItem = new Regex(@"^(?<expr>.*?)\s+AS\s+(?<name>\[[^\]]+\])$|^(?<expr>.*?(?<name>\[[^\]]+\]))$", Options | RegexOptions.Singleline);
        private static readonly Regex Top = new Regex(@"\bSELECT\s+(DISTINCT\s+)?TOP\s*(\((?<n>[^()]*)\)|(?<n>\d+))", Options);
        // Pairs of a DATEPART/DATEADD part name and its strftime format or datetime() modifier unit.
        private static readonly string[] DateFormats = { "year", "%Y", "yy", "%Y", "month", "%m", "mm", "%m", "day", "%d", "dd", "%d", "dayofyear", "%j", "hour", "%H", "minute", "%M", "mi", "%M", "second", "%S", "ss", "%S" };
        private static readonly string[] DateUnits = { "year", "years", "yy", "years", "month", "months", "mm", "months", "day", "days", "dd", "days", "hour", "hours", "minute", "minutes", "mi", "minutes", "second", "seconds", "ss", "seconds" };

        public static string Rewrite(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            for (int i = 0; i < Simple.Length; i++) sql = Simple[i].Replace(sql, SimpleReplacements[i]);
            return RewritePluses(RewriteTops(RewriteApplies(RewriteFunctions(sql))));
        }

        // The last call first, so the arguments of each call are already rewritten; text before a match does not move.
        private static string RewriteFunctions(string sql)
        {
            MatchCollection matches = Function.Matches(sql);
            for (int m = matches.Count - 1; m >= 0; m--)
            {
                int open = matches[m].Index + matches[m].Length - 1;
                int close = FindClose(sql, open);
                string call = close < 0 ? null : FunctionFor(matches[m].Groups[1].Value.ToUpperInvariant(), SplitArguments(sql.Substring(open + 1, close - open - 1)));
                if (call != null) sql = sql.Substring(0, matches[m].Index) + call + sql.Substring(close + 1);
            }
            return sql;
        }

        private static string FunctionFor(string name, List<string> args)
        {
            string first = args[0];
            string part = first.ToLowerInvariant();
            bool milliseconds = part == "millisecond" || part == "ms";
            if (name == "CONVERT" && args.Count >= 2) return "CAST(" + args[1] + " AS " + SqliteType(part) + ")";
            if (name == "LEN" && args.Count == 1) return "length(rtrim(" + first + "))";
            if (name == "DATALENGTH" && args.Count == 1)
            {
                // SQL Server counts two bytes for each NVarChar character.
                return "(CASE WHEN typeof(" + first + ") = 'text' THEN 2 * length(" + first + ") ELSE length(" + first + ") END)";
            }
            if (name == "CHARINDEX" && args.Count == 2) return "instr(" + args[1] + ", " + first + ")";
            if (name == "DATEPART" && args.Count == 2)
            {
                int index = Array.IndexOf(DateFormats, part);
                if (milliseconds) return "(CAST(strftime('%f', " + args[1] + ") * 1000 AS INTEGER) % 1000)";
                return index < 0 || index % 2 == 1 ? null : "CAST(strftime('" + DateFormats[index + 1] + "', " + args[1] + ") AS INTEGER)";
            }
            if (name == "DATEADD" && args.Count == 3)
            {
                int index = Array.IndexOf(DateUnits, part);
                if (milliseconds) return "datetime(" + args[2] + ", ((" + args[1] + ") / 1000.0) || ' seconds')";
                return index < 0 || index % 2 == 1 ? null : "datetime(" + args[2] + ", (" + args[1] + ") || ' " + DateUnits[index + 1] + "')";
            }
            return null;
        }

        private static string SqliteType(string sqlType)
        {
            if (sqlType.Contains("char") || sqlType.Contains("text") || sqlType.Contains("date") || sqlType.Contains("time") || sqlType == "uniqueidentifier")
                return "TEXT";
            if (sqlType.Contains("int") || sqlType == "bit") return "INTEGER";
            return sqlType.Contains("binary") || sqlType == "image" ? "BLOB" : "REAL";
        }

        // "OUTER APPLY (SELECT a AS [x] FROM ...) AS [t2]" is dropped and each [t2].[x] becomes "(SELECT a FROM ...)".
        // SQLite has no APPLY; LINQ to SQL uses it for single-row subqueries (First, Sum, Count) inside queries.
        private static string RewriteApplies(string sql)
        {
            int limit = sql.Length;
            while (true)
            {
                // The last APPLY first; replacing its columns moves the text before it, so search again after each.
                MatchCollection matches = Apply.Matches(sql.Substring(0, limit));
                if (matches.Count == 0) return sql;
                Match apply = matches[matches.Count - 1];
                limit = apply.Index;
                int open = apply.Index + apply.Length - 1;
                int close = FindClose(sql, open);
                Match alias = close < 0 ? Match.Empty : ApplyAlias.Match(sql, close + 1);
                string query = close < 0 ? "" : sql.Substring(open + 1, close - open - 1).Trim();
                int from = TopLevelFrom(query);
                if (!alias.Success || from < 0 || !query.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase)) continue;
                Match top = Top.Match(query);
                int listStart = top.Success && top.Index == 0 ? top.Length : 6;
                sql = sql.Substring(0, apply.Index) + sql.Substring(alias.Index + alias.Length);
                foreach (string item in SplitArguments(query.Substring(listStart, from - listStart)))
                {
                    Match parts = SelectItem.Match(item);
                    string subquery = "(" + query.Substring(0, listStart) + " " + parts.Groups["expr"].Value + " " + query.Substring(from) + ")";
                    sql = parts.Success ? sql.Replace(alias.Groups[1].Value + "." + parts.Groups["name"].Value, subquery) : sql;
                }
                limit = sql.Length;
            }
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

        private static int TopLevelFrom(string query)
        {
            int depth = 0;
            for (int i = 1; i < query.Length - 4; i++)
            {
                i = SkipQuoted(query, i);
                depth += query[i] == '(' ? 1 : query[i] == ')' ? -1 : 0;
                if (depth == 0 && string.Compare(query, i, "FROM", 0, 4, StringComparison.OrdinalIgnoreCase) == 0 && !IsWordChar(query[i - 1]) && !IsWordChar(query[i + 4]))
                    return i;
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
            if (a is string || b is string)
                return Convert.ToString(a, CultureInfo.InvariantCulture) + Convert.ToString(b, CultureInfo.InvariantCulture);
            if (a is long && b is long) return (long)a + (long)b;
            return Convert.ToDouble(a, CultureInfo.InvariantCulture) + Convert.ToDouble(b, CultureInfo.InvariantCulture);
        }
    }
}
