/*
 * Runs the work-item lists of several queues for one user as combined queries. The constructor
 * sorts the queues once into load-balance buckets keyed by work-item type and class. Each Execute
 * call turns those buckets into queries and joins each result key's queries into one UNION ALL
 * statement, which the first of those queries then runs. Non-Unity queues all land under a single
 * Document result key. Execute and ExecuteCount share state: each call rebuilds the document
 * filter, the display and sort lists and the query map, so QueryCount reflects only the latest
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core.WorkItemQuery
{
	/// <summary>
	/// This class allows us to "fake" executing a compound query.  The reason for this
	/// is that OBM supports "load balance", which means that a user can potentially
	/// have multiple queues that list the same item, but obviously they only want to
	/// receive the item one time.
	/// 
	/// Prior to SQL Server, it wasn't possible to do a query UNION that supported a selection
	/// of DISTINCT values.
	/// </summary>
	internal class WorkItemCompoundQueryImplWrapper
	{
#region Constructor (1)

		/// <summary>
		/// An empty queue list returns right away and builds no settings or buckets;
		/// _totalNumberOfQueues stays 0, which Execute and ExecuteCount check first. Otherwise the
		/// base settings carry the current user's ID and the list type, and CategorizeQueues fills
		/// the buckets that every later call reuses.
		/// </summary>
		public WorkItemCompoundQueryImplWrapper(Session session, IEnumerable<IQueue> queues, QueueQueryListType queueQueryListType)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(queues, "queues");
			if (queues.Count() == 0)
			{
				WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Verbose, "Compound Query: No Queues");
				return;
			}

			_session = session;
			_totalNumberOfQueues = queues.Count();
			_queueQueryOptions = new QueueQuerySettings
			{
				AssigneeID = _session.User.ID,
				AddSort = false,
				CombinedView = true,
				ListType = queueQueryListType
			};
			CategorizeQueues(queues);
		}

#endregion

#region Properties (1) 

		/// <summary>
		/// Number of result keys built by the latest Execute or ExecuteCount call, not the number
		/// of individual queries; 0 before any call.
		/// </summary>
		public long QueryCount
		{
			get
			{
				return _queries.Count;
			}
		}

#endregion

#region Methods (3) 

// Public Methods (2) 

		public Dictionary<Tuple<WorkItemType, long>, IWorkItemResultsImpl> Execute(DocumentQuery documentFilter, bool sortByQueue)
		{
			// Convenience overload that wraps the document filter in a WorkflowFilterInfo.
			Guard.DoNotVerify(documentFilter);
			return Execute(new WorkflowFilterInfo(documentFilter), sortByQueue);	
		}

		/// <summary>
		/// Returns one result per result key. With no queues the map holds only _noneKey, mapped to
		/// the shared empty result. FilterID is written into the shared settings before
		/// PrepareCompoundQuery because CreateIndividualQuery copies those settings into each
		/// query.
		/// </summary>
		public Dictionary<Tuple<WorkItemType, long>, IWorkItemResultsImpl> Execute(WorkflowFilterInfo filterInfo, bool sortByQueue)
		{
			Guard.DoNotVerify(filterInfo);
			Dictionary<Tuple<WorkItemType, long>, IWorkItemResultsImpl> results = new Dictionary<Tuple<WorkItemType, long>, IWorkItemResultsImpl>();
			if (_totalNumberOfQueues == 0)
			{
				results.Add(_noneKey, _emptyResults);
				WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Verbose, "Cannot Execute Compound Query: No Queues");
				return results;
			}

			// Determine Filter.
			InitializeFilter(filterInfo, true, sortByQueue);
			// A filter whose content type isn't Document supplies its FilterID to the shared
			// settings; a document filter is applied through _documentFilterQuery instead.
			if (filterInfo != null && filterInfo.FilteredContentType != WorkItemType.Document)
			{
				_queueQueryOptions.FilterID = filterInfo.FilterID;
			}

			// Prepare Queries
			_queries.Clear();
			// Builds query lists for every content key found at construction; several NotSet keys
			// can feed the same Document result key.
			foreach (var key in _numQueuesPerContentType.Keys)
			{
				PrepareCompoundQuery(key, filterInfo, true);
			}

			foreach (var key in _queries.Keys)
			{
				var queries = _queries[key];

				// A result key with no queries maps to the shared empty result.
				if (!queries.HasItems())
				{
					results.Add(key, _emptyResults);
					WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Verbose, "No Queries for Content Type {0} Class {1}", key.Item1, key.Item2);
					continue;
				}

				StringBuilder sql = new StringBuilder(_initialSqlLength);
				List<ParameterInfo> parameters = new List<ParameterInfo>(queries.Count * _initialSqlParamsLength);
				bool first = true;
				long numUgs = 0;
				bool forceDistinctResults = false;
				var lastQuery = queries.Last();
				// Each query's SQL is appended in turn with UNION ALL between them, so three
				// queries A, B and C give A UNION ALL B UNION ALL C.
				foreach (var query in _queries[key])
				{
					if (first)
					{
						first = false;
					}
					else
					{
						sql.Append("\nUNION ALL\n");
					}

					// If any query enforces user group security or forces distinct results, the
					// flag is later set on the first query, which executes the whole statement.
					if (query.EnforceUserGroupSecurity)
					{
						numUgs++;
					}

					if (query.ForceDistinctResults)
					{
						forceDistinctResults = true;
					}

					// Only the final query of the statement keeps its sort, and only if it already
					// allowed sorting and has display items. This clears AllowSort on every
					// earlier query, including one that CreateIndividualQuery marked for another
					// content key sharing this result key.
					query.AllowSort = query == lastQuery && query.AllowSort && query.DisplayItems.HasItems();
					if (query.SupportsGenerateQueryMethod)
					{
						// Queries that can write into the builder append their text and return
						// their parameters, which are gathered for the combined operation.
						parameters.AddRange(query.GenerateQuery(sql));
					}
					else
					{
						// Otherwise the query is compiled on its own, and its debug string, built
						// with parameterization suppressed for the session's data source, is
						// appended as plain SQL text.
						CompiledOperation op = query.GenerateSQL(false);
						op.SuppressParameterization = true;
						string s = op.GetDebugString(OnBaseDatabase.GetOnBaseDatabaseProperties(_session.DataSourceName));
						sql.Append(s);
					}
				}

				// The combined text and all gathered parameters form one operation, also with
				// parameterization suppressed.
				CompiledOperation compiledOp = new CompiledOperation(sql, parameters);
				compiledOp.SuppressParameterization = true;
				IWorkItemQueryImpl firstQuery = queries.First();
				firstQuery.EnforceUserGroupSecurity = (numUgs > 0);
				firstQuery.ForceDistinctResults = forceDistinctResults;

				// The first query runs the whole statement, so its security and distinct flags
				// stand for the group.
				var result = firstQuery.Execute(compiledOp);
				// For the Document key, the result's query becomes a document query built from the
				// caller's filter. It is marked as part of a compound query when more than one
				// queue was supplied.
				if (key.Item1 == WorkItemType.Document)
				{
					IWorkItemQueryImpl query = new DocumentWorkItemQueryBase(_session, filterInfo?.FilterDocumentQuery);
					result.Query = query;
					if (_totalNumberOfQueues > 1)
					{
						result.Query.IsPartOfCompoundQuery = true;
					}
				}

				// True when any queue respects security keywords; see CategorizeQueues.
				result.RespectSecurityKeywords = _respectSecurityKeywords;
				results.Add(key, result);
			}

			return results;
		}

		public long ExecuteCount(DocumentQuery documentFilter)
		{
			Guard.DoNotVerify(documentFilter);
			return ExecuteCount(new WorkflowFilterInfo(documentFilter));
		}

		/// <summary>
		/// Counts without building a UNION: each individual query runs its own count and the counts
		/// are added together. Display and sort setup is skipped because only counts are needed.
		/// </summary>
		public long ExecuteCount(WorkflowFilterInfo filterInfo)
		{
			Guard.DoNotVerify(filterInfo);
			long count = 0;
			if (_totalNumberOfQueues == 0)
			{
				WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Verbose, "Cannot Execute Compound Count Query: No Queues");
				return count;
			}

			// Determine Filter.
			InitializeFilter(filterInfo, false, false);
			if (filterInfo != null && filterInfo.FilteredContentType != WorkItemType.Document)
			{
				_queueQueryOptions.FilterID = filterInfo.FilterID;
			}

			// Prepare Queries
			_queries.Clear();
			foreach (var key in _numQueuesPerContentType.Keys)
			{
				PrepareCompoundQuery(key, filterInfo, false);
			}

			// _queries is empty only when a document filter caused every content key to be
			// skipped, for example when all queues are Unity queues of non-document types.
			if (!_queries.HasItems())
			{
				WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Verbose, "Cannot Execute Compound Count Query: No Queries");
				return count;
			}

			foreach (var queries in _queries.Values)
			{
				foreach (var query in queries)
				{
					count += query.ExecuteCount();
				}
			}

			return count;
		}

// Private Methods (3) 

		private void CategorizeQueues(IEnumerable<IQueue> queues)
		{
			// Puts each queue into exactly one bucket, tested in this order: one-off, standard,
			// match keyword to user names, legacy rules-based, other load-balanced. It runs from
			// the constructor after _queueQueryOptions is set, because ListType is read here.
			Guard.VerifyArgumentNotNull(queues, "queues");
			// Assigned and TeamAssigned lists send load-balanced queues to the standard bucket as
			// well, unless they qualify as one-off queues.
			bool queuesAreForAssignmentListType = _queueQueryOptions.ListType == QueueQueryListType.Assigned || _queueQueryOptions.ListType == QueueQueryListType.TeamAssigned;
			bool hasLegacyQueue = false;
			bool hasRespectSecurityKeywordQueue = false;
			foreach (var queue in queues)
			{
				if (!hasLegacyQueue && !queue.IsUnityLifeCycle)
				{
					hasLegacyQueue = true;
				}

				if (!hasRespectSecurityKeywordQueue && queue.RespectSecurityKeywords)
				{
					hasRespectSecurityKeywordQueue = true;
				}

				List<IQueue> category = null;
				// Unity queues are keyed by their work-item type and class ID, other queues by
				// NotSet and class ID; a non-Unity queue of class 7 gives (NotSet, 7).
				Tuple<WorkItemType, long> keyClassType = new Tuple<WorkItemType, long>(queue.IsUnityLifeCycle ? queue.WorkItemType : WorkItemType.NotSet, queue.WorkItemClassID);

				// Increment the number of queues for this content type .
				if (!_numQueuesPerContentType.ContainsKey(keyClassType))
				{
					// Every queue is counted under its key whichever bucket it lands in;
					// PrepareCompoundQuery compares against this count to find the last query for
					// a key.
					_numQueuesPerContentType.Add(keyClassType, 1);
				}
				else
				{
					_numQueuesPerContentType[keyClassType]++;
				}
				
				// Split the queues into the categories.
				if (queue.IsInstitutional || queue.IsApprovalQueue || queue.CoverageType != CoverageType.None || queue.RespectSecurityKeywords)
				{
					// These are the easy queues to process.
					if (_oneOffQueues == null)
					{
						_oneOffQueues = new Dictionary<Tuple<WorkItemType, long>, List<IQueue>>();
					}
					
					if (!_oneOffQueues.ContainsKey(keyClassType))
					{
						_oneOffQueues.Add(keyClassType, new List<IQueue>());
					}
					
					category = _oneOffQueues[keyClassType];
				}
				else if (!queue.IsLoadBalanced || queuesAreForAssignmentListType)
				{
					// If the queue is not load balanced, push it to the standard bucket.
					if (_standardQueues == null)
					{
						_standardQueues = new Dictionary<Tuple<WorkItemType, long>, List<IQueue>>();
					}
					
					if (!_standardQueues.ContainsKey(keyClassType))
					{
						_standardQueues.Add(keyClassType, new List<IQueue>());
					}
					
					category = _standardQueues[keyClassType];
				}
				else if (queue.LoadBalanceType == LoadBalanceType.MatchKeywordToOBUserNames)
				{
					// If the queue is load balanced and Match Keyword to OnBase User Names, push it to the queues that match keyword to OnBase User Names
					if (_matchKeywordToUserNameQueues == null)
					{
						_matchKeywordToUserNameQueues = new Dictionary<Tuple<WorkItemType, long>, Dictionary<long, List<IQueue>>>();
					}
					
					if (!_matchKeywordToUserNameQueues.ContainsKey(keyClassType))
					{
						_matchKeywordToUserNameQueues.Add(keyClassType, new Dictionary<long, List<IQueue>>());
					}
					
					// Queues are grouped by the keyword type of the load-balance default
					// recipient, or 0 when there is none.
					long keywordTypeID = queue.LoadBalanceConfiguration.DefaultRecipient != null ? queue.LoadBalanceConfiguration.DefaultRecipient.KeywordTypeID : 0;
					if (!_matchKeywordToUserNameQueues[keyClassType].ContainsKey(keywordTypeID))
					{
						_matchKeywordToUserNameQueues[keyClassType].Add(keywordTypeID, new List<IQueue>());
					}
					
					category = _matchKeywordToUserNameQueues[keyClassType][keywordTypeID];
				}
				else if (!queue.IsUnityLifeCycle && queue.LoadBalanceType == LoadBalanceType.Legacy)
				{
					// If the queue is a legacy queue, push it to the legacy bucket.
					if (_legacyRulesBasedQueues == null)
					{
						_legacyRulesBasedQueues = new Dictionary<LoadBalanceMemberType, List<IQueue>>();
					}

					// This bucket is grouped only by member type, not by content key.
					LoadBalanceMemberType lbmt = queue.LoadBalanceMemberType;
					if (!_legacyRulesBasedQueues.ContainsKey(lbmt))
					{
						_legacyRulesBasedQueues.Add(lbmt, new List<IQueue>());
					}

					category = _legacyRulesBasedQueues[lbmt];
				}
				else
				{
					// Push the queue in the "other" bucket, based on type.
					if (_otherLoadBalancedQueues == null)
					{
						_otherLoadBalancedQueues = new Dictionary<Tuple<WorkItemType, long>, Dictionary<LoadBalanceMemberType, List<IQueue>>>();
					}

					if (!_otherLoadBalancedQueues.ContainsKey(keyClassType))
					{
						_otherLoadBalancedQueues.Add(keyClassType, new Dictionary<LoadBalanceMemberType, List<IQueue>>());
					}

					LoadBalanceMemberType lbmt = queue.LoadBalanceMemberType;
					if (!_otherLoadBalancedQueues[keyClassType].ContainsKey(lbmt))
					{
						_otherLoadBalancedQueues[keyClassType].Add(lbmt, new List<IQueue>());
					}

					category = _otherLoadBalancedQueues[keyClassType][lbmt];
				}
				
				category.Add(queue);
			}

			// IncludeLegacyQueues is set when any queue is non-Unity, and _respectSecurityKeywords
			// when any queue respects security keywords, replacing its initial true.
			_queueQueryOptions.IncludeLegacyQueues = hasLegacyQueue;
			_respectSecurityKeywords = hasRespectSecurityKeywordQueue;
		}

		private void PrepareCompoundQuery(Tuple<WorkItemType, long> key, WorkflowFilterInfo filterInfo, bool queryIncludesDisplayAndSort)
		{
			// Builds the queries for one content key under its result key, with NotSet keys going
			// to _documentKey. generatedQueueCount adds up how many of the key's queues have been
			// passed on. Once it equals the count from CategorizeQueues, that call gets
			// isLastQuery true and later buckets are skipped. Example: a key with 2 standard
			// queues and 1 one-off queue reaches 2 of 3 (not last), then the one-off query reaches
			// 3 of 3 and receives the sort.
			Guard.DoNotVerify(key);
			Guard.DoNotVerify(filterInfo);
			bool ignoreBucket = false;
			var bucketKey = key.Item1 == WorkItemType.NotSet ? _documentKey : key;
			bool allQueuesGenerated = false;
			long generatedQueueCount = 0;
			long numQueues = _numQueuesPerContentType[key];
			// With a custom document filter, only Document and NotSet keys are queried; other
			// Unity types get no query list and no result entry.
			if (_documentFilterQuery != null)
			{
				if (key.Item1 != WorkItemType.NotSet && key.Item1 != WorkItemType.Document)
				{
					WorkflowTrace.GetWorkflowTrace(_session).Write(WorkflowTraceLevel.Verbose, "Ignore {0} Key {1} {2} Queues because we have a Document Filter", numQueues, key.Item1, key.Item2);
					ignoreBucket = true;
				}
			}

			if (!ignoreBucket)
			{
				// Created before any bucket is read, so the result key exists even if no query is
				// added.
				if (!_queries.ContainsKey(bucketKey))
				{
					_queries.Add(bucketKey, new List<IWorkItemQueryImpl>());
				}

				// First pull in the standard queues.
				List<IQueue> queueCollection = null;
				if (_standardQueues != null && _standardQueues.TryGetValue(key, out queueCollection))
				{
					generatedQueueCount += queueCollection.Count;
					allQueuesGenerated = (generatedQueueCount == numQueues);
					CreateIndividualQuery(bucketKey, queueCollection, queryIncludesDisplayAndSort, allQueuesGenerated);
				}

				// Pull in queues from the "other" buckets.
				if (!allQueuesGenerated)
				{
					Dictionary<LoadBalanceMemberType, List<IQueue>> otherQueues = null;
					if (_otherLoadBalancedQueues != null && _otherLoadBalancedQueues.TryGetValue(key, out otherQueues))
					{
						foreach (var otherQueueCollection in otherQueues.Values)
						{
							generatedQueueCount += otherQueueCollection.Count;
							allQueuesGenerated = (generatedQueueCount == numQueues);
							CreateIndividualQuery(bucketKey, otherQueueCollection, queryIncludesDisplayAndSort, allQueuesGenerated);
						}
					}

					if (!allQueuesGenerated)
					{
						// Pull in the "Match Keyword to OnBase User Names" queues.
						Dictionary<long, List<IQueue>> matchKeywordToUserNameQueues = null;
						if (_matchKeywordToUserNameQueues != null && _matchKeywordToUserNameQueues.TryGetValue(key, out matchKeywordToUserNameQueues))
						{
							foreach (var otherQueueCollection in matchKeywordToUserNameQueues.Values)
							{
								generatedQueueCount += otherQueueCollection.Count;
								allQueuesGenerated = (generatedQueueCount == numQueues);
								CreateIndividualQuery(bucketKey, otherQueueCollection, queryIncludesDisplayAndSort, allQueuesGenerated);
							}
						}

						if (!allQueuesGenerated)
						{
							// Pull in the rules based load balanced queues.
							if (key.Item1 == WorkItemType.NotSet && _legacyRulesBasedQueues != null)
							{
								foreach (var otherQueueCollection in _legacyRulesBasedQueues.Values)
								{
									generatedQueueCount += otherQueueCollection.Count;
									allQueuesGenerated = (generatedQueueCount == numQueues);
									CreateIndividualQuery(bucketKey, otherQueueCollection, queryIncludesDisplayAndSort, allQueuesGenerated);
								}
							}

							// Finally, pull in the "one off" queues.
							if (_oneOffQueues != null && _oneOffQueues.TryGetValue(key, out queueCollection))
							{
								foreach (var queue in queueCollection)
								{
									generatedQueueCount++;
									allQueuesGenerated = (generatedQueueCount == numQueues);
									CreateIndividualQuery(bucketKey, queue, queryIncludesDisplayAndSort, allQueuesGenerated);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Wraps a single queue in a one-item list.
		/// </summary>
		private void CreateIndividualQuery(Tuple<WorkItemType, long> key, IQueue queue, bool queryIncludesDisplayAndSort, bool isLastQuery)
		{
			Guard.DoNotVerify(key);
			Guard.VerifyArgumentNotNull(queue, "queue");
			CreateIndividualQuery(key, new List<IQueue>{ queue }, queryIncludesDisplayAndSort, isLastQuery);
		}

		private void CreateIndividualQuery(Tuple<WorkItemType, long> key, List<IQueue> queueCollection, bool queryIncludesDisplayAndSort, bool isLastQuery)
		{
			Guard.DoNotVerify(key);
			// Builds at most two queries: one for queues whose life cycle supports ownership and
			// one for the rest. A group of several queues shares one strategy from its first
			// queue, with all their IDs passed in; a single queue gets its own strategy.
			Guard.VerifyArgumentNotNull(queueCollection, "queuecollection");

			// If the queue supports ownership, we need to create a dedicated query because assignment
			// list restrictions need to be applied.
			IQueue[] queuesThatSupportOwnership = queueCollection.Where(o => o.LifeCycle?.SupportsOwnership ?? false).ToArray();
			// Queues with a null LifeCycle fall into this group.
			IQueue[] queuesThatDoNotSupportOwnership = queueCollection.Except(queuesThatSupportOwnership).ToArray();

			IWorkItemQueryImpl lastCreatedQuery = null;
			foreach (var queueCollectionToPullFrom in new[] { queuesThatSupportOwnership, queuesThatDoNotSupportOwnership }) //it is silly to loop over 2 items, but it was needed to reduce lines of code and repetive calls 
			{
				if (queueCollectionToPullFrom.Any())
				{
					IQueue firstQueue = queueCollectionToPullFrom.First();
					// Each query gets its own copy of the shared settings, carrying the FilterID
					// set for the current call.
					QueueQuerySettings queueQueryOptions = new QueueQuerySettings(_queueQueryOptions);

					IQueueQueryStrategy strategy = queueCollectionToPullFrom.Length > 1
						                               ? firstQueue.CreateQueueQueryStrategy(_session, queueQueryOptions, queueCollectionToPullFrom.Select(o => o.ID))
						                               : firstQueue.CreateQueueQueryStrategy(_session, queueQueryOptions);

					// With a document filter, the query is wrapped so the filter applies; all
					// queries of one call share the same cloned filter object.
					DocumentWorkItemQuery dwiq = _documentFilterQuery == null ? null : new DocumentWorkItemQuery(_session, strategy, _documentFilterQuery);
					IWorkItemQueryImpl wiq = (IWorkItemQueryImpl)strategy.CreateWorkItemQuery(_session, dwiq);
					if (queryIncludesDisplayAndSort)
					{
						foreach (var dia in _additionalDisplayAttributes)
						{
							wiq.AddDisplayAttribute(dia);
						}
					}

					lastCreatedQuery = wiq;
					_queries[key].Add(wiq);
				}
			}
			
			// Sort attributes go on the last query built here, which is the non-ownership query
			// when both groups exist, and only when this is the key's last call in Execute.
			if (lastCreatedQuery != null && isLastQuery && queryIncludesDisplayAndSort)
			{
				lastCreatedQuery.AllowSort = true;
				foreach (var sa in _additionalSortAttributes)
				{
					lastCreatedQuery.AddSortAttribute(sa.Item1, sa.Item2);
				}
			}
		}

		private void InitializeFilter(WorkflowFilterInfo filterInfo, bool initializeDisplayAndSort, bool sortByQueue)
		{
			// Sets up the state that query building reads: the cloned document filter and, when
			// initializeDisplayAndSort is true, the display and sort lists. Without a custom
			// filter _documentFilterQuery is null and queries are built without a document filter.
			Guard.DoNotVerify(filterInfo);
			if (filterInfo == null || filterInfo.FilterDocumentQuery == null || !filterInfo.FilterDocumentQuery.HasCustomFilter)
			{
				_documentFilterQuery = null;
			}
			else
			{
				// Fix a nasty bug where calling ExecuteCount consistently always returns the same count.  This is because we consume the query and result,
				// meaning we store off the reference to the COR query/results and reuse it.
				_documentFilterQuery = (DocumentQuery)filterInfo.FilterDocumentQuery.Clone();
				_documentFilterQuery.AllowSort = false;
				_documentFilterQuery.IgnoreSecurityKeywords = true;
				_documentFilterQuery.ConsumeQuery = false;
			}

			if (initializeDisplayAndSort)
			{
				bool hasDisplayAttributes = false;
				bool hasSortAttributes = false;
				bool hasCaseOwner = false;
				bool hasCaseOwnerDepartment = false;
				// The display list is rebuilt on each call; the sort list is cleared only when a
				// sort item is found or when there is none.
				_additionalDisplayAttributes.Clear();
				if (filterInfo != null && filterInfo.FilterDocumentQuery != null)
				{
					foreach (var item in filterInfo.FilterDocumentQuery.DisplayItems)
					{
						if (item.Display)
						{
							_additionalDisplayAttributes.Add(item.TokenValue);
							hasDisplayAttributes = true;
							if (item.TokenValue == DisplayItemAttribute.CaseOwnerDepartment)
							{
								hasCaseOwnerDepartment = true;
							}
							else if (item.TokenValue == DisplayItemAttribute.CaseOwner)
							{
								hasCaseOwner = true;
							}
						}

						if (item.Sort)
						{
							hasSortAttributes = true;
							// Each sorted item clears the list first, so only the last one is
							// kept; items sorted on A and then B leave just B.
							_additionalSortAttributes.Clear();
							_additionalSortAttributes.Add(new Tuple<DisplayItemAttribute, DisplayItemOrder>(item.TokenValue, item.SortOrder));
						}
					}
				}

				// No displayed items means the defaults are used; otherwise case owner and case
				// owner department are appended if they are missing.
				if (!hasDisplayAttributes)
				{
					_additionalDisplayAttributes.AddRange(DefaultDisplayAttributes);
				}
				else
				{
					if (!hasCaseOwner)
					{
						_additionalDisplayAttributes.Add(DisplayItemAttribute.CaseOwner);
					}

					if (!hasCaseOwnerDepartment)
					{
						_additionalDisplayAttributes.Add(DisplayItemAttribute.CaseOwnerDepartment);
					}
				}

				// Without a sort item, the order is queue name ascending when sortByQueue is set,
				// then content date ascending.
				if (!hasSortAttributes)
				{
					_additionalSortAttributes.Clear();
					if (sortByQueue)
					{
						_additionalSortAttributes.Add(new Tuple<DisplayItemAttribute, DisplayItemOrder>(DisplayItemAttribute.QueueName, DisplayItemOrder.Ascending));
					}

					_additionalSortAttributes.Add(new Tuple<DisplayItemAttribute, DisplayItemOrder>(DisplayItemAttribute.ContentDate, DisplayItemOrder.Ascending));
				}
			}
		}

#endregion

#region Member Variables (10) 

		/// <summary>
		/// Starting capacity of the combined SQL builder.
		/// </summary>
		private const int _initialSqlLength = 128;
		/// <summary>
		/// Parameter slots reserved per query in the combined list; three queries reserve 15.
		/// </summary>
		private const int _initialSqlParamsLength = 5;
		private readonly Session _session;
		/// <summary>
		/// Base settings copied into every query; each Execute and ExecuteCount call may write
		/// FilterID into it.
		/// </summary>
		private readonly QueueQuerySettings _queueQueryOptions;
		private readonly long _totalNumberOfQueues;
		/// <summary>
		/// Maps each result key to its queries; cleared and rebuilt by every Execute and
		/// ExecuteCount call.
		/// </summary>
		private Dictionary<Tuple<WorkItemType, long>, List<IWorkItemQueryImpl>> _queries = new Dictionary<Tuple<WorkItemType, long>, List<IWorkItemQueryImpl>>();
		private Dictionary<Tuple<WorkItemType, long>, List<IQueue>> _standardQueues;
		private Dictionary<Tuple<WorkItemType, long>, Dictionary<long, List<IQueue>>> _matchKeywordToUserNameQueues;
		private Dictionary<Tuple<WorkItemType, long>, Dictionary<LoadBalanceMemberType, List<IQueue>>> _otherLoadBalancedQueues;
		private Dictionary<LoadBalanceMemberType, List<IQueue>> _legacyRulesBasedQueues;
		private Dictionary<Tuple<WorkItemType, long>, List<IQueue>> _oneOffQueues;
		/// <summary>
		/// Replaced in CategorizeQueues; the initial true remains only when the constructor returns
		/// early.
		/// </summary>
		private bool _respectSecurityKeywords = true;
		private static readonly List<DisplayItemAttribute> DefaultDisplayAttributes = new List<DisplayItemAttribute>
		{
			DisplayItemAttribute.PriorityLevel,
			DisplayItemAttribute.CaseOwner,
			DisplayItemAttribute.CaseOwnerDepartment,
			DisplayItemAttribute.ContentDate
		};
		private List<DisplayItemAttribute> _additionalDisplayAttributes = new List<DisplayItemAttribute>();
		private List<Tuple<DisplayItemAttribute, DisplayItemOrder>> _additionalSortAttributes = new List<Tuple<DisplayItemAttribute, DisplayItemOrder>>();
		/// <summary>
		/// One shared empty result used for the empty-queue key and for result keys without
		/// queries.
		/// </summary>
		private static readonly WrappedEmptyResults _emptyResults = new WrappedEmptyResults();
		/// <summary>
		/// Result key used when there are no queues.
		/// </summary>
		private static readonly Tuple<WorkItemType, long> _noneKey = new Tuple<WorkItemType, long>(WorkItemType.NotSet, 0);
		/// <summary>
		/// Result key shared by Document queues and every NotSet key.
		/// </summary>
		private static readonly Tuple<WorkItemType, long> _documentKey = new Tuple<WorkItemType, long>(WorkItemType.Document, 0);
		private DocumentQuery _documentFilterQuery;
		/// <summary>
		/// Queue count per content key, filled once in CategorizeQueues; its keys drive query
		/// preparation.
		/// </summary>
		private Dictionary<Tuple<WorkItemType, long>, long> _numQueuesPerContentType = new Dictionary<Tuple<WorkItemType, long>, long>();

#endregion
	}
}
