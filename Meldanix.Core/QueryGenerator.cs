/*
 * Writes the SQL for a query into a caller-supplied StringBuilder and returns the parameters
 * gathered while writing it. Generate may first merge the user's security keywords into the query
 * keywords. It then asks the description builder for clause descriptions and turns each one into a
 * QueryElementSet by running the registered element builders. Each set becomes one SELECT ... FROM
 * ... WHERE [GROUP BY] component, and components are joined with UNION ALL. Workflow clauses are
 * emitted again in two extra passes, and an ORDER BY plus an optional Oracle ROWNUM wrapper close
 * the statement. Element builders must be registered through QueryElementBuilders before Generate
 * runs.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// The new() constraint exists because the constructor creates the description builder itself
    /// and then hands it the shared session and state through Initialize.
    /// </summary>
    internal class QueryGenerator<TqueryClauseDescriptionBuilder>
        where TqueryClauseDescriptionBuilder : QueryClauseDescriptionBuilder, new()
    {
        /// <summary>
        /// The generator state wraps the same QueryState and receives the options. The description
        /// builder is initialized with all three objects, so the clause descriptions and the
        /// element builders later read and write one shared state.
        /// </summary>
        internal QueryGenerator(Session session, QueryState state, QueryGeneratorOptions options)
        {
            _session = session;
            _queryState = state;
            _generatorState = new QueryGeneratorState(state);
            _generatorState.Options = options;

            _descriptionBuilder = new TqueryClauseDescriptionBuilder();
            _descriptionBuilder.Initialize(session, state, _generatorState);
        }

        /// <summary>
        /// Appends the full statement to queryString and returns the parameters from
        /// _generatorState. Their order matches the order in which the elements appended "?"
        /// placeholders. A second call does not add security keywords again, because
        /// addSecurityKeywords checks the SecurityKeywordsAdded flag on the query state.
        /// </summary>
        internal List<Meldanix.Data.ParameterInfo> Generate(StringBuilder queryString)
        {
            // The IgnoreSecurityKeywords option skips the merge entirely, so the query keywords
            // stay exactly as the caller built them.
            if (FlagUtility.IsFlagSet(_generatorState.Options, QueryGeneratorOptions.IgnoreSecurityKeywords) == false)
            {
                addSecurityKeywords();
            }

            Meldanix.Data.DatabaseProvider dbType = Meldanix.Data.Database.OnBaseDatabase.GetDatabaseProvider(_session.DataSourceName);
            _generatorState.Builder = queryString;
            // On Oracle with a row limit, the statement is opened as a subquery. createOrderBy
            // closes it with ") WHERE ROWNUM <= n" under the same three conditions, so the two
            // checks must stay identical. Count queries are excluded because they return a single
            // row.
            if (_queryState.MaxResults > 0 && dbType == Meldanix.Data.DatabaseProvider.Oracle && FlagUtility.IsFlagSet(_generatorState.Options, QueryGeneratorOptions.Count) == false)
            {
                _generatorState.Builder.Append("SELECT * FROM (");
            }

            // Each description becomes at most one UNION ALL component in the loop below. A
            // description whose element set comes back null is skipped without output.
            List<QueryClauseDescription> descList = _descriptionBuilder.GenerateClauseDescriptions();

            QueryElementSet elements = null;
            // Only the last non-null set survives here, and createOrderBy computes column ordinals
            // from it. If every clause yields null, createOrderBy receives null and only closes
            // the Oracle wrapper.
            QueryElementSet generatedElements = null; // If this is not null after the loop, we want that generated elements

            bool isFirstUnionComponent = true;
            // Once a workflow element has been seen, the Any check is skipped for the remaining
            // clauses.
            bool containsWorkflow = false; //used to check if we need to run it multiple times to get workflow items in memory

            foreach (QueryClauseDescription desc in descList)
            {
                // Aliases are cleared per component so that CanAddAlias checks in element FROM
                // clauses start fresh. Without this, a table written in an earlier UNION component
                // would be left out of later ones.
                _generatorState.ClearAliases();
                elements = generateQueryElementsForClause(desc);
                if (elements != null)
                {
                    if (containsWorkflow == false)
                    {
                        // The comparison is by exact runtime type, so an instance of a subclass of
                        // WorkflowQueryElement would not count here.
                        containsWorkflow = elements.Any(e => e.GetType() == typeof(WorkflowQueryElement));
                    }

                    generatedElements = elements; // we want to use this eventually to create the order by with

                    if (isFirstUnionComponent)
                    {
                        isFirstUnionComponent = false;
                    }
                    else
                    {
                        // The separator goes between components only, never before the first one.
                        // UNION ALL keeps duplicate rows that arise across components.
                        _generatorState.Builder.Append("\n\nUNION ALL\n\n");
                    }
                    createClauseSQLFromQueryElements(desc, elements);
                }
            }
            if (containsWorkflow)
            {
                // Pass 0 rebuilds workflow clauses with InnerJoinItemLC, and pass 1 with
                // InnerJoinWorkItemLC. Each workflow clause therefore appears three times in the
                // UNION: once from the first loop and once per pass.
                for (int i = 0; i < 2; i++)
                {
                    WorkflowQueryElement.WorkflowQueryElementType type;
                    if (i == 0)
                    {
                        type = WorkflowQueryElement.WorkflowQueryElementType.InnerJoinItemLC;
                    }
                    else
                    {
                        type = WorkflowQueryElement.WorkflowQueryElementType.InnerJoinWorkItemLC;
                    }
                    foreach (QueryClauseDescription desc in descList)
                    {
                        _generatorState.ClearAliases();
                        // The element builders run again for each clause, so every re-emitted
                        // component writes its own placeholders and adds its own parameters.
                        elements = generateQueryElementsForClause(desc);
                        if (elements != null)
                        {
                            // we only want to do workflow clauses
                            if (elements.Any(e => e.GetType() == typeof(WorkflowQueryElement)))
                            {
                                // A fresh set is built on the same primary element, and the
                                // original elements are copied in order. This keeps the column
                                // layout aligned with the first-loop component.
                                var t = new QueryElementSet(elements.PrimaryElement);
                                generatedElements = elements; // we want to use this eventually to create the order by with
                                WorkflowQueryElement workflow = null;
                                WorkflowQueueQueryElement workflowQueue = null;
                                // Each WorkflowQueryElement is replaced by a new one of the pass
                                // type. A queue element is tied to the most recent replacement, or
                                // gets its own new workflow inserted just ahead of it if none has
                                // been seen yet. All other elements are copied unchanged.
                                foreach (IQueryElement qe in elements)
                                {
                                    if (qe.GetType() == typeof(WorkflowQueryElement))
                                    {
                                        workflow = new WorkflowQueryElement(type);
                                        t.Add(workflow);
                                    }
                                    else if (qe.GetType() == typeof(WorkflowQueueQueryElement) && workflow != null)
                                    {
                                        workflowQueue = new WorkflowQueueQueryElement(workflow);
                                        t.Add(workflowQueue);
                                    }
                                    else if (qe.GetType() == typeof(WorkflowQueueQueryElement) && workflow == null)
                                    {
                                        workflow = new WorkflowQueryElement(type);
                                        workflowQueue = new WorkflowQueueQueryElement(workflow);
                                        t.Add(workflow);
                                        t.Add(workflowQueue);
                                    }
                                    else
                                    {
                                        t.Add(qe);
                                    }
                                }
                                elements = t;
                                generatedElements = elements; // we want to use this eventually to create the order by with
                                if (isFirstUnionComponent)
                                {
                                    isFirstUnionComponent = false;
                                }
                                else
                                {
                                    _generatorState.Builder.Append("\n\nUNION ALL\n\n");
                                }
                                createClauseSQLFromQueryElements(desc, elements);
                            }
                        }
                    }
                }
            }
            // The ORDER BY follows all UNION components, so it sorts the combined result, and the
            // Oracle subquery is closed inside this call.
            createOrderBy(generatedElements);

            return _generatorState.GetParameters();
        }

        /// <summary>
        /// Merges the current user's security keywords into QueryKeywords and then sets
        /// SecurityKeywordsAdded. The first pass counts eligible keywords per keyword type, and the
        /// second pass adds a QueryKeyword for every type that is still counted.
        /// </summary>
        private void addSecurityKeywords()
        {
            //Don't do anything if the keywords have already been added
            if (_queryState.SecurityKeywordsAdded)
            {
                return;
            }

            //If we can't add them this time, don't put in the flag that says we have
            if (!_queryState.CanAddSecurityKeywords)
            {
                return;
            }

            SystemProperties props = SystemProperties.GetSystemProperties(_session.DataSourceName);
            // When this property is off, NotEqual keywords are neither counted nor added. Any type
            // with more than one keyword is also dropped. Example: two Equal keywords of type 7
            // and one of type 9 give counts {7:2, 9:1}, so only the type 9 keyword reaches the
            // query.
            bool timeSecurityKeywords = props.QueryTimeSecurityKeywords;
            Dictionary<long, long> keywordCounts = new Dictionary<long, long>();
            InstitutionQueryElement institutionElement = null;

            //Loop through the carids
            foreach (SecurityKeyword secKey in User.GetSecurityKeywords(_session, SecurityKeywordType.SecurityKeyword))
            {
                // Keywords of type ID 54 are handled separately when the institution level is
                // PartialInstitution and the query is KeyGroupWithKeywords. For users who are not
                // super users, they all go into one InstitutionQueryElement added to
                // CustomElements, and they are never counted.
                if ((secKey.OperatorFlags != SecurityKeywordOperator.NotEqual) || timeSecurityKeywords)
                {
                    //Let's break down the carids into kwtypes so we know if we need to do any OR operations
                    if ((secKey.KeywordTypeID == 54) && (props.InstitutionLevel == InstitutionLevel.PartialInstitution) && (_queryState.QueryType == Meldanix.Keywords.KeyQueryType.KeyGroupWithKeywords))
                    {
                        if (!_session.User.IsSuperUser)
                        {
                            QueryKeyword kw = new QueryKeyword(_session,
                                                                        secKey.Keyword,
                                                                        Meldanix.Keywords.KeywordOperator.Equal,
                                                                        Meldanix.Keywords.KeywordRelation.And,
                                                                        Meldanix.Keywords.KeyQueryType.KeyGroupWithKeywords);
                            if (institutionElement == null)
                            {
                                institutionElement = new InstitutionQueryElement();
                                _queryState.CustomElements.Add(institutionElement);
                            }
                            institutionElement.AddInstitutionKeyword(kw);
                        }
                    }
                    else
                    {
                        // The entry is read and written back because a long in a dictionary cannot
                        // be incremented in place. The first keyword of a type starts its count at
                        // 1.
                        long kwCounts = 0;
                        if (keywordCounts.TryGetValue(secKey.KeywordTypeID, out kwCounts))
                        {
                            kwCounts++;
                            keywordCounts[secKey.KeywordTypeID] = kwCounts;
                        }
                        else
                        {
                            keywordCounts.Add(secKey.KeywordTypeID, 1);
                        }
                    }
                }
            }

            if (!timeSecurityKeywords)
            {
                // Keys are collected first and removed afterwards because a Dictionary cannot be
                // modified while it is being enumerated.
                List<long> removeKeys = new List<long>();

                foreach (KeyValuePair<long, long> kvp in keywordCounts)
                {
                    if (kvp.Value > 1)
                    {
                        removeKeys.Add(kvp.Key);
                    }
                }
                foreach (long removeKey in removeKeys)
                {
                    keywordCounts.Remove(removeKey);
                }
            }

            // The keywords are fetched a second time. Only types that survived the counting pass
            // get entries, which also excludes the type 54 keywords that were routed to the
            // institution element.
            foreach (SecurityKeyword secKey in User.GetSecurityKeywords(_session, SecurityKeywordType.SecurityKeyword))
            {
                long kwCounts = 0;
                if (keywordCounts.TryGetValue(secKey.KeywordTypeID, out kwCounts))
                {
                    //If timeSecurityKeywords is on, skip over keywords that are "not=" since we can't do things like "kw1>=kw1"
                    if (((secKey.OperatorFlags != SecurityKeywordOperator.NotEqual) || timeSecurityKeywords))
                    {
                        //Have to use a clone here so as to not muck with the keyword in the CarID
                        Meldanix.Common.Core.Keywords.Keyword kw = Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(_session, secKey.Keyword.KeywordType);
                        kw.CopyValueFrom(secKey.Keyword);
                        // Equal keywords are ANDed into the query. NotEqual keywords become
                        // NotEqual with an Or relation.
                        Meldanix.Keywords.KeywordOperator op = Meldanix.Keywords.KeywordOperator.Equal;
                        Meldanix.Keywords.KeywordRelation rel = Meldanix.Keywords.KeywordRelation.And;
                        if (secKey.OperatorFlags == SecurityKeywordOperator.NotEqual)
                        {
                            op = Meldanix.Keywords.KeywordOperator.NotEqual;
                            rel = Meldanix.Keywords.KeywordRelation.Or;
                        }


                        QueryKeyword qKw = new QueryKeyword(_session, kw, op, rel, _queryState.QueryType);
                        // The SecurityKeyword flag marks the entry as one added by this method
                        // rather than by the user.
                        qKw.SecurityKeyword = true;


                        //Place the security keywords where the user expects for != lowest index - for ==, last index
                        //Need to find if the kwtype has been added yet - then place accordingly

                        QueryKeyword ksecurity = null;
                        // For non-NotEqual keywords the scan keeps going through the first
                        // contiguous run of this type, so ksecurity ends on the run's last entry.
                        // For NotEqual it stops at the run's first entry. Example: with [A5, B5,
                        // C8] and type 5, Equal yields B and NotEqual yields A.
                        foreach (QueryKeyword key in _queryState.QueryKeywords)
                        {
                            if (key.Keyword.KeywordType.ID == secKey.KeywordTypeID)
                            {
                                ksecurity = key;
                                if (secKey.OperatorFlags != SecurityKeywordOperator.NotEqual)
                                {
                                    continue;
                                }
                                //otherwise it is not equal and we want to add the new query
                                else
                                {
                                    break;
                                }
                            }
                            else if (ksecurity != null) //we have found one then come back
                            {
                                break;
                            }
                        }

                        // If no query keyword has this type yet, the security keyword is appended
                        // at the end.
                        if (ksecurity == null)
                        {
                            _queryState.QueryKeywords.Add(qKw);
                        }
                        else
                        {
                            //lets find out if the keyword is in the query already, if it is don't add it
                            bool found = false;
                            // found becomes true when any existing entry matches by the comparison
                            // below. In that case the security keyword is not inserted.
                            foreach (QueryKeyword qK in _queryState.QueryKeywords)
                            {
                                if (qKw.Keyword.Value == qK.Keyword && qKw.Operator == qK.Operator && qKw.Relation == qK.Relation)
                                {
                                    found = true;
                                }
                            }

                            if (!found)
                            {
                                //find the index of the kwtype add the query there
                                int index = 0;
                                // An operator flag value of 0 inserts right after ksecurity
                                // (LastIndexOf + 1). Any other value inserts at ksecurity's own
                                // index, ahead of it. Example: with ksecurity at index 1, the
                                // first case inserts at 2 and the second at 1.
                                if ((long)secKey.OperatorFlags == 0)
                                {
                                    index = _queryState.QueryKeywords.LastIndexOf(ksecurity);
                                    index++;
                                }
                                else
                                {
                                    index = _queryState.QueryKeywords.IndexOf(ksecurity);
                                }
                                _queryState.QueryKeywords.Insert(index, qKw);
                            }
                        }
                    }
                }
            }
            // This is reached only when CanAddSecurityKeywords was true, so a refused attempt
            // leaves the flag clear and a later call can try again.
            _queryState.SecurityKeywordsAdded = true;
        }

        /// <summary>
        /// Uses the query state's primary element when it has one, otherwise creates one for this
        /// description. The result is null when no primary element exists or when any builder
        /// rejects the clause.
        /// </summary>
        private QueryElementSet generateQueryElementsForClause(QueryClauseDescription desc)
        {
            IQueryElement primaryElement = _queryState.PrimaryElement;
            if (primaryElement == null)
            {
                primaryElement = _queryState.CreatePrimaryQueryElement(_session, desc);
            }

            if (primaryElement == null)
            {
                // If this is null, it means that the query was an intersection and one of the folders no longer exists
                return null;
            }

            QueryElementSet elementSet = new QueryElementSet(primaryElement);

            // A file type filter is added only when the query names at least one file type.
            if (_queryState.FileTypes.Count > 0)
            {
                elementSet.Add(new FileTypeQueryElement());
            }

            // Builders run in registration order and each may add elements to the set. The first
            // one that returns true stops the loop, so later builders never see that clause.
            foreach (IQueryElementBuilder builder in _elementBuilders)
            {
                if (builder.Build(_session, desc, _queryState, _generatorState, elementSet))
                {
                    // If this is true, it means that a builder decided that this query is no longer valid
                    return null;
                }
            }

            return elementSet;
        }

        /// <summary>
        /// Emits one SELECT component: hint, column list, FROM, WHERE and optionally GROUP BY.
        /// Separators are appended speculatively and cut back off the StringBuilder by length
        /// whenever an element writes nothing.
        /// </summary>
        private void createClauseSQLFromQueryElements(QueryClauseDescription desc, QueryElementSet elements)
        {
            // Clause Clearing is when you are added a new clause to the current clause set.
            // This begins a new SQL UNION statement
            IQueryElement primaryElement = elements.PrimaryElement;

            bool selectHasColumns = false;
            Meldanix.Data.DatabaseProvider dbType = Meldanix.Data.Database.OnBaseDatabase.GetDatabaseProvider(_session.DataSourceName);
            _generatorState.Builder.Append("SELECT ");
            if (_queryState.QueryType == Keywords.KeyQueryType.KeyGroupWithKeywords)
            {
                if (Meldanix.Data.Database.OnBaseDatabase.GetDatabaseProvider(_session.DataSourceName) == Meldanix.Data.DatabaseProvider.Oracle)
                {
                    SystemProperties sysProps = SystemProperties.GetSystemProperties(_session.DataSourceName);
                    if (!sysProps.IgnoreOracleQueryHint)
                    {
                        // Be careful adding hints here - at the time of writing, this was necessary
                        // because if you were querying AND'ing two keyword types with no other query criteria ---
                        // this, for the case at the time one being item name like "asdf%" and item type number eq "19",
                        // would get run in memory and would take a ton of time and never finish. If you added any more selection 
                        // criteria it would only take like 300 ms. I found that this needed to be done because the optimizer 
                        // would try to use the keyword indexes here and get ALL the type 19 items in memory. By using the 
                        // ITEMDATA.ITEMDATE column, it appears to forces using the ITEMDATA table indexes, and returns in 0.3 sec total.
                        DocumentQueryState dqs = _queryState as DocumentQueryState;
                        // Hints apply only when the query state is a DocumentQueryState. Oracle
                        // reads a hint only when it directly follows SELECT, which is why it is
                        // appended before COUNT, DISTINCT or any column.
                        if (dqs != null)
                        {
                            DocumentQueryState.QueryFlags qf = dqs.GetQueryFlagsForClause(desc);
                            if (FlagUtility.IsFlagSet(qf, DocumentQueryState.QueryFlags.KeyItem) || FlagUtility.IsFlagSet(qf, DocumentQueryState.QueryFlags.KeyTable))
                            {
                                _generatorState.Builder.Append(" /*+ FIRST_ROWS INDEX(itd ITEMDATA9) */ ");
                            }
                            else
                            {
                                _generatorState.Builder.Append(" /*+ INDEX_DESC(itd ITEMDATA10) */ ");
                            }
                        }
                    }
                }
            }

            // The count form selects a single column. Example: alias "a" and count column "c" give
            // "COUNT(a.c)", or "COUNT(DISTINCT a.c)" with the Distinct option. An empty alias
            // gives "COUNT(c)" with no dot.
            if (FlagUtility.IsFlagSet(_generatorState.Options, QueryGeneratorOptions.Count))
            {
                _generatorState.Builder.Append("COUNT(");
                if (FlagUtility.IsFlagSet(_generatorState.Options, QueryGeneratorOptions.Distinct))
                {
                    _generatorState.Builder.Append("DISTINCT ");
                }

                _generatorState.Builder.Append(primaryElement.Alias);
                if (primaryElement.Alias.Length > 0)
                {
                    _generatorState.Builder.Append('.');
                }
                _generatorState.Builder.Append(primaryElement.CountColumn).Append(")");
                selectHasColumns = true;

                //Necessary for some query element to figure out what to name their columns
                elements.SetContext(desc);
            }
            else
            {
                if (FlagUtility.IsFlagSet(_generatorState.Options, QueryGeneratorOptions.Distinct))
                    _generatorState.Builder.Append("DISTINCT ");

                // SQL Server limits rows with TOP. Oracle uses the ROWNUM wrapper opened in
                // Generate, and no other provider gets a limit here.
                if (_queryState.MaxResults > 0 && dbType == Meldanix.Data.DatabaseProvider.SqlServer)
                {
                    _generatorState.Builder.Append("TOP(" + _queryState.MaxResults + ") ");
                }

                //Necessary for some query element to figure out what to name their columns
                elements.SetContext(desc);

                // Columns come from the primary element first and then from each element in set
                // order. getSortColumnForSortAttribute walks the elements in the same order to
                // compute ORDER BY ordinals, so the two orders must match.
                addSelectColumns(elements.PrimaryElement, desc, ref selectHasColumns);
                foreach (IQueryElement elem in elements)
                {
                    addSelectColumns(elem, desc, ref selectHasColumns);
                }
            }

            //Generate the FROM clause
            _generatorState.Builder.Append(" FROM ");
            // Elements that join to the primary are written first, separated by a space, so their
            // join text directly follows the primary's table. Comma-listed tables are written
            // afterwards.
            bool fromHasTables = primaryElement.GetFromClause(_generatorState, desc);

            foreach (IQueryElement elem in elements)
            {
                if (elem.JoinToPrimary)
                {
                    bool fromComma = false;
                    if (fromHasTables)
                    {
                        _generatorState.Builder.Append(" ");
                        fromComma = true;
                    }
                    if (elem.GetFromClause(_generatorState, desc))
                    {
                        fromHasTables = true;
                    }
                    else if (fromComma)
                    {
                        // Only the single space separator is removed here, and only when the
                        // element wrote nothing.
                        _generatorState.Builder.Remove(_generatorState.Builder.Length - 1, 1);
                    }
                }
            }

            foreach (IQueryElement elem in elements)
            {
                if (elem.JoinToPrimary == false)
                {
                    bool fromComma = false;
                    if (fromHasTables)
                    {
                        _generatorState.Builder.Append(", ");
                        fromComma = true;
                    }
                    if (elem.GetFromClause(_generatorState, desc))
                    {
                        fromHasTables = true;
                    }
                    else if (fromComma)
                    {
                        // The two-character ", " is removed when the element wrote no table.
                        _generatorState.Builder.Remove(_generatorState.Builder.Length - 2, 2);
                    }
                }
            }

            //Gen the WHERE clause
            _generatorState.Builder.Append(" WHERE ");
            // Conditions are joined with " AND ", which is 5 characters. An element that writes
            // nothing gets those 5 characters trimmed off again.
            bool whereHasClauses = primaryElement.GetWhereClause(_generatorState, desc);

            foreach (IQueryElement elem in elements)
            {
                bool whereParen = false;
                if (whereHasClauses)
                {
                    _generatorState.Builder.Append(" AND ");
                    whereParen = true;
                }
                if (elem.GetWhereClause(_generatorState, desc))
                {
                    whereHasClauses = true;
                }
                else if (whereParen)
                {
                    _generatorState.Builder.Remove(_generatorState.Builder.Length - 5, 5);
                }
            }

            if (whereHasClauses == false)
            {
                // With no condition at all, the 7-character " WHERE " is removed, so the component
                // ends after FROM.
                _generatorState.Builder.Remove(_generatorState.Builder.Length - 7, 7);
            }

            // selectHasColumns is reused as the separator flag for the GROUP BY list. It is reset
            // first so the first group column gets no leading comma.
            if (isGroupByClauseNeeded())
            {
                //Gen the group by
                selectHasColumns = false;
                _generatorState.Builder.Append(" GROUP BY ");
                addGroupByColumns(elements.PrimaryElement, desc, ref selectHasColumns);
                foreach (IQueryElement elem in elements)
                {
                    addGroupByColumns(elem, desc, ref selectHasColumns);
                }
                if (!selectHasColumns)
                {
                    // addGroupByColumns overwrites the flag on every column. If the last call
                    // wrote nothing after a ", " was appended, that dangling separator is stripped
                    // here.
                    if (_generatorState.Builder.ToString().EndsWith(", "))
                    {
                        _generatorState.Builder.Remove(_generatorState.Builder.Length - 2, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Appends an element's select columns, writing ", " before each column once anything has
        /// been added. The flag is shared by reference across all elements of the clause.
        /// </summary>
        private void addSelectColumns(IQueryElement elem, QueryClauseDescription desc, ref bool added)
        {
            long columnCount = elem.SelectColumnCount;

            // With SubSelectSQL, an element contributes at most one column, and only if it has a
            // display column. Elements without one contribute nothing and set the shared flag to
            // false.
            if (FlagUtility.IsFlagSet(_generatorState.Options, QueryGeneratorOptions.SubSelectSQL))
            {
                if (elem.ContainsDisplayColumn == false)
                {
                    added = false;
                    return;
                }
                else
                {
                    columnCount = 1;
                }
            }

            for (int i = 0; i < columnCount; i++)
            {
                if (added)
                {
                    _generatorState.Builder.Append(", ");
                }
                if (elem.GetSelectClauseColumn(_generatorState, desc, (long)i))
                {
                    added = true;
                }
            }
        }

        /// <summary>
        /// Returns on the first Attribute display item whose token needs grouping. The result is
        /// false when there are no display items.
        /// </summary>
        private bool isGroupByClauseNeeded()
        {
            // Only need a group by clause if one of the display items is an attribute that is included in
            // the group by query element.
            foreach (QueryDisplayItem item in _queryState.DisplayItems)
            {
                if (item.Type == DisplayItemTokenType.Attribute)
                {
                    if (QueryDisplayItem.IsGroupByClauseNeeded(item.TokenValue))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike addSelectColumns, added takes the result of each column call, so it reflects only
        /// the most recent column.
        /// </summary>
        private void addGroupByColumns(IQueryElement elem, QueryClauseDescription desc, ref bool added)
        {
            long columnCount = elem.SelectColumnCount;

            for (int i = 0; i < columnCount; i++)
            {
                if (added)
                {
                    _generatorState.Builder.Append(", ");
                }
                // building an array of fields to include in the group by clause
                added = elem.GetGroupByClauseColumn(_generatorState, desc, (long)i);
            }
        }

        /// <summary>
        /// Computes the 1-based select ordinal of the column for item. Column counts of elements
        /// that do not hold the item are summed, then the owning element's own position is added.
        /// Example: primary has 3 columns, the next element reports position 2, so the result is 5.
        /// 0 means no element holds it.
        /// </summary>
        private long getSortColumnForSortAttribute(QueryElementSet elements, QueryDisplayItem item)
        {
            long index = 0;

            if (getSortColumnForSortAttribute(ref index, elements.PrimaryElement, item))
            {
                return index;
            }

            foreach (IQueryElement elem in elements)
            {
                if (getSortColumnForSortAttribute(ref index, elem, item))
                {
                    return index;
                }
            }
            // Needed so that we don't get a bad sql error from oracle when doing a static folder intersection with a keyword number sort
            return 0;
        }

        /// <summary>
        /// GetSortItemColumn returns the item's 1-based position within this element's columns, or
        /// 0 when absent. On a miss, the element's full column count is added to the running base.
        /// </summary>
        private bool getSortColumnForSortAttribute(ref long indexBase, IQueryElement elem, QueryDisplayItem item)
        {
            long index = elem.GetSortItemColumn(item);
            if (index > 0)
            {
                indexBase += index;
                return true;
            }
            indexBase += elem.SelectColumnCount;
            return false;
        }

        /// <summary>
        /// Appends the ORDER BY, records each display item's column index, and closes the Oracle
        /// ROWNUM wrapper. Ordinals come from the last emitted element set, so they fit the whole
        /// UNION only when every component lays out its columns the same way.
        /// </summary>
        private void createOrderBy(QueryElementSet elements)
        {
            Meldanix.Data.DatabaseProvider dbType = Meldanix.Data.Database.OnBaseDatabase.GetDatabaseProvider(_session.DataSourceName);
            // Count queries and runs with no generated set need no ordering. On Oracle, the
            // wrapper still has to be closed unless this is a count.
            if (FlagUtility.IsFlagSet(_generatorState.Options, QueryGeneratorOptions.Count) || elements == null)
            {
                if (_queryState.MaxResults > 0 && FlagUtility.IsFlagSet(_generatorState.Options, QueryGeneratorOptions.Count) == false && dbType == Meldanix.Data.DatabaseProvider.Oracle)
                {
                    _generatorState.Builder.AppendFormat(") WHERE ROWNUM <= {0}", _queryState.MaxResults.ToString());
                }
                return;
            }

            IQueryElement primaryElement = elements.PrimaryElement;
            if (primaryElement == null)
            {
                return;
            }

            bool sortParamAdded = false;
            bool allowSort = FlagUtility.IsFlagSet(_generatorState.Options, QueryGeneratorOptions.AllowSort);
            if (allowSort)
            {
                // With sorting allowed, items are put in sort-index order so the ORDER BY terms
                // follow it. The display order is restored near the end of this method.
                _queryState.DisplayItems.Sort(QueryDisplayItem.CompareBySortIndex);
            }
            foreach (QueryDisplayItem item in _queryState.DisplayItems)
            {
                long index = getSortColumnForSortAttribute(elements, item);
                // Every display item gets a zero-based column index, whether or not sorting is
                // allowed. An item no element holds gets -1.
                item.Index = index - 1;

                if (allowSort && item.Sort && index > 0)
                {
                    if (sortParamAdded)
                    {
                        _generatorState.Builder.Append(", ");
                    }
                    else
                    {
                        _generatorState.Builder.Append(" ORDER BY ");
                    }
                    sortParamAdded = true;

                    // Ordinals are used instead of column names because the ORDER BY follows a
                    // UNION ALL, where positions refer to the combined result.
                    _generatorState.Builder.Append(index);

                    if (item.SortOrder == Meldanix.DisplayItemOrder.Descending)
                    {
                        _generatorState.Builder.Append(" DESC");
                    }
                }
            }

            if (sortParamAdded == false)
            {
                if (allowSort && primaryElement != null)
                {
                    // When no display item produced a sort term, the primary element may write its
                    // own ORDER BY. Otherwise the first element that writes one wins.
                    sortParamAdded = primaryElement.GetOrderByClause(_generatorState);
                    if (sortParamAdded == false)
                    {
                        foreach (IQueryElement elem in elements)
                        {
                            if (elem.GetOrderByClause(_generatorState))
                            {
                                sortParamAdded = true;
                                break;
                            }
                        }
                    }
                }
            }

            // The default sort is used only when both AllowSort and AllowDefaultSort are set and
            // nothing else produced a term. Searchable files sort by document ID ascending, and
            // other queries by item date descending. Either falls back to "1 ASC" when that column
            // is not selected.
            if ((allowSort && FlagUtility.IsFlagSet(_generatorState.Options, QueryGeneratorOptions.AllowDefaultSort) && sortParamAdded == false))
            {
                //No sort items specified, do the default behavior
                _generatorState.Builder.Append(" ORDER BY ");
                if (_queryState.QueryType == Keywords.KeyQueryType.SearchableFile)
                {
                    //Search on built in File Type - Document ID
                    QueryDisplayItem itemDocId = new QueryDisplayItem(DisplayItemAttribute.DocumentID, Meldanix.DisplayItemOrder.Descending);
                    long indexDocId = this.getSortColumnForSortAttribute(elements, itemDocId);
                    if (indexDocId > 0)
                    {
                        _generatorState.Builder.Append(indexDocId).Append(" ASC");
                    }
                    else
                    {
                        _generatorState.Builder.Append("1 ASC");
                    }
                }                
                else
                {
                    //Search On Built In Keyword Type - Item Date
                    QueryDisplayItem itemDate = new QueryDisplayItem(DisplayItemAttribute.ItemDate, Meldanix.DisplayItemOrder.Descending);
                    long indexDate = this.getSortColumnForSortAttribute(elements, itemDate);
                    if (indexDate > 0)
                    {
                        _generatorState.Builder.Append(indexDate).Append(" DESC");
                    }
                    else
                    {
                        _generatorState.Builder.Append("1 ASC");
                    }
                }
            }

            // Items are put back in display-index order so that later readers of DisplayItems see
            // display order, not sort order.
            _queryState.DisplayItems.Sort(QueryDisplayItem.CompareByDisplayIndex);

            // The wrapper is closed after the ORDER BY because Oracle assigns ROWNUM before ORDER
            // BY within one query block. Limiting sorted rows therefore needs the sorted subquery.
            if (_queryState.MaxResults > 0 && FlagUtility.IsFlagSet(_generatorState.Options, QueryGeneratorOptions.Count) == false && dbType == Meldanix.Data.DatabaseProvider.Oracle)
            {
                _generatorState.Builder.AppendFormat(") WHERE ROWNUM <= {0}", _queryState.MaxResults.ToString());
            }
        }

        #region builder elements
        private Session _session;
        private QueryGeneratorState _generatorState;
        private QueryState _queryState;
        private TqueryClauseDescriptionBuilder _descriptionBuilder;
        /// <summary>
        /// The list is empty until callers register builders. generateQueryElementsForClause runs
        /// them in list order for every clause.
        /// </summary>
        private List<IQueryElementBuilder> _elementBuilders = new List<IQueryElementBuilder>();

        /// <summary>
        /// The live list is returned, not a copy, so builders added through it are used by the next
        /// Generate.
        /// </summary>
        internal List<IQueryElementBuilder> QueryElementBuilders
        {
            get
            {
                return _elementBuilders;
            }
        }
        #endregion
    }
}
