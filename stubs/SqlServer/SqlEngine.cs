// Part of the stand-in for Microsoft SQL Server (see Program.cs): the T-SQL it receives, split into
// statements and rewritten where SQLite's dialect differs, and run on SQLite.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
    internal sealed class StatementResult
    {
        /// <summary>Null for a statement that returns no rows.</summary>
        public string[] Columns;

        public List<object[]> Rows = new List<object[]>();

        public int RecordsAffected;
    }

    internal sealed class SqlEngine : IDisposable
    {
        private readonly SqliteConnection _connection;

        public SqlEngine(string file)
        {
            _connection = new SqliteConnection("Data Source=" + file + ";Version=3");
            _connection.Open();
        }

        public StatementResult Execute(string statement, IList<KeyValuePair<string, object>> parameters)
        {
            var result = new StatementResult();
            using (var command = new SqliteCommand(statement, _connection))
            {
                foreach (var parameter in parameters.Where(p => statement.IndexOf(p.Key, StringComparison.OrdinalIgnoreCase) >= 0))
                    command.Parameters.Add(new SqliteParameter(parameter.Key, parameter.Value));
                using (var reader = command.ExecuteReader())
                {
                    if (reader.FieldCount > 0)
                    {
                        result.Columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            result.Rows.Add(row);
                        }
                    }
                    reader.Close();
                    result.RecordsAffected = Math.Max(0, reader.RecordsAffected);
                }
            }
            return result;
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }

    /// <summary>
    /// The few rewrites that the T-SQL sent to the stand-in needs before SQLite runs it.
    /// </summary>
    internal static class TSql
    {
        private static readonly HashSet<string> StatementStarts = new HashSet<string> { "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "DROP", "ALTER" };

        /// <summary>
        /// T-SQL needs no semicolons between statements: a new one starts at a statement's first
        /// keyword outside parentheses, strings, bracketed names and comments.
        /// </summary>
        public static IEnumerable<string> Statements(string batch)
        {
            int start = 0, depth = 0;
            bool pendingCode = false;
            for (int i = 0; i < batch.Length; i++)
            {
                char c = batch[i];
                if (c == '-' && i + 1 < batch.Length && batch[i + 1] == '-')
                {
                    i = batch.IndexOf('\n', i);
                    if (i < 0)
                        break;
                    continue;
                }
                if (c == ';' && depth == 0)
                {
                    if (pendingCode)
                        yield return batch.Substring(start, i - start);
                    start = i + 1;
                    pendingCode = false;
                    continue;
                }
                if (char.IsLetter(c) && depth == 0 && (i == 0 || !IsWordChar(batch[i - 1])))
                {
                    int end = i;
                    while (end < batch.Length && IsWordChar(batch[end]))
                        end++;
                    // Only the seven keywords of StatementStarts begin a new statement without a
                    // semicolon. After other code, a word such as IF, SET or EXEC stays in the
                    // statement before it, where SQL Server parses each statement on its own.
                    if (pendingCode && StatementStarts.Contains(batch.Substring(i, end - i).ToUpperInvariant()))
                    {
                        yield return batch.Substring(start, i - start);
                        start = i;
                    }
                    pendingCode = true;
                    i = end - 1;
                    continue;
                }
                if (c == '\'' || c == '[')
                    i = SkipQuoted(batch, i, c == '[' ? ']' : '\'');
                else if (c == '(')
                    depth++;
                else if (c == ')')
                    depth--;
                if (!char.IsWhiteSpace(c))
                    pendingCode = true;
            }
            if (pendingCode)
                yield return batch.Substring(start);
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';
        }

        /// <summary>
        /// The position of the closing quote or bracket; a doubled quote stands for one quote.
        /// </summary>
        private static int SkipQuoted(string text, int open, char close)
        {
            for (int i = open + 1; i < text.Length; i++)
            {
                if (text[i] != close)
                    continue;
                if (close == '\'' && i + 1 < text.Length && text[i + 1] == '\'')
                {
                    i++;
                    continue;
                }
                return i;
            }
            return text.Length;
        }

        public static string ToSqlite(string statement)
        {
            statement = Regex.Replace(statement, @"\[dbo\]\.|\bdbo\.", string.Empty, RegexOptions.IgnoreCase);
            // OBJECT_ID finds only tables here, by name with brackets trimmed, and gives SQLite's
            // root page rather than an object id. Its second argument, the object type, is
            // ignored. SQL Server looks up any schema-scoped object.
            statement = Regex.Replace(statement, @"OBJECT_ID\s*\(\s*N?'([^']*)'\s*(,\s*N?'\w*'\s*)?\)",
                m => "(SELECT rootpage FROM sqlite_master WHERE type = 'table' AND name = '" + m.Groups[1].Value.Trim('[', ']') + "')", RegexOptions.IgnoreCase);
            statement = Regex.Replace(statement, @"@@IDENTITY", "last_insert_rowid()", RegexOptions.IgnoreCase);
            // The seed and increment of IDENTITY are dropped and the column becomes a plain
            // INTEGER. SQL Server starts such a column at the seed and steps it by the increment.
            statement = Regex.Replace(statement, @"\[?\bint\]?\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "INTEGER", RegexOptions.IgnoreCase);
            return Regex.Replace(statement, @"\(\s*max\s*\)", string.Empty, RegexOptions.IgnoreCase);
        }
    }
}
