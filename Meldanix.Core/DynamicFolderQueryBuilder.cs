/*
 * Folds dynamic folder elements into a document query's clause descriptions. The builder reads the
 * DynamicFolderItems list from the query state and asks each element which keyword type containers
 * and groups it applies to. It records a container-to-element map and groups the containers into
 * clause descriptions. Later key and description callbacks look a container up in that map and
 * pull the element's merged keyword and record lists. Each element binds itself to the first
 * QueryState it serves and caches those lists, so its containers must be enumerated before the
 * first insert call for the folder values to be included.
 */
using System;
using System.Collections.Generic;

using Meldanix;
using Meldanix.Keywords;
using Meldanix.Common;
using Meldanix.Data;


namespace Meldanix.Core
{
	#region Dynamic Folder Query Description Builder
	/// <summary>
	/// Each builder instance serves one query. _ktcToElement is filled by AddClauses and read by
	/// the two overrides below, and nothing in this class clears it between calls.
	/// </summary>
	internal class DynamicFolderDescriptionBuilder : DisplayItemClauseDescriptionBuilder
	{
		private DocumentQuery.FolderFilterFlags _flags;
		private Dictionary<IKeywordTypeContainer, DynamicFolderQueryElement> _ktcToElement = new Dictionary<IKeywordTypeContainer, DynamicFolderQueryElement>();

		internal DynamicFolderDescriptionBuilder(DocumentQuery.FolderFilterFlags flags)
		{
			this._flags = flags;
		}

		/// <summary>
		/// Always returns true. clauseMap lives across the whole loop, so descriptions built for an
		/// earlier element are seen again for later ones. The membership test below keeps each
		/// description in clauseList once and tags it only with the element that caused it to be
		/// added.
		/// </summary>
		public override bool AddClauses(List<QueryClauseDescription> clauseList)
		{
			Dictionary<QueryClauseDescriptionKey, QueryClauseDescription> clauseMap = new Dictionary<QueryClauseDescriptionKey, QueryClauseDescription>();
			foreach (DynamicFolderQueryElement dynamicFolderItem in this.QueryState.GetItem<List<DynamicFolderQueryElement>>("DynamicFolderItems"))
			{
                IEnumerable<IKeywordTypeContainer> ktcs;
                IEnumerable<IKeywordTypeContainerGroup> ktcgs;
				// The Intersect flag chooses between the element's own container and group (flag
				// not set) and their overlap with what the query selected (flag set). The returned
				// sequences are lazy and only mark the element as having added a container when
				// they are enumerated below.
				dynamicFolderItem.GetFolderAndQueryKeywordContainers(
					this.QueryState,
					FlagUtility.IsFlagSet<DocumentQuery.FolderFilterFlags>(this._flags, DocumentQuery.FolderFilterFlags.Intersect),
					out ktcs, out ktcgs);
				foreach (IKeywordTypeContainer ktc in ktcs)
				{
					// Dictionary.Add throws ArgumentException if one container is produced twice,
					// whether by two elements or by the same element both directly and through a
					// group.
					_ktcToElement.Add(ktc, dynamicFolderItem);
					AddKeywordTypeContainerToQueryClause(ktc, clauseMap);
				}
				foreach (IKeywordTypeContainerGroup ktcg in ktcgs)
				{
					foreach (IKeywordTypeContainer ktc in ktcg.GetKeywordTypeContainers())
					{
						// Group members are mapped one by one so the key and description
						// callbacks, which receive single containers, still find the element,
						// while the group itself is passed on as one unit.
						_ktcToElement.Add(ktc, dynamicFolderItem);
					}
					AddKeywordTypeContainerGroupToQueryClause(ktcg, clauseMap);
				}

                foreach (QueryClauseDescription desc in clauseMap.Values)
                {
                    if (clauseList.Contains(desc) == false)
                    {
                        desc.CustomElements.Add(dynamicFolderItem);
                        clauseList.Add(desc);
                    }
                }
			}
			return true;
		}

		/// <summary>
		/// Returns false for a container that came from no dynamic folder element, leaving the key
		/// alone. For a mapped container, the key gains each merged keyword's type that has a
		/// record type in the container, then each merged record's keyword group, before the base
		/// builder adds its part.
		/// </summary>
		public override bool AddToClauseDictionaryKey(QueryClauseDescriptionKey keyBuilder, IKeywordTypeContainer typeContainer)
		{
			DynamicFolderQueryElement dynFolderElement;
			if (!_ktcToElement.TryGetValue(typeContainer, out dynFolderElement))
			{
				return false;
			}
			bool requiresDistinct = false;
			// After the first call for this query state, both calls return cached lists. The
			// second call's out value replaces the first, and both read the element's single
			// shared distinct flag.
			List<QueryKeyword> queryKeywords = dynFolderElement.InsertKeywords(this.Session, this.QueryState, out requiresDistinct);
			List<QueryRecord> queryRecords = dynFolderElement.InsertKeywordRecords(this.Session, this.QueryState, out requiresDistinct);
			// With no keywords and no records, the key is left unchanged and the base builder is
			// not called, yet true is still returned.
			if (queryKeywords.Count == 0 && queryRecords.Count == 0)
			{
				return true;
			}
			foreach (var keyword in queryKeywords)
			{
				// A keyword type with no record type in this container adds nothing to the key.
				Meldanix.Common.Core.Keywords.KeywordRecordType krt = Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypeForKeywordType(typeContainer, keyword.Keyword.KeywordType.ID);
				if (krt != null)
				{
					keyBuilder.AddKeywordToKey(keyword.Keyword.KeywordType, krt);
				}
			}
			foreach (var record in queryRecords)
			{
				keyBuilder.AddKeywordRecordTypeToKey(record.KeywordGroup);
			}
			base.AddToClauseDictionaryKey(keyBuilder, typeContainer);
			return true;
		}

		/// <summary>
		/// Adds each merged keyword's type to the description once, skipping types that have no
		/// record type in the given container. An unmapped container changes nothing, not even
		/// through the base builder.
		/// </summary>
		public override void AddToNewDescription(QueryClauseDescription description, IKeywordTypeContainer typeContainer)
		{
			DynamicFolderQueryElement dynFolderElement;
			if (!_ktcToElement.TryGetValue(typeContainer, out dynFolderElement))
			{
				return;
			}
			bool requiresDistinct = false;
			foreach (var keyword in dynFolderElement.InsertKeywords(this.Session, this.QueryState, out requiresDistinct))
			{
				Meldanix.Common.Core.Keywords.KeywordRecordType krt = null;
				if (typeContainer != null)
				{
					krt = Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypeForKeywordType(typeContainer, keyword.Keyword.KeywordType.ID);
				}
				if (krt != null || typeContainer == null)
				{
					if (!description.KeywordTypes.Contains(keyword.Keyword.KeywordType))
					{
						description.KeywordTypes.Add(keyword.Keyword.KeywordType);
					}
				}
			}
			base.AddToNewDescription(description, typeContainer);
		}
	}
	#endregion

	#region Dynamic Folder Query Element
	/// <summary>
	/// Carries one dynamic folder's container or group, its keywords, its keyword records and an
	/// optional date range. It writes no SQL itself; instead it merges its keywords and records
	/// into copies of the query's own lists.
	/// </summary>
	internal class DynamicFolderQueryElement : QueryElementBase
	{
		QueryState _queryState;
		IKeywordTypeContainer _folderTypeDocTypes;
		IKeywordTypeContainerGroup _folderTypeDocTypeGroups;
		IEnumerable<Common.Core.Keywords.Keyword> _keywords;
		IEnumerable<QueryRecord> _keywordRecords;
		DateRange? _dr;

		/// <summary>
		/// Set to true by a container iterator below only once that iterator yields. It decides
		/// whether InsertKeywords and InsertKeywordRecords add the folder's values.
		/// </summary>
		bool _addedContainer = false;

		/// <summary>
		/// Caches built on the first InsertKeywords or InsertKeywordRecords call; null means the
		/// list has not been built yet.
		/// </summary>
		List<QueryKeyword> _queryKeywords;
		List<QueryRecord> _queryRecords;

		/// <summary>
		/// Shared by both insert methods, so once either one finds a repeated keyword type or
		/// record group, every later call reports true.
		/// </summary>
		bool _requiresDistinct = false;

		KeyQueryType _queryType = KeyQueryType.ExactMatch;

		internal DateRange? DateRange
		{
			get { return _dr; }
		}

		/// <summary>
		/// Either the container or the group may be null. Intersection checks the container first
		/// and uses the group only when the container is null.
		/// </summary>
		internal DynamicFolderQueryElement(KeyQueryType type, IKeywordTypeContainer ktcs, IKeywordTypeContainerGroup ktcgs,
			IEnumerable<Common.Core.Keywords.Keyword> keywords, IEnumerable<QueryRecord> keywordRecords, DateRange? dateRange)
		{
			this._queryType = type;
			this._folderTypeDocTypes = ktcs;
			this._folderTypeDocTypeGroups = ktcgs;
			this._keywords = keywords;
			this._keywordRecords = keywordRecords;
			this._dr = dateRange;
		}

		public override string TableName
		{
			// Throws because this element has no table; its from and where methods return false
			// instead.
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Both outputs start empty. Without intersect, the element's own container and group are
		/// returned as they are. With intersect, a set container wins: it is returned only if the
		/// query selects it directly or through a selected group. Otherwise, a set group is
		/// returned if a selected group has the same ID. If the query selected no groups but did
		/// select containers, those containers inside the folder group are returned. Example: a
		/// folder group holding 4 and 9, with the query selecting 9 and 12 and no groups, yields
		/// only 9.
		/// </summary>
		internal void GetFolderAndQueryKeywordContainers(QueryState queryState, bool intersect,
			out IEnumerable<IKeywordTypeContainer> intersectedDocTypes, out IEnumerable<IKeywordTypeContainerGroup> intersectedDocTypeGroups)
		{
			intersectedDocTypeGroups = System.Linq.Enumerable.Empty<IKeywordTypeContainerGroup>();
			intersectedDocTypes = System.Linq.Enumerable.Empty<IKeywordTypeContainer>();
			if (!intersect)
			{
				intersectedDocTypeGroups = GetDefaultGroupContainer();
				intersectedDocTypes = GetDefaultContainer();
			}
			else
			{
				if (this._folderTypeDocTypes != null)
				{
					intersectedDocTypes = GetTypeContainers(queryState);
				}
				else if (this._folderTypeDocTypeGroups != null)
				{
					if (queryState.KeywordTypeContainerGroups.Count > 0)
						intersectedDocTypeGroups = GetTypeContainerGroups(queryState);
					else if (queryState.KeywordTypeContainers.Count > 0)
					{
						intersectedDocTypes = GetTypeContainersForTypeContainerGroup(queryState);
					}
				}
			}
		}

		/// <summary>
		/// Yields nothing when the element has no container.
		/// </summary>
		private IEnumerable<IKeywordTypeContainer> GetDefaultContainer()
		{
			if (this._folderTypeDocTypes != null)
			{
				_addedContainer = true;
				yield return this._folderTypeDocTypes;
			}
		}

		private IEnumerable<IKeywordTypeContainerGroup> GetDefaultGroupContainer()
		{
			if (this._folderTypeDocTypeGroups != null)
			{
				_addedContainer = true;
				yield return this._folderTypeDocTypeGroups;
			}
		}

		/// <summary>
		/// Yields the container at most once, whether it is selected directly or through a
		/// selected group holding it.
		/// </summary>
		private IEnumerable<IKeywordTypeContainer> GetTypeContainers(QueryState queryState)
		{
			// A direct selection is checked before any group, and a match ends the iterator at
			// once.
			KeywordTypeContainerList ktcl = queryState.KeywordTypeContainers;
			if (ktcl.Count > 0)
			{
				if (ktcl.Find(this._folderTypeDocTypes.ID) != null)
				{
					_addedContainer = true;
					yield return this._folderTypeDocTypes;
					yield break;
				}
			}
			List<IKeywordTypeContainerGroup> ktcgl = queryState.KeywordTypeContainerGroups;
			if (ktcgl.Count > 0)
			{
				foreach (IKeywordTypeContainerGroup ktcg in ktcgl)
				{
					if (ktcg.GetKeywordTypeContainers().Find(this._folderTypeDocTypes.ID) != null)
					{
						_addedContainer = true;
						yield return this._folderTypeDocTypes;
						yield break;
					}
				}
			}
		}

		/// <summary>
		/// Groups are matched by ID rather than by reference, and the element's own group object is
		/// yielded, not the query's.
		/// </summary>
		private IEnumerable<IKeywordTypeContainerGroup> GetTypeContainerGroups(QueryState queryState)
		{
			List<IKeywordTypeContainerGroup> ktcgl = queryState.KeywordTypeContainerGroups;
			if (ktcgl.Find(
					delegate(IKeywordTypeContainerGroup ktcg) { return ktcg.ID == this._folderTypeDocTypeGroups.ID; }) != null)
			{
				_addedContainer = true;
				yield return this._folderTypeDocTypeGroups;
			}
			
		}

		/// <summary>
		/// Yields the query's own container objects, in query order, for those whose ID is in the
		/// folder group.
		/// </summary>
		private IEnumerable<IKeywordTypeContainer> GetTypeContainersForTypeContainerGroup(QueryState queryState)
		{
			KeywordTypeContainerList folderGroupDocTypes = _folderTypeDocTypeGroups.GetKeywordTypeContainers();
			foreach (IKeywordTypeContainer queryDt in queryState.KeywordTypeContainers)
			{
				if (folderGroupDocTypes.Find(queryDt.ID) != null)
				{
					_addedContainer = true;
					yield return queryDt;
				}
			}
		}

		public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			return false; // no need to get from clause
		}

		public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			return false; // no need to get where clause
		}

		/// <summary>
		/// The keyword and record sequences are copied into new lists, so later list edits on
		/// either side stay apart. The other fields, including any cached merged lists and the
		/// bound query state, are shared by reference through MemberwiseClone.
		/// </summary>
		public override object Clone()
		{
			DynamicFolderQueryElement clone = this.MemberwiseClone() as DynamicFolderQueryElement;
			if (this._folderTypeDocTypes != null)
			{
				clone._folderTypeDocTypes = this._folderTypeDocTypes;
			}
			if (this._folderTypeDocTypeGroups != null)
			{
				clone._folderTypeDocTypeGroups = this._folderTypeDocTypeGroups;
			}
			clone._keywords = new List<Common.Core.Keywords.Keyword>(this._keywords);
			clone._keywordRecords = new List<QueryRecord>(this._keywordRecords);
			return clone;
		}

		/// <summary>
		/// Returns false and changes nothing when the keyword is blank or an equal QueryKeyword is
		/// already listed. Otherwise it inserts at the index of the first listed keyword with the
		/// same type ID, which places the new keyword directly in front of it, or appends when no
		/// keyword of that type is listed. Example: [A1, B1] plus A2 gives [A2, A1, B1]; plus C1
		/// gives [A1, B1, C1].
		/// </summary>
		private bool insertFolderSearchKeywordAtFrontOfCollection(Session session,
			Common.Core.Keywords.Keyword key, KeywordOperator op, KeywordRelation relation, List<QueryKeyword> queryKeywords)
		{
			QueryKeyword qk = new QueryKeyword(session, key, op, relation,
				_queryType);
			if (qk.Keyword.IsBlank)
			{
				return false;
			}

			// bail out if is already contained in the query (this can occur if a KTC is selected in a query with
			// that exact keyword on upload and in the dynamic folder - and only once
			// then stop - we don't want to add it again!
			if (queryKeywords.Contains(qk))
			{
				return false;
			}
			
			// OK, now we search to see if we have completely new types of keywords (occurs when there is a KTC
			// with a keyword in it, but the query has other keywords that are not in the KTC)
			// this loop checks for the index of the first keyword with the same type as the one we really
			// want to use.  This is to make sure that we insert the keyword AFTER any keywords with the same keyword
			// type since we don't want to break the AND relation of
			// (foo AND (foo = bar AND foo = blah) AND BAR)
			// IMPORTANT NOTE:  DO NOT CALL SORT() ON "queryKeywords" IT BREAKS THIS!!
			QueryKeyword queryKeywordToInsertItBehind = null;
			foreach (QueryKeyword queryKeyword in queryKeywords)
			{
				// if the DT is the same, then break it off, so we know where to insert our new keyword type.
				if (queryKeyword.Keyword.KeywordType.ID == qk.Keyword.KeywordType.ID)
				{
					queryKeywordToInsertItBehind = queryKeyword;
					break;
				}
			}
			if (queryKeywordToInsertItBehind == null)
			{
				queryKeywords.Add(qk);
			}
			else
			{
				long idx = queryKeywords.IndexOf(queryKeywordToInsertItBehind);
				// The index is never -1 here because the keyword was just found while scanning the
				// same list.
				queryKeywords.Insert((int)idx, qk);
			}
			return true;
		}

		/// <summary>
		/// Builds, once per element, a copy of the query's keywords with the folder's keywords
		/// merged in, and returns that same list on every later call. Passing a QueryState
		/// different from the first throws ArgumentException. The first folder keyword of each type
		/// is joined with And; a repeated type uses NewGroupParens and sets the distinct flag.
		/// Example: types 5, 5, 7 give And, NewGroupParens, And, with requiresDistinct true.
		/// </summary>
		internal List<QueryKeyword> InsertKeywords(Session session, QueryState queryState, out bool requiresDistinct)
		{
			if (_queryState != null && _queryState != queryState)
			{
				throw new ArgumentException();
			}
			if (_queryKeywords != null)
			{
				requiresDistinct = this._requiresDistinct;
				return _queryKeywords;
			}
			_queryState = queryState;
			// Copying leaves the query state's own keyword list untouched.
			_queryKeywords = new List<QueryKeyword>(queryState.QueryKeywords);
			// If no container iterator has yielded yet, the copy is cached without folder
			// keywords, and later calls return it as is.
			if (_addedContainer)
			{
				HashSet<long> set = new HashSet<long>();
				foreach (var keyword in this._keywords)
				{
					// A type is recorded in the set even when its insert was refused as blank or
					// duplicate, so a later keyword of that type still takes the grouped path.
					if (set.Contains(keyword.KeywordType.ID))
					{
						insertFolderSearchKeywordAtFrontOfCollection(session, keyword,
							KeywordOperator.Equal, KeywordRelation.NewGroupParens, this._queryKeywords);
						this._requiresDistinct = true; // a keywordtype occurs more than once
					}
					else
					{
						insertFolderSearchKeywordAtFrontOfCollection(session, keyword,
							KeywordOperator.Equal, KeywordRelation.And, this._queryKeywords);
						set.Add(keyword.KeywordType.ID);
					}
				}
			}
			requiresDistinct = this._requiresDistinct;
			return _queryKeywords;
		}
		/// <summary>
		/// Uses the same caching and query state binding as InsertKeywords, but for keyword
		/// records. Each folder record is appended after the query's records and is never skipped
		/// as a duplicate. The distinct flag is set when a record already in the list, including a
		/// folder record appended earlier, has the same keyword group ID.
		/// </summary>
		internal List<QueryRecord> InsertKeywordRecords(Session session, QueryState queryState, out bool requiresDistinct)
		{
			requiresDistinct = false;
			if (_queryState != null && _queryState != queryState)
			{
				throw new ArgumentException();
			}
			if (_queryRecords != null)
			{
				requiresDistinct = this._requiresDistinct;
				return _queryRecords;
			}
			_queryState = queryState;
			_queryRecords = new List<QueryRecord>(queryState.QueryRecords);
			if (_addedContainer)
			{
				foreach (QueryRecord queryRecord in _keywordRecords)
				{
					foreach (QueryRecord query in _queryRecords)
					{
						if (query.KeywordGroup.ID == queryRecord.KeywordGroup.ID)
						{
							_requiresDistinct = true; // a krt field occurs more than once
							break;
						}
					}
					_queryRecords.Add(queryRecord);
				}
			}
			requiresDistinct = _requiresDistinct;
			return _queryRecords;
		}
	}
	#endregion
}
