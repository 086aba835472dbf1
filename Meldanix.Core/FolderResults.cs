/*
 * Enumerates folder query results, leaving out duplicates and folders the session may not see. An
 * instance either reads its own rows or forwards work to a wrapped FolderResults. That wrapped set
 * appears after Refresh or SortResults re-executes the attached query, and it then handles
 * enumeration, Current, equality, hashing and ToString. The Secure, ForceRuntimeCheck and
 * ForceDistinctResults setters pass their values to any wrapped instance, and Refresh copies
 * Secure and ForceDistinctResults onto the new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Foldering;

namespace Meldanix.Core
{
	public class FolderResults : Meldanix.Data.Legacy.DataObjectResults<Folder>, ICoreSessionState, Meldanix.Data.Legacy.ISessionState
	{
		private bool _secure = true;
		/// <summary>
		/// Defaults to true, so runtime keyword security is forced unless a caller turns it off.
		/// </summary>
		private bool _runTimeCheckRequired = true;

		private Session _session;
		private FolderResults _wrappedFolderResults;
		private ISortableFolderQuery _folderQuery;
		private bool _isDisposed;

		private bool _forceDistinctResults;
		/// <summary>
		/// IDs already accepted; used only when ForceDistinctResults is on, and created on first
		/// use.
		/// </summary>
		private HashSet<long> _foundIDs;

		public virtual QueryDisplayItemList DisplayItems
		{
			get
			{
				// Without a wrapped result set, the display items come from Tag and are null when
				// Tag holds anything else.
				return _wrappedFolderResults == null ? Tag as QueryDisplayItemList : _wrappedFolderResults.DisplayItems;
			}
		}

		public bool Secure
		{
			get { return _secure; }
			set
			{
				_secure = value;
				if (_wrappedFolderResults != null)
					_wrappedFolderResults.Secure = value;
			}
		}

		public bool ForceRuntimeCheck
		{
			get { return _runTimeCheckRequired; }
			set
			{
				_runTimeCheckRequired = value;
				if (_wrappedFolderResults != null)
					_wrappedFolderResults.ForceRuntimeCheck = value;
			}
		}

		public bool ForceDistinctResults
		{
			get { return _forceDistinctResults; }
			set
			{
				_forceDistinctResults = value;
				if (_wrappedFolderResults != null)
					_wrappedFolderResults.ForceDistinctResults = value;
			}
		}

		public override Folder Current
		{
			get { return _wrappedFolderResults == null ? base.Current : _wrappedFolderResults.Current; }
			protected set
			{
				if (_wrappedFolderResults == null)
				{
					base.Current = value;
				}
				else
				{
					_wrappedFolderResults.Current = value;
				}
			}
		}

		/// <summary>
		/// Returns a clone only when the attached query is a concrete FolderQuery, otherwise null,
		/// so edits to the copy leave this query untouched.
		/// </summary>
		protected FolderQuery CopyFolderQuery(Session session)
		{
			FolderQuery folderQuery = _folderQuery as FolderQuery;
			return folderQuery == null ? null : (FolderQuery) folderQuery.Clone();
		}

		public override bool MoveNext()
		{
			return _wrappedFolderResults == null ? base.MoveNext() : _wrappedFolderResults.MoveNext();
		}

		public override bool Equals(object obj)
		{
			return _wrappedFolderResults == null ? base.Equals(obj) : _wrappedFolderResults.Equals(obj);
		}

		public override int GetHashCode()
		{
			return _wrappedFolderResults == null ? base.GetHashCode() : _wrappedFolderResults.GetHashCode();
		}

		public override string ToString()
		{
			return _wrappedFolderResults == null ? base.ToString() : _wrappedFolderResults.ToString();
		}

		/// <summary>
		/// The flag keeps the wrapped results from being disposed twice, and they are disposed only
		/// on the explicit path. base.Dispose still runs on every call.
		/// </summary>
		protected override void Dispose(bool isDisposing)
		{
			if (!_isDisposed)
			{
				if (isDisposing && _wrappedFolderResults != null)
					(_wrappedFolderResults as IDisposable).Dispose();
				_isDisposed = true;
			}
			base.Dispose(isDisposing);
		}

		protected FolderResults WrappedResults
		{
			get { return _wrappedFolderResults; }
		}

		public ISortableFolderQuery FolderQuery
		{
			get { return _folderQuery; }
			set { _folderQuery = value; }
		}

		private HashSet<long> FoundIDs
		{
			get
			{
				if (_foundIDs == null)
				{
					_foundIDs = new HashSet<long>();
				}

				return _foundIDs;
			}
		}

		/// <summary>
		/// Checks run in this order: duplicate ID, folder type visibility, Search privilege, then
		/// runtime keyword security. The ID is recorded before the security checks, so a second
		/// copy of a rejected folder is dropped without rechecking.
		/// </summary>
		protected override bool allowInsert(Folder folder)
		{
			if (ForceDistinctResults)
			{
				if(FoundIDs.Contains(folder.ID))
					return false;
				FoundIDs.Add(folder.ID);
			}

			if (_secure)
			{
				//Check folder type security
				if (FolderType.GetFolderTypes(_session).Find(folder.FolderTypeID) == null)
				{
					return false;
				}

				//Check folder privilege
				if (!User.GetFolderTypePrivileges(_session, FolderPrivilege.Search, folder.FolderTypeID))
				{
					return false;
				}

				bool rtsRequired = false;
				if (ForceRuntimeCheck)
				{
					rtsRequired = true;
				}
				else
				{
					//Check to see if we actually need to perform runtime security. 
					//We aren't guaranteed to perform it even in this check, as the security manager has its
					//own logic on deciding when runtime security queries are necessary
					rtsRequired = SecurityManager.GetSecurityManager(_session)
						.PerformRuntimeCheckForContainer(folder.FolderType.KeywordTypes);
				}

				//Check runtime security
				if (rtsRequired)
				{
					// Once runtime security applies, its answer alone decides whether the folder
					// is included.
					return SecurityManager.GetSecurityManager(_session)
						.CheckRetrievalSecurityKeywordsOnFolder(folder, ForceRuntimeCheck);
				}
			}

			return true;
		}

		#region ICoreSessionState Members

		public Session Session
		{
			get { return _session; }
			set { _session = value; }
		}

		#endregion

		#region ISessionState Members

		public object SessionObject
		{
			get { return _session; }
			set { _session = value as Session; }
		}

		#endregion

		/// <summary>
		/// Internal write-only route to the same field as FolderQuery.
		/// </summary>
		internal ISortableFolderQuery SortableFolderQuery
		{
			set { _folderQuery = value; }
		}

		#region ISortableFolderResult Members

		/// <summary>
		/// Replaces the query's sort with a single attribute or keyword type sort, then
		/// re-executes. A token type not listed here adds no sort key but still refreshes, while
		/// None throws before refreshing. Does nothing when no query is attached.
		/// </summary>
		public virtual void SortResults(QueryDisplayItem item, DisplayItemOrder order)
		{
			if (_folderQuery == null)
				return;

			//Clear old sort string out
			_folderQuery.ClearSort();

			//Replace with new one
			switch (item.Type)
			{
				case DisplayItemTokenType.Attribute:
					_folderQuery.AddSortAttribute(item.TokenValue, order);
					break;
				case DisplayItemTokenType.KeywordType:
					_folderQuery.AddSortKeywordType(item.KeywordType, order);
					break;
				case DisplayItemTokenType.None:
					throw new ArgumentException("DisplayItemTokenType is invalid.", nameof(item));
			}

			Refresh();
		}

		/// <summary>
		/// Any ISortableFolderQuery works here, but only a concrete FolderQuery has AddToHistory
		/// switched off before the re-run.
		/// </summary>
		public virtual void Refresh()
		{
			if (_folderQuery == null)
				return;

			//Clean up results if necessary
			if (_wrappedFolderResults != null)
				((IDisposable) _wrappedFolderResults).Dispose();

			//Prune out the old contents from the history list
			FolderQuery folderQuery = _folderQuery as FolderQuery;
			if (folderQuery != null)
			{
				folderQuery.AddToHistory = false;
			}

			//Execute query and transfer properties
			_wrappedFolderResults = _folderQuery.Execute();
			_wrappedFolderResults.Secure = Secure;
			_wrappedFolderResults.ForceDistinctResults = ForceDistinctResults;
		}

		/// <summary>
		/// Unlike Refresh, this requires a concrete FolderQuery and throws NotSupportedException
		/// otherwise. It then executes the query into a new TcustomResults instance.
		/// </summary>
		public virtual void Refresh<TcustomResults>() where TcustomResults : FolderResults, new()
		{
			if (_folderQuery == null)
			{
				return;
			}

			FolderQuery folderQuery = _folderQuery as FolderQuery;
			if (folderQuery == null)
			{
				throw new NotSupportedException("FolderResults object must contain a FolderQuery");
			}

			//Prune out the old contents from the history list
			folderQuery.AddToHistory = false;

			//Clean up results if necessary
			if (_wrappedFolderResults != null)
			{
				_wrappedFolderResults.Dispose();
			}

			//Execute query and transfer properties
			_wrappedFolderResults = (FolderResults) folderQuery.Execute<TcustomResults>();
			_wrappedFolderResults.Secure = Secure;
			_wrappedFolderResults.ForceDistinctResults = ForceDistinctResults;
		}

		#endregion

		#region ISortableFolderResult Members

		/// <summary>
		/// Saves the column layout only for a FolderQuery with a custom filter; other queries are
		/// ignored.
		/// </summary>
		public void SaveDisplayColumns(Session session, long sequenceNum, long width, long groupSequenceNum)
		{
			if (_folderQuery == null)
				return;

			FolderQuery folderQuery = _folderQuery as FolderQuery;
			if (folderQuery != null && folderQuery.HasCustomFilter)
				folderQuery.SaveDisplayColumns(session, sequenceNum, width, groupSequenceNum);
		}

		#endregion
	}
}
