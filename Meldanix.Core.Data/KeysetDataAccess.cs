/*
 * Reads and writes keyset data rows and builds autofill lookup results, either from the local
 * per-keyset tables or from external sources. Save and Delete generate SQL through
 * KeywordOperationBuilder against a table named dranerel.keysetdata followed by the keyset ID,
 * which has one ks<keyword type ID> column per keyword type. For a lookup, the caller's keyword
 * list becomes a KeysetData that holds only the keyset's own types. A DynamicQuery is then built
 * from it, with an institution filter on keyword type 54 for institutional keysets and one
 * condition per non-blank value, and it runs as either a count or a result set. GetExternalResults
 * picks a source by keyset type: a VBScript, an ODBC database, a client event, or a static method
 * loaded by reflection from another assembly.
 */
using Meldanix;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Core.UnityAPI;
using Meldanix.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Data
{
    internal class KeysetDataAccess : DataAccessBase
    {
        /// <summary>
        /// Set only by the session constructor. The query, external-result and OnSessionAttach
        /// paths read it, so an instance built from a bare datasource name can only call Save,
        /// Delete, GetKeysets and GetKeysetXKeywordTypes.
        /// </summary>
        private Session _session;

        internal KeysetDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Leaves _session null; see the note on the field.
        /// </summary>
        internal KeysetDataAccess(string datasource)
            : base(datasource)
        {
        }

        /// <summary>
        /// Which statement runs depends on IsNew and StoreType, and every statement goes through a
        /// fresh data operation.
        /// </summary>
        internal void Save(KeysetData data)
        {
            if (data.IsNew)
            {
                // The ID has to be assigned before the insert is generated, because
                // generateInsertSQL writes data.ID into the keysetnum column.
                data.ID = KeyGenerator.GenerateLegacyKey(DataSourceName, LegacyKeys.KeysetData);
                NewDataOperation().ExecuteNonQuery(generateInsertSQL(data));
            }
            else
            {
                // RowUpdate rewrites every column. Any other store type writes only the dirty
                // values, and in that case generateUpdateSQL throws if nothing is dirty, so
                // callers must check dirtiness before saving.
                if (data.StoreType == Keyset.StoreDataType.RowUpdate)
                {
                    NewDataOperation().ExecuteNonQuery(generateUpdateSQL(data, true));
                }
                else
                {
                    NewDataOperation().ExecuteNonQuery(generateUpdateSQL(data, false));
                }
            }
        }

        internal bool Delete(KeysetData data)
        {
            // Returns true when at least one row was affected, and false when no row had that
            // keysetnum.
            return NewDataOperation().ExecuteNonQuery(generateDeleteSQL(data)) > 0;
        }

        #region SQL Generators

        /// <summary>
        /// For example, keyset 12 and row 100 give "delete from dranerel.keysetdata12 where
        /// (keysetnum = ?)" with the integer parameter 100.
        /// </summary>
        private static CompiledOperation generateDeleteSQL(KeysetData data)
        {
            KeywordOperationBuilder builder = new KeywordOperationBuilder();
            builder.Append("delete from dranerel.keysetdata").Append(data.Keyset.ID);
            builder.Append(" where (keysetnum = ?)");
            builder.AddParamInteger(data.ID);
            return builder.CreateOperation();
        }

        /// <summary>
        /// When doAll is true every value is written; otherwise only values with IsDirty set are
        /// written. With keyset 12, row 100 and dirty types 3 and 7, the result is "update
        /// dranerel.keysetdata12 set dranerel.keysetdata12.ks3 = ?, dranerel.keysetdata12.ks7 = ?
        /// where dranerel.keysetdata12.keysetnum = ?". Its parameters are the two values followed
        /// by 100.
        /// </summary>
        private static CompiledOperation generateUpdateSQL(KeysetData data, bool doAll)
        {
            KeywordOperationBuilder builder = new KeywordOperationBuilder();
            string tableName = "dranerel.keysetdata" + data.Keyset.ID;
            builder.Append("update ").Append(tableName).Append(" set ");
            // Drives two things: the comma before every column after the first, and the check at
            // the end that at least one column was set.
            bool insertedAny = false;

            foreach (KeysetValue value in data.KeysetValues)
            {
                if (doAll || value.IsDirty)
                {
                    if (insertedAny)
                    {
                        builder.Append(", ");
                    }
                    builder.Append(tableName).Append(".ks").Append(value.KeywordType.ID).Append(" = ?");
                    // Encrypted values are stored as the encrypted normalized string. Unencrypted
                    // blank values are stored as an empty string, so a blank value clears the
                    // column.
                    if (value.IsEncrypted)
                    {
                        builder.AddParamString((EncryptedKeywordUtility.Encrypt(value.GetNormalizedString(), value.KeywordType)), value.KeywordType);
                    }
                    else
                    {
                        builder.AddParamString(value.IsBlank ? string.Empty : value.GetNormalizedString(), value.KeywordType);
                    }
                    insertedAny = true;
                }
            }
            // The keysetnum parameter is added only after every set parameter, so the parameters
            // stay in the same order as the placeholders.
            builder.Append(" where " + tableName + ".keysetnum = ?");
            builder.AddParamInteger(data.ID);

            // The exception is thrown only when doAll is false and no value was dirty.
            if (doAll || insertedAny)
            {
                return builder.CreateOperation();
            }
            else
            {
                throw new InvalidOperationException("Updating a keyset data item with no dirty values.  This should have been checked for dirty earlier.");
            }
        }

        private static CompiledOperation generateInsertSQL(KeysetData data)
        {
            // Parameter order is keysetnum first, then one value per KeysetValue, which matches
            // the column list; usagecount starts at the literal 0.
            KeywordOperationBuilder builder = new KeywordOperationBuilder();
            // The table name is the base name with the keyset ID appended, and one
            // ks<keywordTypeID> column exists per value. For example, keyset 12 with types 3 and 7
            // gives dranerel.keysetdata12(keysetnum,ks3, ks7, usagecount).
            builder.Append("insert into dranerel.keysetdata").Append(data.Keyset.ID).Append("(keysetnum,");
            foreach (KeysetValue value in data.KeysetValues)
            {
                builder.Append("ks").Append(value.KeywordType.ID);
                builder.Append(", ");
            }
            builder.Append("usagecount) values( ?, ");
            builder.AddParamInteger(data.ID);

            // This loop walks the same KeysetValues list in the same order as the column loop
            // above, so each placeholder lines up with its ks column.
            foreach (KeysetValue value in data.KeysetValues)
            {
                builder.Append('?');
                // Values are written the same way as in generateUpdateSQL: encrypted when the
                // value is encrypted, and blank unencrypted values become an empty string.
                if (value.IsEncrypted)
                {
                    builder.AddParamString((EncryptedKeywordUtility.Encrypt(value.GetNormalizedString(), value.KeywordType)), value.KeywordType);
                }
                else
                {
                    builder.AddParamString(value.IsBlank ? string.Empty : value.GetNormalizedString(), value.KeywordType);
                }
                builder.Append(", ");
            }

            builder.Append("0)");
            return builder.CreateOperation();
        }

        #endregion

        /// <summary>
        /// Returns only keywordset rows whose ISKEYTYPEGROUP column is 0.
        /// </summary>
        internal KeysetList GetKeysets()
        {
            WhereClause where = new WhereClause();
            where.Add(keywordset.Columns.ISKEYTYPEGROUP, 0);
            return NewDataOperation().SelectList<KeysetList>(where);
        }

        /// <summary>
        /// Sorting by keyset table number and then by sequence number groups each keyset's keyword
        /// types together and keeps them in their configured order.
        /// </summary>
        internal KeysetXKeywordTypeList GetKeysetXKeywordTypes()
        {
            OrderClause order = new OrderClause();
            order.Add(keysetxkeytype.Columns.KEYSETTABLENUM);
            order.Add(keysetxkeytype.Columns.SEQNUM);
            return NewDataOperation().SelectList<KeysetXKeywordTypeList>(null, order);
        }

        /// <summary>
        /// The keywords argument is not read here; every condition comes from ksd. When countQuery
        /// is true, the query selects the COUNT of keysetnum, which GetResultsCount reads back
        /// through a column with the same definition. A null return means no row may be shown, and
        /// callers turn it into 0 or an empty result.
        /// </summary>
        private DynamicQuery getKeysetQuery(KeysetData ksd, Keyset keyset, KeywordList keywords, bool useWildCards, bool countQuery)
        {
            DynamicQuery q = new DynamicQuery();
            if (countQuery)
            {
                DatabaseColumn keysetNum = DatabaseColumn.Create("keysetnum", ksd.TableDefinition);
                q.Add(Select.Columns(keysetNum.SQLCountOf()).From(ksd).End);
            }
            else
            {
                q.Add(Select.From(ksd).End);
            }
            // Keyword type 54 is handled apart from the other values: it carries the institution
            // filter for institutional keysets.
            KeysetValue fieldvalue = ksd.KeysetValues.Find(ksv => ksv.KeywordType.ID == 54);
            bool selected = fieldvalue != null && !fieldvalue.IsBlank;
            bool superuser = _session.User.Settings.InstitutionalSuperUser;
            // A user who is not a superuser is always limited to their own InstitutionID. A
            // superuser is limited to the type 54 value they entered. A superuser who entered no
            // such value gets null back, meaning no rows at all.
            if (keyset.Institutional)
            {
                string institutionIDs = null;
                if (!superuser)
                {
                    institutionIDs = _session.User.InstitutionID.ToString();
                }
                else if (selected)
                {
                    institutionIDs = fieldvalue.GetNormalizedString();
                }
                if (string.IsNullOrEmpty(institutionIDs))
                {
                    // No institutions, return no keysetdata rows.
                    return null;
                }
                addQueryCondition(q, ksd, 54, institutionIDs, false);
            }
            // Each non-blank value other than type 54 adds its own condition, either an equality
            // or a LIKE. Type 54 is skipped here even for keysets that are not institutional.
            foreach (KeysetValue value in ksd.KeysetValues)
            {
                if (!value.IsBlank && value.KeywordType.ID != 54)
                {
                    addQueryCondition(q, ksd, value.KeywordType.ID, value.Value.GetNormalizedString(ForceSecurityMask.NoStorage), useWildCards);
                }
            }
            return q;
        }

        /// <summary>
        /// Looks up a single row by keysetnum. This differs from the search overload above: a
        /// superuser who has no type 54 value gets no institution condition at all here, instead of
        /// a null query.
        /// </summary>
        private DynamicQuery getKeysetQuery(Keyset keyset, long keysetdataID)
        {
            // A new KeysetData is built only to supply the table and any existing type 54 value;
            // selected is true only if that object already holds a non-blank one.
            KeysetData ksd = new KeysetData(_session, keyset);
            DynamicQuery q = new DynamicQuery();
            q.Add(Select.From(ksd).End);

            KeysetValue fieldvalue = ksd.KeysetValues.Find(ksv => ksv.KeywordType.ID == 54);
            bool selected = fieldvalue != null && !fieldvalue.IsBlank;
            bool superuser = _session.User.Settings.InstitutionalSuperUser;
            if (keyset.Institutional && (!superuser || selected))
            {
                string institutionIDs = null;
                if (!superuser)
                {
                    institutionIDs = _session.User.InstitutionID.ToString();
                }
                else if (selected)
                {
                    institutionIDs = fieldvalue.GetNormalizedString();
                }
                if (string.IsNullOrEmpty(institutionIDs))
                {
                    // No institutions, return no keysetdata rows.
                    return null;
                }
                addQueryCondition(q, ksd, 54, institutionIDs, false);
            }
            // The lookup by keysetnum is added after the institution condition, so for a user who
            // is not a superuser a row from another institution is not returned even when its ID
            // is known.
            Where w = Where.Column(DatabaseColumn.Create("keysetnum", TableDefinitionManager.GetTableDefinition(ksd))).Equals.Value.End;
            w.AddParameters(keysetdataID);
            q.Add(w);
            return q;
        }

        /// <summary>
        /// Keywords whose type is not part of the keyset are dropped. Each kept keyword becomes a
        /// KeysetValue carrying its NoStorage normalized string. Two keywords of the same type
        /// produce two values, and each later adds its own condition.
        /// </summary>
        private KeysetData getKeysetData(Keyset keyset, KeywordList keywords)
        {
            KeysetData ksd = keyset.CreateKeysetData(_session);
            foreach (Keyword k in keywords)
            {
                if (keyset.KeywordTypes.Contains(k.KeywordType))
                {
                    KeysetValue kv = new KeysetValue(_session, k.KeywordType);
                    kv.SetNormalizedString(k.GetNormalizedString(ForceSecurityMask.NoStorage));
                    ksd.KeysetValues.Add(kv);
                }
            }
            return ksd;
        }

        /// <summary>
        /// Returns 0 without touching the database when the institution rules give no query.
        /// </summary>
        internal long GetResultsCount(Keyset keyset, KeywordList keywords, bool useWildCards)
        {
            var ksd = getKeysetData(keyset, keywords);
            var query = getKeysetQuery(ksd, keyset, keywords, useWildCards, true);
            if (query == null)
            {
                return 0;
            }
            var executionStatement = query.Compile();
            var op = NewDataOperation();
            // The keyset travels on the operation's Tag into StaticQueryExt execution.
            op.Tag = keyset;
            var queryResults = StaticQueryExt.Execute(executionStatement, op);

            // The column is built again with the same name and table definition used in the count
            // select, so GetSqlCount can find that count in the results.
            DatabaseColumn keysetNum = DatabaseColumn.Create("keysetnum", ksd.TableDefinition);

            return queryResults.GetSqlCount(keysetNum).Value;
        }

        /// <summary>
        /// Runs the same query as GetResultsCount but returns rows. A null query gives an empty
        /// KeysetDataResults rather than null.
        /// </summary>
        internal KeysetDataResults GetResults(Keyset keyset, KeywordList keywords, bool useWildCards)
        {
            var ksd = getKeysetData(keyset, keywords);
            var query = getKeysetQuery(ksd, keyset, keywords, useWildCards, false);
            if (query == null)
            {
                return new KeysetDataResults();
            }

            var executionStatement = query.Compile();
            var op = NewDataOperation();
            op.Tag = keyset;
            return StaticQueryExt.ExecuteResultsAs<KeysetDataResults>(executionStatement, op);
        }

        /// <summary>
        /// Fetches one row by ID while still applying the institution filter from the matching
        /// getKeysetQuery overload.
        /// </summary>
        internal KeysetDataResults GetResults(Keyset keyset, long keysetdataID)
        {
            var query = getKeysetQuery(keyset, keysetdataID);
            if (query == null)
            {
                return new KeysetDataResults();
            }

            var executionStatement = query.Compile();
            var op = NewDataOperation();
            op.Tag = keyset;
            return StaticQueryExt.ExecuteResultsAs<KeysetDataResults>(executionStatement, op);
        }

        /// <summary>
        /// Adds one condition on column ks&lt;keywordtypeID&gt;. It is also used for the type 54
        /// institution filter, where the value is an institution ID string.
        /// </summary>
        private void addQueryCondition(DynamicQuery keysetQuery, KeysetData ksd, long keywordtypeID, string value, bool useWildCards)
        {
            DatabaseColumn kscolumn = DatabaseColumn.Create("ks" + keywordtypeID.ToString(), TableDefinitionManager.GetTableDefinition(ksd));
            SystemProperties props = SystemProperties.GetSystemProperties(_session.DataSourceName);
            KeywordType keyType = KeywordType.FromID(_session.DataSourceName, keywordtypeID);
            // When encrypted autofills are enabled and the type is encrypted, the search value is
            // encrypted so it can be compared with the stored ciphertext. Wildcards are turned off
            // in that case, because only an exact match of encrypted text can succeed.
            if (props.EnableEncryptedAutofills && keyType.IsEncrypted)
            {
                useWildCards = false;
                value = EncryptedKeywordUtility.Encrypt(value, keyType);
            }
            Where w;
            if (useWildCards)
            {
                w = Where.Column(kscolumn).Like.Value.End;
                // A trailing "*" is added when it is missing, so "SMI" becomes "SMI*" while "SMI*"
                // stays as it is.
                w.AddParameters(value.EndsWith("*") ? value : value + "*");
            }
            else
            {
                w = Where.Column(kscolumn).Equals.Value.End;
                w.AddParameters(value);
            }
            keysetQuery.Add(w);
        }

        /// <summary>
        /// Only the arguments that belong to the chosen source are used. A VBScript keyset with
        /// scriptID 0, or a type that none of the branches handles, returns null rather than an
        /// empty result.
        /// </summary>
        internal KeysetDataResults GetExternalResults(Keyset keyset, string primaryKeywordValue, long scriptID, string connectstring, string selectstring, long unityScriptID, long filterID)
        {
            KeysetDataResults kdrResults = null;

            ExternalKeysetType ktKeysetType = keyset.KeysetType;
            if ((ktKeysetType == ExternalKeysetType.VBScript) && (scriptID != 0))
            {
                kdrResults = getExternalResultsVBScript(keyset, primaryKeywordValue, scriptID);
            }
            else if (ktKeysetType == ExternalKeysetType.EIS)
            {
                kdrResults = getExternalResultsEIS(keyset, primaryKeywordValue);
            }
            else if (ktKeysetType == ExternalKeysetType.Database)
            {
                kdrResults = getExternalResultsODBC(keyset, primaryKeywordValue, connectstring, selectstring);
            }
            else if (ktKeysetType == ExternalKeysetType.UnityScript)
            {
                kdrResults = getExternalResultsUnityScript(keyset, primaryKeywordValue, unityScriptID);
            }
            else if (ktKeysetType == ExternalKeysetType.Workview)
            {
                kdrResults = getExternalResultsWVFilter(keyset, primaryKeywordValue, filterID);
            }
            else if (ktKeysetType == ExternalKeysetType.ORWorkview)
            {
                kdrResults = getExternalResultsFromHISOnRamp(keyset, primaryKeywordValue);
            }
            return kdrResults;
        }

        private KeysetDataResults getExternalResultsODBC(Keyset keyset, string primaryKeywordValue, string connectString, string selectString)
        {
            // When external SQL keysets are disabled, the message is logged and an empty result is
            // returned without parsing the connect string.
            if (!SystemProperties.GetSystemProperties(_session.DataSourceName).EnableExternalSqlStringAFKSAndDataSets)
            {
                ErrorViewerWriter.WriteMessage("External SQL string keyset for the " + keyset.Name + " keyset cannot be retrieved; external SQL string keysets are disabled.");
                return new KeysetDataResults();
            }
            KeysetDataResults kdrResults = null;

            // The connect string is split on both ':' and ';', and each recognized key is followed
            // by its value in the next token. For example, "DSN:Src;UID:u;PWD:p" gives the tokens
            // DSN, Src, UID, u, PWD, p. Keys are matched without regard to case, and ++i steps
            // past the value that has just been read.
            string[] configstrings = connectString.Split(':', ';');
            string datasource = null, uid = null, pwd = null;
            for (long i = 0; i < configstrings.Length; ++i)
            {
                if (string.Compare(configstrings[i], "DSN", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    datasource = configstrings[++i];
                }
                else if (string.Compare(configstrings[i], "UID", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    uid = configstrings[++i];
                }

                else if (string.Compare(configstrings[i], "PWD", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    pwd = configstrings[++i];
                }
            }
            // All three settings are required; the guards reject a missing or empty value for any
            // of them.
            Guard.StringIsNotNullOrEmpty(datasource, "DSN");
            Guard.StringIsNotNullOrEmpty(uid, "UID");
            Guard.StringIsNotNullOrEmpty(pwd, "PWD");

            // The first keyword type of the keyset is the primary one. Its value is normalized
            // through a temporary keyword before it is put into the SQL.
            KeywordType keyauto = keyset.KeywordTypes[0];
            Keyword tempkw = keyauto.CreateKeyword(_session);
            tempkw.SetNormalizedString(primaryKeywordValue);
            if (tempkw.IsBlank)
            {
                throw new ArgumentException("Primary keyword value cannot be blank.");
            }
            // Types with StoreMask take the normalized string without storage masking; all other
            // types use the raw value's ToString.
            if (keyauto.StoreMask)
            {
                primaryKeywordValue = tempkw.GetNormalizedString(ForceSecurityMask.NoStorage);
            }
            else
            {
                primaryKeywordValue = tempkw.RawValue.ToString();
            }

            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("@primary", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // The pattern matches either a whole single-quoted literal, with doubled quotes as
            // escapes, or a bare @primary, and both matches are case-insensitive. Literals are
            // matched as whole units, so the quotes around them stay paired.
            System.Text.RegularExpressions.Regex tokens = new System.Text.RegularExpressions.Regex("'(?:[^']|'')*'|@primary", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            List<string> parameterValues = new List<string>();
            // Each replaced match becomes a positional "?", and its value is added in the same
            // left-to-right order. For example, "where a = @primary and b = 'x@primary'" becomes
            // "where a = ? and b = ?" with the parameters v and "xv".
            selectString = tokens.Replace(selectString, match =>
            {
                if (match.Value.StartsWith("'"))
                {
                    // Literals that do not mention @primary are kept in the SQL text unchanged and
                    // add no parameter.
                    if (!regex.IsMatch(match.Value))
                    {
                        return match.Value;
                    }
                    // The surrounding quotes are removed and doubled quotes are turned back into
                    // single ones before @primary is replaced. The whole literal is then bound as
                    // one string parameter.
                    string literal = match.Value.Substring(1, match.Value.Length - 2).Replace("''", "'");
                    parameterValues.Add(regex.Replace(literal, m => primaryKeywordValue));
                }
                else
                {
                    parameterValues.Add(primaryKeywordValue);
                }
                return "?";
            });

            var dbAccess = DatabaseFactory.CreateExternalDatabase(datasource, uid, pwd);
            System.Data.Common.DbConnection connection = null;
            System.Data.Common.DbDataReader reader = null;
            try
            {
                // On success neither the connection nor the reader is disposed here. Both are
                // handed to KeysetDataResultsExternalODBC; only the command is disposed by the
                // using block.
                connection = dbAccess.OpenConnection();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = selectString;
                    foreach (string parameterValue in parameterValues)
                    {
                        System.Data.Common.DbParameter parameter = command.CreateParameter();
                        parameter.Value = parameterValue;
                        command.Parameters.Add(parameter);
                    }
                    reader = command.ExecuteReader();
                    kdrResults = new KeysetDataResultsExternalODBC(_session, keyset, connection, reader);
                }
            }
            catch (Exception ex)
            {
                // log the exception
                ErrorViewerWriter.Write(ex);
                // Any failure, whether opening, binding or executing, is logged, and whatever was
                // already opened is disposed.
                if (connection != null)
                {
                    connection.Dispose();
                }
                if (reader != null)
                {
                    reader.Dispose();
                }

                // show an empty list
                kdrResults = new KeysetDataResultsExternalODBC(_session, keyset, null, null);
            }
            return kdrResults;
        }

        /// <summary>
        /// Like the SQL path, this returns an empty result and logs a message when external
        /// VBScript keysets are disabled.
        /// </summary>
        private KeysetDataResults getExternalResultsVBScript(Keyset keyset, string primaryKeywordValue, long scriptID)
        {
            if (!SystemProperties.GetSystemProperties(_session.DataSourceName).EnableExternalVBScriptAFKSAndDataSets)
            {
                ErrorViewerWriter.WriteMessage("External VBScript keyset for the " + keyset.Name + " keyset cannot be retrieved; external VBScript keysets are disabled.");
                return new KeysetDataResults();
            }
            VBScript script = VBScript.FromID(_session.DataSourceName, scriptID);
            using (ScriptControl engine = new ScriptControl())
            {
                // Call the External "VBSAFKS" script
                KeysetScriptContext sessionData = new KeysetScriptContext(keyset, _session);
                var results = new KeysetDataResultsExternalScript(_session, keyset);
                // The script's GetKeywordSetRecords entry point is run with the primary value, the
                // keyset and session context, and a KeysetScriptResults wrapper around results.
                // The same results object is returned after the run.
                engine.Run("GetKeywordSetRecords", script.ExpandedVBScript, primaryKeywordValue, sessionData, new KeysetScriptResults(results));
                return results;
            }
        }

        /// <summary>
        /// The client event is raised with an ExternalAutofillKeysetArguments object, and the rows
        /// are read back from that same object once ExecuteClientEvent returns.
        /// </summary>
        private KeysetDataResults getExternalResultsUnityScript(Keyset keyset, string primaryKeywordValue, long scriptID)
        {
            ExternalAutofillKeysetArguments args = new ExternalAutofillKeysetArguments(keyset, primaryKeywordValue);
            UnityClientEventArguments clientArgs = new UnityClientEventArguments(scriptID, args);
            UnityClientEventHandler.Instance.ExecuteClientEvent(_session, clientArgs);
            KeysetDataResultsUnityScript results = new KeysetDataResultsUnityScript(_session, keyset);
            // Each KeywordList in Keywords becomes one result row, and each of its keywords
            // becomes one value in that row, in list order.
            foreach (KeywordList keywords in ((ExternalAutofillKeysetArguments)clientArgs.ScriptArguments).Keywords)
            {
                results.BeginRow();
                foreach (Keyword keyword in keywords)
                {
                    results.AddData(keyword);
                }
                results.EndRow();
            }
            return results;
        }

        /// <summary>
        /// Dynamic compile to prevent recompile if worklist/medrecords assemblies disappear.
        /// </summary>
        /// <param name="assemblyName">The worklist assembly name.</param>
        /// <param name="type">The type of class.</param>
        /// <returns>The type needed or throws an exception if not found.</returns>
        private static Type getTypeByReflection(string assemblyName, string type)
        {
            // The assembly is loaded from the executing directory at call time; an add-on that is no
            // file of its own is built into this assembly. GetType with throwOnError true throws if
            // the type is missing.
            string path = FilePathUtils.CurrentExecutingDirectory + assemblyName;
            // A file that sits next to the executing assembly is loaded from disk; otherwise the
            // type is looked up in this assembly.
            return (System.IO.File.Exists(path) ? System.Reflection.Assembly.LoadFrom(path) : typeof(KeysetDataAccess).Assembly).GetType(type, true);
        }

        /// <summary>
        /// The filter with the given ID is turned into SQL by a static method loaded by reflection.
        /// An empty or null SQL string gives a results object with no reader.
        /// </summary>
        private KeysetDataResults getExternalResultsWVFilter(Keyset keyset, string primaryValue, long filterID)
        {
            // convert the filter to an sql statement
            string sql = getTypeByReflection(WorkViewNames.WorkViewAssembly, WorkViewNames.WorkviewAnchorClass)
                .GetMethod(WorkViewNames.GetFilterSQLByIDViaReflection).Invoke(null,
                new object[] { _session, filterID, false, false, false, true }) as string;

            if (string.IsNullOrEmpty(sql))
            {
                // if it could not be converted to an SQL expression
                return new KeysetDataResultsWorkviewFilter(_session, keyset, null);
            }

            bool stringAlreadyQuoted = false;
            // A quoted '@primary' is replaced together with its quotes and bound as a string. A
            // bare @primary is bound as a long, so a non-numeric primary value fails in
            // Convert.ToInt64.
            if (sql.Contains("'@primary'"))
            {
                stringAlreadyQuoted = true;
                sql = sql.Replace("'@primary'", "?");
            }
            else
            {
                sql = sql.Replace("@primary", "?");
            }

            KeysetDataResults results = null;
            IDataReader reader = null;
            try
            {
                DataOperation op = NewDataOperation();
                // execute it and put it into a datareader
                reader = op.ExecuteReader(new CompiledOperation(sql, new ParameterInfo[] { new ParameterInfo(stringAlreadyQuoted
                    ? DataType.String : DataType.Long_Integer, 0, stringAlreadyQuoted
                    ? (object)primaryValue : Convert.ToInt64(primaryValue)) }));

                // construct the results
                results = new KeysetDataResultsWorkviewFilter(_session, keyset, reader);
            }
            catch (Exception ex)
            {
                // Errors, including a failed number conversion, are logged, and the result is
                // built with a null reader instead of being thrown.
                ErrorViewerWriter.Write(ex);
                if (reader != null)
                {
                    reader.Dispose();
                }
                results = new KeysetDataResultsWorkviewFilter(_session, keyset, null);
            }

            return results;
        }

        private KeysetDataResults getExternalResultsEIS(Keyset keyset, string primaryValue)
        {
            // A static method with the signature (Session, Keyset, string) is invoked. The "as"
            // cast gives null if it returns anything other than IEnumerable<KeysetData>, and
            // either way the result is wrapped in a KeysetDataResultsListWrapper.
            return new KeysetDataResultsListWrapper(
                getTypeByReflection(EISExternalDataHandlerNames.EISAssembly,
                EISExternalDataHandlerNames.EISAssemblyHandler).GetMethod(
                EISExternalDataHandlerNames.GetExternalAutoFillResults,
                new Type[] { typeof(Session), typeof(Keyset), typeof(string) }).
                Invoke(null, new object[] { _session, keyset, primaryValue }) as IEnumerable<KeysetData>, _session);
        }

        private KeysetDataResults getExternalResultsFromHISOnRamp(Keyset keyset, string primaryValue)
        {
            Type classToReflect = getTypeByReflection(HISOnRampConstants.HISOnRampAssembly, HISOnRampConstants.HISOnRampClass);

            System.Reflection.MethodInfo classLoader = classToReflect.GetMethod(HISOnRampConstants.HISOnRampClassLoader, new Type[] { typeof(string) });
            // The loader is static and takes the datasource name. The object it returns is the
            // instance on which the lookup method below is invoked.
            object loaderObj = classLoader.Invoke(null, new object[] { _session.DataSourceName });

            // Once more, to the function call!
            System.Reflection.MethodInfo methodToReflect = classToReflect.GetMethod(HISOnRampConstants.HISOnRampMethod,
                    new Type[] { typeof(Session), typeof(Keyset), typeof(string) });

            return new KeysetDataResultsListWrapper(methodToReflect.Invoke(loaderObj, new object[] { _session, keyset, primaryValue }) as IEnumerable<KeysetData>, _session);
        }

        internal KeysetDataResults GetResultsChartBasedKeyset(Keyset keyset, KeywordList secondaryValues, bool useWildCards, bool ignoreSecurity)
        {
            // Searches chart-based keysets with the secondary values. The method is chosen by its
            // parameter types, so this call selects the KeywordList overload.
            return new KeysetDataResultsListWrapper(
                getTypeByReflection(MedicalRecordsNames.MedicalRecordsAssembly, MedicalRecordsNames.ChartMetaData).GetMethod(
                MedicalRecordsNames.GetChartBasedKeysets, new Type[] { typeof(Session), typeof(Keyset), typeof(KeywordList), typeof(bool), typeof(bool) }).
                Invoke(null, new object[] { _session, keyset, secondaryValues, useWildCards, ignoreSecurity }) as IEnumerable<KeysetData>, _session);
        }

        internal KeysetDataResults GetResultsChartBasedKeyset(Keyset keyset, long keysetdataID)
        {
            // Uses the same method name as the search above, but the long parameter type selects
            // the overload that looks up a single row by ID.
            return new KeysetDataResultsListWrapper(
                getTypeByReflection(MedicalRecordsNames.MedicalRecordsAssembly, MedicalRecordsNames.ChartMetaData).GetMethod(
                MedicalRecordsNames.GetChartBasedKeysets, new Type[] { typeof(Session), typeof(Keyset), typeof(long) }).
                Invoke(null, new object[] { _session, keyset, keysetdataID }) as IEnumerable<KeysetData>, _session);
        }

        internal KeysetDataResults GetResultsMedicalRecordBasedKeyset(Keyset keyset, KeywordList secondaryValues, bool useWildCards)
        {
            // A medical-record-based search; wildcards are passed through, but no ignore-security
            // flag is passed.
            return new KeysetDataResultsListWrapper(
                getTypeByReflection(MedicalRecordsNames.MedicalRecordsAssembly, MedicalRecordsNames.ChartMetaData).GetMethod(
                MedicalRecordsNames.GetMedicalRecordBasedKeysets, new Type[] { typeof(Session), typeof(Keyset), typeof(KeywordList), typeof(bool) }).
                Invoke(null, new object[] { _session, keyset, secondaryValues, useWildCards }) as IEnumerable<KeysetData>, _session);
        }

        internal KeysetDataResults GetResultsMedicalRecordBasedKeyset(Keyset keyset, long keysetdataID)
        {
            // Single-row lookup by ID for medical-record-based keysets, with the overload chosen
            // by the long parameter.
            return new KeysetDataResultsListWrapper(
                getTypeByReflection(MedicalRecordsNames.MedicalRecordsAssembly, MedicalRecordsNames.ChartMetaData).GetMethod(
                MedicalRecordsNames.GetMedicalRecordBasedKeysets, new Type[] { typeof(Session), typeof(Keyset), typeof(long) }).
                Invoke(null, new object[] { _session, keyset, keysetdataID }) as IEnumerable<KeysetData>, _session);
        }

        internal KeysetDataResults GetResultsMasterPatientIndexBasedKeyset(Keyset keyset, KeywordList secondaryValues, bool useWildCards)
        {
            // A master-patient-index-based search, with the same parameter shape as the
            // medical-record search.
            return new KeysetDataResultsListWrapper(
                getTypeByReflection(MedicalRecordsNames.MedicalRecordsAssembly, MedicalRecordsNames.ChartMetaData).GetMethod(
                MedicalRecordsNames.GetMasterPatientIndexBasedKeysets, new Type[] { typeof(Session), typeof(Keyset), typeof(KeywordList), typeof(bool) }).
                Invoke(null, new object[] { _session, keyset, secondaryValues, useWildCards }) as IEnumerable<KeysetData>, _session);
        }

        internal KeysetDataResults GetResultsMasterPatientIndexBasedKeyset(Keyset keyset, long keysetdataID)
        {
            // Single-row lookup by ID for master-patient-index-based keysets.
            return new KeysetDataResultsListWrapper(
                getTypeByReflection(MedicalRecordsNames.MedicalRecordsAssembly, MedicalRecordsNames.ChartMetaData).GetMethod(
                MedicalRecordsNames.GetMasterPatientIndexBasedKeysets, new Type[] { typeof(Session), typeof(Keyset), typeof(long) }).
                Invoke(null, new object[] { _session, keyset, keysetdataID }) as IEnumerable<KeysetData>, _session);
        }

        internal long GetChartBasedKeysetResultCount(Keyset keyset, KeywordList secondaryValues, bool useWildCards)
        {
            // The invoked method's result is read as long?; null, or any value that is not a long,
            // gives 0.
            long? count = getTypeByReflection(MedicalRecordsNames.MedicalRecordsAssembly, MedicalRecordsNames.ChartMetaData).GetMethod(
                MedicalRecordsNames.GetChartBasedKeysetsCount, new Type[] { typeof(Session), typeof(Keyset), typeof(KeywordList), typeof(bool) }).
                Invoke(null, new object[] { _session, keyset, secondaryValues, useWildCards }) as long?;

            return count.HasValue ? (long)count : 0;
        }

        internal long GetMedicalRecordBasedKeysetResultCount(Keyset keyset, KeywordList secondaryValues, bool useWildCards)
        {
            // Same count handling as the chart-based count, using the medical-record count method.
            long? count = getTypeByReflection(MedicalRecordsNames.MedicalRecordsAssembly, MedicalRecordsNames.ChartMetaData).GetMethod(
                MedicalRecordsNames.GetMedicalRecordBasedKeysetsCount, new Type[] { typeof(Session), typeof(Keyset), typeof(KeywordList), typeof(bool) }).
                Invoke(null, new object[] { _session, keyset, secondaryValues, useWildCards }) as long?;

            return count.HasValue ? (long)count : 0;
        }

        internal long GetMasterPatientIndexBasedKeysetResultCount(Keyset keyset, KeywordList secondaryValues, bool useWildCards)
        {
            // Same count handling, using the master-patient-index count method.
            long? count = getTypeByReflection(MedicalRecordsNames.MedicalRecordsAssembly, MedicalRecordsNames.ChartMetaData).GetMethod(
                MedicalRecordsNames.GetMasterPatientIndexBasedKeysetsCount, new Type[] { typeof(Session), typeof(Keyset), typeof(KeywordList), typeof(bool) }).
                Invoke(null, new object[] { _session, keyset, secondaryValues, useWildCards }) as long?;

            return count.HasValue ? (long)count : 0;
        }

        /// <summary>
        /// Throws when this instance was built without a session; otherwise the session is attached
        /// to the session state.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            Guard.VerifyArgumentNotNull(_session, "Session");
            obj.SessionObject = _session;
        }

        #region Reflection Constants

        /// <summary>
        /// Assembly, type and method names that are resolved by reflection at call time. They have
        /// to match the members of those assemblies exactly, because GetType throws for an unknown
        /// type and GetMethod returns null for an unknown method.
        /// </summary>
        private sealed class WorkViewNames
        {
            internal static readonly string WorkViewAssembly = "Meldanix.Core.Workview.dll";
            internal static readonly string WorkviewAnchorClass = "Meldanix.Core.Workview.LegacyWorkView";
            internal static readonly string GetFilterSQLByIDViaReflection = "GetFilterSQLByIDViaReflection";
        }

        /// <summary>
        /// The ChartMetaData type provides all of the chart, medical-record and
        /// master-patient-index methods, both the searches and the counts.
        /// </summary>
        private sealed class MedicalRecordsNames
        {
            internal static readonly string MedicalRecordsAssembly = "Meldanix.Core.MedicalRecords.dll";
            internal static readonly string ChartMetaData = "Meldanix.Core.MedicalRecords.ChartMetaData";
            internal static readonly string GetMedicalRecordBasedKeysets = "GetMedicalRecordBasedKeysets";
            internal static readonly string GetChartBasedKeysets = "GetChartBasedKeysets";
            internal static readonly string GetMasterPatientIndexBasedKeysets = "GetMasterPatientIndexBasedKeysets";
            internal static readonly string GetMedicalRecordBasedKeysetsCount = "GetMedicalRecordBasedKeysetsCount";
            internal static readonly string GetChartBasedKeysetsCount = "GetChartBasedKeysetsCount";
            internal static readonly string GetMasterPatientIndexBasedKeysetsCount = "GetMasterPatientIndexBasedKeysetsCount";
        }

        #endregion
    }
}
