// Stands in for SQL Server's client (System.Data.SqlClient): the T-SQL the code writes inline
// stays as written; at execution this rewrites, for MariaDB, only the forms the code uses:
//   SELECT TOP n / TOP(n) ...            -> SELECT ... LIMIT n
//   WITH (NOLOCK)                        -> removed
//   dbo. / [dbo].  prefix                -> removed
//   [name]                               -> `name`
//   ROW_NUMBER() OVER (...) AS Row, * FROM T -> ..., T.* FROM T  (MariaDB wants * qualified there)
//   CONVERT(varchar(n), x, 120)          -> LEFT(DATE_FORMAT(x, '%Y-%m-%d %H:%i:%s'), n)
//   CAST(x AS VARCHAR)                   -> CAST(x AS CHAR)
//   UPDATE t SET s FROM a JOIN b ... WHERE w -> UPDATE a JOIN b ... SET s WHERE w
//   CREATE TABLE / DROP TABLE in a transaction -> CREATE / DROP TEMPORARY TABLE (MariaDB commits
//     the transaction at a plain CREATE/DROP TABLE, SQL Server keeps them in it; the table is
//     then the connection's own, where the code's bulk copy, merge and drop also run)
// Word rewrites never touch the inside of '...' literals.
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.SqlClient
{
    internal static partial class TSql
    {
        private const RegexOptions IgnoreCase = RegexOptions.IgnoreCase;
        private static readonly Regex _literal = new Regex(@"'(?:[^']|'')*'");
        private static readonly Regex _top = new Regex(@"^\s*SELECT\s+TOP\s*\(?\s*(\d+|@\w+)\s*\)?", IgnoreCase);
        private static readonly Regex _tableDdl = new Regex(@"^\s*(CREATE|DROP)\s+TABLE\b", IgnoreCase);
        private static readonly Regex _updateFrom = new Regex(@"^\s*UPDATE\s+\S+\s+SET\s+(.+?)\s+FROM\s+(.+?)(\s+WHERE\s.*)?$", IgnoreCase | RegexOptions.Singleline);

        // Procedure or table name without the dbo schema and brackets.
        internal static string ObjectName(string name)
        {
            return Regex.Replace(name.Trim(), @"^\[?dbo\]?\.|[\[\]]", string.Empty, IgnoreCase);
        }

        internal static string Rewrite(string sql, bool inTransaction)
        {
            if (inTransaction)
                sql = _tableDdl.Replace(sql, "$1 TEMPORARY TABLE");

            StringBuilder text = new StringBuilder();
            int last = 0;
            foreach (Match literal in _literal.Matches(sql))
            {
                text.Append(Words(sql.Substring(last, literal.Index - last))).Append(literal.Value);
                last = literal.Index + literal.Length;
            }
            sql = text.Append(Words(sql.Substring(last))).ToString();

            Match update = _updateFrom.Match(sql);
            if (update.Success)
                sql = "UPDATE " + update.Groups[2].Value + " SET " + update.Groups[1].Value + update.Groups[3].Value;

            Match top = _top.Match(sql);
            if (top.Success)
                sql = "SELECT " + sql.Substring(top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[1].Value;
            return sql;
        }

        private static string Words(string sql)
        {
            sql = Regex.Replace(sql, @"\bWITH\s*\(\s*NOLOCK\s*\)", string.Empty, IgnoreCase);
            sql = Regex.Replace(sql, @"(\[dbo\]|\bdbo)\.", string.Empty, IgnoreCase);
            sql = Regex.Replace(sql, @"\[([^\[\]]+)\]", "`$1`");
            sql = Regex.Replace(sql, @",\s*\*\s+FROM\s+(\w+)", ", $1.* FROM $1", IgnoreCase);
            sql = Regex.Replace(sql, @"\bCONVERT\s*\(\s*n?varchar\s*\(\s*(\d+)\s*\)\s*,\s*([^,()]+?)\s*,\s*120\s*\)", "LEFT(DATE_FORMAT($2, '%Y-%m-%d %H:%i:%s'), $1)", IgnoreCase);
            sql = Regex.Replace(sql, @"\bAS\s+n?varchar\s*(\(\s*\d+\s*\))?\s*\)", "AS CHAR$1)", IgnoreCase);
            return sql;
        }
    }
}
