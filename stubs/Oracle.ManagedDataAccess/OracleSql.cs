// Part of the stand-in for Oracle's managed client (see OracleConnection.cs): the SQL that the
// project writes for Oracle, rewritten where PostgreSQL with orafce cannot take it as it stands.
// String literals are never touched. Bind variables (:name, :0) become Npgsql's @p0, @p1, ...,
// bound by position as Oracle's client binds them by default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Oracle.ManagedDataAccess.Client
{
    internal static class OracleSql
    {
        private enum Kind { Word, Quoted, Literal, Bind, Number, Symbol }

        private sealed class Token
        {
            internal Kind Kind;
            internal string Text;
            internal string Lead = " ";

            internal Token(Kind kind, string text) { Kind = kind; Text = text; }

            internal bool Is(string word) => (Kind == Kind.Word || Kind == Kind.Symbol) && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Rewrites one statement; <paramref name="bindOrder"/> gets, for each @pN written, the
        /// index of the parameter it takes.
        /// </summary>
        internal static string Translate(string sql, IList<string> parameterNames, out List<int> bindOrder)
        {
            List<Token> t = Tokenize(sql);
            bindOrder = BindParameters(t, parameterNames);
            string first = t.Count > 0 ? t[0].Text.ToUpperInvariant() : string.Empty;
            string second = t.Count > 1 ? t[1].Text.ToUpperInvariant() : string.Empty;

            if (first == "CREATE" && second == "USER")
            {
                return CreateUser(t);
            }
            if (first == "CREATE" && second == "TABLESPACE")
            {
                return Call("sys.create_tablespace", Quote(Name(t[2])), t.First(x => x.Kind == Kind.Literal).Text);
            }
            // Some GRANT statements do nothing here, whereas Oracle grants them: those with no ON
            // whose every item is DBA, CONNECT, RESOURCE or a multi-word system privilege such as
            // CREATE SESSION. They run as a query that returns no rows. If any other single-word
            // role is listed, GrantRoles has already cut the list down to those roles and the
            // GRANT goes on.
            if (first == "GRANT" && !t.Any(x => x.Is("ON")) && !GrantRoles(t))
            {
                return "SELECT NULL WHERE FALSE";
            }

            Identifiers(t);
            if (first == "CREATE" || first == "ALTER")
            {
                Types(t);
                DropClauses(t);
                if (first == "CREATE" && (second == "INDEX" || second == "UNIQUE"))
                {
                    int name = t.FindIndex(x => x.Is("INDEX")) + 1;
                    if (t.Count > name + 2 && t[name + 1].Is("."))
                    {
                        t[name + 2].Lead = t[name].Lead;
                        t.RemoveRange(name, 2);
                    }
                }
                if (first == "ALTER" && second == "TABLE")
                {
                    AlterTable(t);
                }
            }
            else
            {
                Xml(t);
                if (first == "INSERT" && second == "ALL")
                {
                    InsertAll(t);
                }
                if (first == "UPDATE")
                {
                    UpdateSet(t);
                }
                RowNum(t, first == "UPDATE" || first == "DELETE");
            }
            return Join(t);
        }

        /// <summary>
        /// The index and the table of a CREATE INDEX statement.
        /// </summary>
        internal static bool CreatedIndex(string sql, out string index, out string table)
        {
            List<Token> t = Tokenize(sql);
            int name = t.FindIndex(x => x.Is("INDEX")) + 1;
            int on = t.FindIndex(x => x.Is("ON"));
            bool created = t.Count > 0 && t[0].Is("CREATE") && name > 0 && name < 4 && on > name;
            index = created ? Name(t[name]).ToLowerInvariant() : null;
            table = created ? string.Concat(t.Skip(on + 1).TakeWhile(x => !x.Is("(")).Select(x => x.Text)) : null;
            return created;
        }

        /// <summary>
        /// The name a CREATE INDEX takes when its name is a table's: PostgreSQL keeps indexes and
        /// tables in one namespace, Oracle does not. The dictionary views give it its own name.
        /// </summary>
        internal static string RenameIndex(string sql)
        {
            List<Token> t = Tokenize(sql);
            t[t.FindIndex(x => x.Is("INDEX")) + 1].Text += "$ix";
            return Join(t);
        }

        private static List<Token> Tokenize(string sql)
        {
            var tokens = new List<Token>();
            int i = 0;
            var lead = new StringBuilder();
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                Kind kind;
                if (char.IsWhiteSpace(c))
                {
                    lead.Append(c);
                    i++;
                    continue;
                }
                if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    continue;
                }
                if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 2;
                    lead.Append(' ');
                    continue;
                }
                if (c == '\'' || c == '"')
                {
                    kind = c == '\'' ? Kind.Literal : Kind.Quoted;
                    i++;
                    while (i < sql.Length && !(sql[i] == c && (i + 1 >= sql.Length || sql[i + 1] != c))) i += sql[i] == c ? 2 : 1;
                    i++;
                }
                else if (c == ':' && i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_'))
                {
                    kind = Kind.Bind;
                    i++;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_')) i++;
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    kind = Kind.Word;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '$' || sql[i] == '#')) i++;
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < sql.Length && char.IsDigit(sql[i + 1])))
                {
                    kind = Kind.Number;
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                }
                else
                {
                    kind = Kind.Symbol;
                    i += i + 1 < sql.Length && "<>=!|".IndexOf(c) >= 0 && "=>|".IndexOf(sql[i + 1]) >= 0 ? 2 : 1;
                }
                tokens.Add(new Token(kind, sql.Substring(start, Math.Min(i, sql.Length) - start)) { Lead = lead.ToString() });
                lead.Clear();
            }
            return tokens;
        }

        private static string Join(List<Token> t)
        {
            var sb = new StringBuilder();
            foreach (Token x in t)
            {
                sb.Append(sb.Length == 0 ? string.Empty : x.Lead).Append(x.Text);
            }
            return sb.ToString();
        }

        private static List<int> BindParameters(List<Token> t, IList<string> names)
        {
            var binds = t.Where(x => x.Kind == Kind.Bind).ToList();
            var order = new List<int>();
            // Oracle's client binds by position by default, but here binding switches to names
            // when the placeholder count differs from the parameter count and every placeholder
            // names a parameter. For example, ":a ... :b ... :a" with parameters a and b gives
            // indexes 0, 1, 0, order [0, 1] and text @p0, @p1, @p0, where Oracle would want a
            // third parameter. With equal counts, binding stays positional even if the names are
            // out of order.
            bool byName = binds.Count != names.Count && binds.All(b => names.Contains(b.Text.Substring(1), StringComparer.OrdinalIgnoreCase));
            for (int i = 0; i < binds.Count; i++)
            {
                int index = byName ? names.IndexOf(names.First(n => string.Equals(n, binds[i].Text.Substring(1), StringComparison.OrdinalIgnoreCase))) : i;
                if (!order.Contains(index))
                {
                    order.Add(index);
                }
                binds[i].Text = "@p" + order.IndexOf(index).ToString(CultureInfo.InvariantCulture);
            }
            return order;
        }

        private static string Name(Token x) => x.Kind == Kind.Quoted ? x.Text.Substring(1, x.Text.Length - 2) : x.Text;

        private static string Call(string function, params string[] args) => "SELECT " + function + "(" + string.Join(", ", args) + ")";

        private static string Quote(string text) => "'" + text.Replace("'", "''") + "'";

        // CREATE USER name IDENTIFIED BY password
        private static string CreateUser(List<Token> t)
        {
            int by = t.FindIndex(x => x.Is("BY"));
            return Call("sys.create_user", Quote(Name(t[2])), t[by + 1].Kind == Kind.Literal ? t[by + 1].Text : Quote(Name(t[by + 1])));
        }

        // GRANT role, ... TO user: roles stay; Oracle's system privileges have no counterpart here.
        private static bool GrantRoles(List<Token> t)
        {
            int to = t.FindIndex(x => x.Is("TO"));
            var items = new List<List<Token>> { new List<Token>() };
            for (int i = 1; i < to; i++)
            {
                if (t[i].Is(",")) items.Add(new List<Token>());
                else items[items.Count - 1].Add(t[i]);
            }
            var roles = items.Where(x => x.Count == 1 && !new[] { "DBA", "CONNECT", "RESOURCE" }.Any(x[0].Is)).ToList();
            if (roles.Count == 0)
            {
                return false;
            }
            t.RemoveRange(1, to - 1);
            t.InsertRange(1, roles.SelectMany((r, i) => i == 0 ? r : new List<Token> { new Token(Kind.Symbol, ",") { Lead = string.Empty }, r[0] }));
            return true;
        }

        // Upper-case quoted names are Oracle's folded names: PostgreSQL folds to lower case.
        // "offset" is a column name in Oracle, a keyword in PostgreSQL.
        private static void Identifiers(List<Token> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                Token x = t[i];
                if (x.Kind == Kind.Quoted && x.Text.Any(char.IsLetter) && x.Text == x.Text.ToUpperInvariant())
                {
                    x.Text = x.Text.ToLowerInvariant();
                }
                else if (x.Is("offset") && (i + 1 == t.Count || (t[i + 1].Kind != Kind.Number && t[i + 1].Kind != Kind.Bind)))
                {
                    x.Text = "\"offset\"";
                }
                else if (x.Is("Precision") && i > 0 && !t[i - 1].Is("DOUBLE") && !t[i - 1].Is("AS") && (t[i - 1].Kind == Kind.Word || t[i - 1].Is(")")))
                {
                    x.Text = "AS " + x.Text;
                }
                else if (x.Is("sys") && i + 2 < t.Count && t[i + 1].Is(".") && t[i + 2].Is("database_name"))
                {
                    x.Text = "upper(current_database())";
                    t.RemoveRange(i + 1, 2);
                }
            }
        }

        // Oracle's column types as PostgreSQL's; a NUMBER identity is a bigint identity.
        private static void Types(List<Token> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                Token x = t[i];
                if (x.Kind != Kind.Word || (i > 0 && t[i - 1].Is(".")))
                {
                    continue;
                }
                bool sized = i + 1 < t.Count && t[i + 1].Is("(");
                int close = sized ? t.FindIndex(i + 1, y => y.Is(")")) : i;
                if (x.Is("NUMBER"))
                {
                    bool identity = t.Skip(close + 1).TakeWhile(y => !y.Is(",")).Any(y => y.Is("IDENTITY"));
                    x.Text = identity ? "bigint" : "numeric";
                    if (identity && sized)
                    {
                        t.RemoveRange(i + 1, close - i);
                    }
                }
                else if (x.Is("VARCHAR2") || x.Is("NVARCHAR2") || x.Is("CHAR") || x.Is("NCHAR"))
                {
                    x.Text = x.Is("VARCHAR2") || x.Is("NVARCHAR2") ? "varchar" : "char";
                    if (sized && close == i + 4)
                    {
                        // PostgreSQL's varchar(n) and char(n) count characters, so a length Oracle
                        // gives in BYTE becomes a limit in characters.
                        t.RemoveAt(i + 3); // (n CHAR) or (n BYTE)
                    }
                }
                else if (x.Is("RAW") || (x.Is("LONG") && i + 1 < t.Count && t[i + 1].Is("RAW")))
                {
                    x.Text = "bytea";
                    t.RemoveRange(i + 1, x.Is("RAW") && sized ? close - i : (t[i + 1].Is("RAW") ? 1 : 0));
                }
                else if (x.Is("FLOAT") && sized && t[i + 2].Kind == Kind.Number && int.Parse(t[i + 2].Text, CultureInfo.InvariantCulture) > 53)
                {
                    // Oracle's FLOAT precision is in binary digits and goes up to 126, while
                    // PostgreSQL's double precision holds 53, so such a column keeps fewer digits
                    // than in Oracle.
                    x.Text = "double precision";
                    t.RemoveRange(i + 1, close - i);
                }
                else if (x.Is("XMLTYPE"))
                {
                    x.Text = "xml";
                }
                else if (x.Is("ON") && i + 1 < t.Count && t[i + 1].Is("NULL") && i > 0 && t[i - 1].Is("DEFAULT"))
                {
                    t.RemoveRange(i, 2); // GENERATED BY DEFAULT ON NULL AS IDENTITY
                    i--;
                }
            }
        }

        // Storage clauses: TABLESPACE name, USING INDEX TABLESPACE name.
        private static void DropClauses(List<Token> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Is("TABLESPACE") && i + 1 < t.Count)
                {
                    int from = i > 1 && t[i - 2].Is("USING") && t[i - 1].Is("INDEX") ? i - 2 : i;
                    // Oracle places the table or index in the named tablespace; here the clause is
                    // removed, so PostgreSQL places it as it would with no clause.
                    t.RemoveRange(from, i + 2 - from);
                    i = from - 1;
                }
            }
        }

        // ALTER TABLE t ADD (a type, b type) / DROP (a, b) / MODIFY (a type) / MODIFY a type
        private static void AlterTable(List<Token> t)
        {
            int op = t.FindIndex(x => x.Is("ADD") || x.Is("DROP") || x.Is("MODIFY"));
            bool bracket = op >= 0 && op + 1 < t.Count && t[op + 1].Is("(");
            if (op < 0 || (!bracket && !t[op].Is("MODIFY")))
            {
                return; // ADD column type, DROP COLUMN name: PostgreSQL's as well
            }
            if (!bracket)
            {
                t.Insert(op + 1, new Token(Kind.Symbol, "("));
                t.Add(new Token(Kind.Symbol, ")"));
            }
            string verb = t[op].Text.ToUpperInvariant();
            List<List<Token>> items = Split(t, op + 1);
            var result = new List<Token>();
            foreach (List<Token> item in items)
            {
                if (result.Count > 0) result.Add(new Token(Kind.Symbol, ",") { Lead = string.Empty });
                if (verb == "MODIFY")
                {
                    int notNull = item.FindIndex(x => x.Is("NOT") || x.Is("NULL"));
                    List<Token> type = notNull < 0 ? item.Skip(1).ToList() : item.Skip(1).Take(notNull - 1).ToList();
                    result.Add(new Token(Kind.Word, "ALTER COLUMN " + item[0].Text));
                    if (type.Count > 0)
                    {
                        result.Add(new Token(Kind.Word, "TYPE"));
                        result.AddRange(type);
                    }
                    if (notNull >= 0)
                    {
                        if (type.Count > 0) result.Add(new Token(Kind.Symbol, ",") { Lead = string.Empty });
                        result.Add(new Token(Kind.Word, "ALTER COLUMN " + item[0].Text + (item[notNull].Is("NOT") ? " SET NOT NULL" : " DROP NOT NULL")));
                    }
                }
                else
                {
                    result.Add(new Token(Kind.Word, verb));
                    item[0].Lead = " ";
                    result.AddRange(item);
                }
            }
            t.RemoveRange(op, t.Count - op);
            t.AddRange(result);
        }

        // The comma-separated items of the bracket opening at t[open], to its end.
        private static List<List<Token>> Split(List<Token> t, int open)
        {
            var items = new List<List<Token>> { new List<Token>() };
            int depth = 0;
            for (int i = open + 1; i < t.Count; i++)
            {
                if (t[i].Is("(")) depth++;
                if (t[i].Is(")") && depth-- == 0) break;
                if (t[i].Is(",") && depth == 0) items.Add(new List<Token>());
                else items[items.Count - 1].Add(t[i]);
            }
            return items;
        }

        // INSERT ALL INTO t (cols) VALUES (...) INTO t (cols) VALUES (...) SELECT 1 FROM DUAL
        private static void InsertAll(List<Token> t)
        {
            t.RemoveAt(1);
            for (int i = t.Count - 1; i > 2; i--)
            {
                if (t[i].Is("SELECT"))
                {
                    t.RemoveRange(i, t.Count - i);
                }
                else if (t[i].Is("INTO"))
                {
                    int values = t.FindIndex(i, x => x.Is("VALUES"));
                    t.RemoveRange(i, values - i + 1);
                    t.Insert(i, new Token(Kind.Symbol, ",") { Lead = string.Empty });
                }
            }
        }

        // UPDATE t a SET a.col = ...: PostgreSQL names the columns it sets without the table.
        private static void UpdateSet(List<Token> t)
        {
            int set = t.FindIndex(x => x.Is("SET"));
            int depth = 0;
            for (int i = set + 1; set > 0 && i + 2 < t.Count && !(depth == 0 && t[i].Is("WHERE")); i++)
            {
                if (t[i].Is("(")) depth++;
                if (t[i].Is(")")) depth--;
                if (depth == 0 && (i == set + 1 || t[i - 1].Is(",")) && t[i + 1].Is(".") && t[i].Kind == Kind.Word)
                {
                    t[i + 2].Lead = t[i].Lead;
                    t.RemoveRange(i, 2);
                }
            }
        }

        // ROWNUM: "WHERE ROWNUM <= n" ends a query with LIMIT n (a FROM subquery gets an alias);
        // in UPDATE and DELETE the rows go by ctid; in a select list it numbers the rows.
        private static void RowNum(List<Token> t, bool modify)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Is("ROWNUM"))
                {
                    continue;
                }
                bool limit = i + 2 < t.Count && (t[i + 1].Is("<=") || t[i + 1].Is("<")) && (t[i - 1].Is("WHERE") || t[i - 1].Is("AND"));
                if (!limit)
                {
                    t[i].Text = "row_number() OVER ()";
                    continue;
                }
                int n = int.Parse(t[i + 2].Text, CultureInfo.InvariantCulture) - (t[i + 1].Is("<") ? 1 : 0);
                int end = EndOfQuery(t, i);
                int cut = t[i - 1].Is("WHERE") && i + 3 < end && t[i + 3].Is("AND") ? i : i - 1;
                t.RemoveRange(cut, 4); // WHERE ROWNUM <= n AND x: WHERE x
                end -= 4;
                if (modify && Depth(t, cut) == 0)
                {
                    LimitByCtid(t, n);
                    return;
                }
                var tail = new List<Token> { new Token(Kind.Word, "LIMIT"), new Token(Kind.Number, n.ToString(CultureInfo.InvariantCulture)) };
                // The LIMIT goes at the end of the query, after any ORDER BY, so rows are sorted
                // before they are cut. Oracle numbers rows by ROWNUM before ORDER BY sorts them.
                t.InsertRange(end, tail);
                AliasSubqueries(t);
                i = 0;
            }
        }

        private static int Depth(List<Token> t, int at)
        {
            int depth = 0;
            for (int i = 0; i < at; i++)
            {
                if (t[i].Is("(")) depth++;
                if (t[i].Is(")")) depth--;
            }
            return depth;
        }

        // The index after the last token of the query that holds t[at].
        private static int EndOfQuery(List<Token> t, int at)
        {
            int depth = 0;
            for (int i = at; i < t.Count; i++)
            {
                if (t[i].Is("(")) depth++;
                if (t[i].Is(")") && depth-- == 0) return i;
            }
            return t.Count;
        }

        // UPDATE/DELETE ... [WHERE c]  →  ... WHERE ctid IN (SELECT alias.ctid FROM table alias [WHERE c] LIMIT n)
        private static void LimitByCtid(List<Token> t, int n)
        {
            int table = t[0].Is("DELETE") ? t.FindIndex(x => x.Is("FROM")) + 1 : 1;
            int aliasAt = table + 1;
            while (aliasAt < t.Count && t[aliasAt].Is(".")) aliasAt += 2;
            string tableName = string.Concat(t.Skip(table).Take(aliasAt - table).Select(x => x.Text));
            string alias = aliasAt < t.Count && t[aliasAt].Kind == Kind.Word && !t[aliasAt].Is("SET") && !t[aliasAt].Is("WHERE") ? t[aliasAt].Text : tableName;
            int where = t.FindIndex(x => x.Is("WHERE"));
            var sb = new StringBuilder(" WHERE ctid IN (SELECT " + alias + ".ctid FROM " + tableName + (alias == tableName ? string.Empty : " " + alias));
            if (where >= 0)
            {
                sb.Append(Join(t.Skip(where).ToList()).Insert(0, " "));
                t.RemoveRange(where, t.Count - where);
            }
            sb.Append(" LIMIT ").Append(n.ToString(CultureInfo.InvariantCulture)).Append(')');
            t.Add(new Token(Kind.Word, sb.ToString()) { Lead = string.Empty });
        }

        // FROM (subquery) with no alias: PostgreSQL wants one.
        private static void AliasSubqueries(List<Token> t)
        {
            for (int i = 1; i < t.Count; i++)
            {
                if (!t[i].Is("(") || !(t[i - 1].Is("FROM") || t[i - 1].Is("JOIN")) || i + 1 >= t.Count || !t[i + 1].Is("SELECT"))
                {
                    continue;
                }
                int close = EndOfQuery(t, i + 1);
                Token next = close + 1 < t.Count ? t[close + 1] : null;
                string[] clauses = { "WHERE", "ORDER", "GROUP", "LIMIT", "UNION", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "HAVING", "ON", ",", ")" };
                if (next == null || clauses.Any(next.Is))
                {
                    t.Insert(close + 1, new Token(Kind.Word, "rowlimit" + i.ToString(CultureInfo.InvariantCulture)));
                }
            }
        }

        // TABLE(XMLSequence(Extract(XMLType(x), 'path'))) p and EXTRACTVALUE(VALUE(p), 'path'):
        // the rows of an XML document, as XMLTABLE gives them.
        private static void Xml(List<Token> t)
        {
            for (int i = 0; i + 6 < t.Count; i++)
            {
                if (t[i].Is("TABLE") && t[i + 1].Is("(") && t[i + 2].Is("XMLSequence"))
                {
                    int xmlType = t.FindIndex(i, x => x.Is("XMLType"));
                    int close = EndOfQuery(t, xmlType + 2);
                    string document = Join(t.GetRange(xmlType + 2, close - xmlType - 2));
                    Token path = t[close + 2];
                    int end = close + 6;
                    t.RemoveRange(i, end - i);
                    t.Insert(i, new Token(Kind.Word, "XMLTABLE(" + path.Text + " PASSING XMLPARSE(DOCUMENT " + document + ") COLUMNS xmlvalue xml PATH '.')"));
                }
                else if (t[i].Is("EXTRACTVALUE") && i + 8 < t.Count && t[i + 2].Is("VALUE"))
                {
                    string alias = t[i + 4].Text;
                    string path = t[i + 7].Text;
                    t.RemoveRange(i, 9);
                    t.Insert(i, new Token(Kind.Word, "(xpath(" + path.Insert(path.Length - 1, "/text()") + ", " + alias + ".xmlvalue))[1]::text"));
                }
            }
        }
    }
}
