using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenteLor;
using Meldanix.Types;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data.StaticQuery;
using Meldanix.Security.Cryptography;

namespace Meldanix.Core
{
	/// <summary>
	/// Provides app server access to a markup.
	/// </summary>
	/// <preliminary />
	/// <remarks>Preliminary APIs are subject to change.</remarks>
	public class Markup : Meldanix.Data.Legacy.IDataIndexedById, Meldanix.ICoreObjectIndexedById, ICoreSessionState, Meldanix.Data.Legacy.ISessionState, ILockable
	{
		/// <summary>
		/// Row carrying the annotated document, page, layer, revision range, data type and hash.
		/// </summary>
		private markupitem _mi;
		private itemdata _it;

		private Session _session;

		private Document _markupdoc;

		/// <summary />
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		internal Markup(Session session, itemdata it, markupitem mi)
		{
			_mi = mi;
			_it = it;
			_session = session;

			// The markup's own stored document is the itemdata record; CompositeDocumentID is the
			// page-bearing document it annotates.
			_markupdoc = new CoreDocument(_session, it);
		}

		/// <summary>
		/// Gets the ID of the composite document to which this markup is associated.
		/// </summary>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public long CompositeDocumentID { get { return _mi.itemnum; } }

		/// <summary>
		/// Gets the markup ID.
		/// </summary>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public long ID { get { return _mi.markupitemnum; } }

		/// <summary>
		/// Id of the minimum document revision for the data
		/// </summary>
		public long MinDocRevNum { get { return _mi.mindocrev; } }

		/// <summary>
		/// Id of the maximum document revision for the data
		/// </summary>
		public long MaxDocRevNum { get { return _mi.maxdocrev; } }

		/// <summary>
		/// Gets the sequence number for the layer to which this markup is linked.
		/// </summary>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public long Layer { get { return _mi.seqnum; } }

		/// <summary>
		/// Gets the page number for the document page to which this markup is linked.
		/// </summary>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public long PageNumber { get { return _mi.itempagenum; } }

		/// <summary>
		/// Gets the page hash for page data associated with this markup.
		/// </summary>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public string PageDataHash
		{
			get
			{
				return _mi.hashdata;
			}
		}

		/// <summary>
		/// Gets the ID of the user who is linked to this markup.
		/// </summary>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public long UserId { get { return _it.usernum; } }

		/// <summary>
		/// Gets the type of page level data linked to this markup.
		/// </summary>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public Common.Core.MarkupType DataType { get { return (Common.Core.MarkupType)_mi.datatype; } }

		/// <summary>
		/// Gets the name of this markup.
		/// </summary>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public string Name
		{
			// The name is the file-name part of the first page's relative path of the markup
			// document's latest revision; the privilege override lets a caller without file rights
			// still read it.
			get
			{
				string name;
				string ext;
				string filePath;

				using (Session.Security.OverrideDocumentTypePrivilegeChecks(
					new[] { DocumentPrivilege.RETRIEVEFILE, DocumentPrivilege.VIEWFILE }) )
				{
					CompositeDocument.SplitPath(_markupdoc.DefaultRenditionOfLatestRevision.Pages[0].RelativePath,
						out filePath, out name, out ext);
				}

				return name;
			}
		}

		/// <summary>
		/// Gets the data associated with this markup.
		/// </summary>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public PageData Data
		{
			// Each call opens a fresh stream on the stored page, so the caller owns the returned
			// PageData and must dispose it, as the refresh code does with using.
			get
			{
				DocumentPage docpg;
				using ( Session.Security.OverrideDocumentTypePrivilegeChecks(
						new List<DocumentPrivilege>
					{
						DocumentPrivilege.RETRIEVEFILE,
						DocumentPrivilege.VIEWFILE
					} ) )
				{
					// Only page 0 is read because each markup is stored as a one-page document.
					docpg = _markupdoc.DefaultRenditionOfLatestRevision.Pages[0];
				}

				string filePath;
				string backingFile;
				string ext;
				CompositeDocument.SplitPath(docpg.RelativePath, out filePath, out backingFile, out ext);

				PageData pData = new PageData(Meldanix.Core.PlatterManagement.Factory.GetRetrieval(_session).
					GetStream(docpg), ext)
					{
						GeneralProperties =
							{
								PageNumber = PageNumber,
								Layer = Layer,
								BackingFile = backingFile
							}
					};

				return pData; 
			}
		}

		#region static methods
		/// <summary>
		/// Gets the name of the first document associated with the active document's markup.
		/// </summary>
		/// <remarks>
		/// This method is obsolete. 
		/// Returns the name of an internal document associated with the passed markup.
		/// </remarks>
		public static string DocNameFromMarkup(Session session, long MarkupDocId)
		{
			// The markup is loaded under the caller's own rights; only the lookup of the annotated
			// document bypasses query security.
			var m = Markup.FromID(session, MarkupDocId);

			using (session.Security.OverrideDocumentQuerySecurityChecks())
			{
				return Document.FromID(session, m.CompositeDocumentID).NameLocalized;
			}
		}

		/// <summary>
		/// Creates a Markup object from an ID.
		/// </summary>
		/// <param name="session">The session used to find the markup.</param>
		/// <param name="markupDocId">The item number of the markup.</param>
		/// <returns>A Markup object corresponding to <paramref name="markupDocId"/>.</returns>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public static Markup FromID(Session session, long markupDocId)
		{
			AggregateDataObject aggRecord = MarkupDataAccessRegistry.Instance.GetService().Create(session)
				.GetMarkup(markupDocId);
			var it = aggRecord.GetDataObject<itemdata>();
			var mi = aggRecord.GetDataObject<markupitem>();

			return new Markup(session, it, mi);
		}

		/// <summary>
		/// For a specific document, gets all markups that have been attached to any pages in the document.
		/// </summary>
		/// <param name="session">The session used to find the markups associated with the document.</param>
		/// <param name="docId">The ID of the composite document for which to search.</param>
		/// <returns>A collection of markups.</returns>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public static MarkupCollection GetMarkupsByID(Session session, long docId)
		{
			var markupList = new MarkupCollection();
			var aggData = MarkupDataAccessRegistry.Instance.GetService().Create(session).GetMarkups(docId);

			foreach (AggregateDataObject aggRecord in aggData)
			{
				var it = aggRecord.GetDataObject<itemdata>();
				var mi = aggRecord.GetDataObject<markupitem>();
				markupList.Add(new Markup(session, (itemdata)it, (markupitem)mi));
			}

			return markupList;
		}

		/// <summary>
		/// For a specific document revision, gets all markups that have been attached to any pages in the revision.
		/// </summary>
		/// <param name="session">The session used to find the markups associated with the document.</param>
		/// <param name="documentID">The ID of the composite document for which to search.</param>
		/// <param name="revisionID">The ID of the revision of the document for which to search.</param>
		/// <returns>A collection of markups.</returns>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public static MarkupCollection GetMarkupsByID(Session session, long documentID, long revisionID)
		{
			// Keeps a markup when the revision lies inside its inclusive range, e.g. a markup
			// spanning 3 to 5 is returned for revisions 3, 4 and 5 but not 6.
			MarkupCollection markups = GetMarkupsByID(session, documentID);
			MarkupCollection filteredMarkups = new MarkupCollection();
			foreach (Markup markup in markups)
			{
				if (revisionID >= markup.MinDocRevNum && revisionID <= markup.MaxDocRevNum)
				{
					filteredMarkups.Add(markup);
				}
			}
			return filteredMarkups;
		}
		
		/// <summary>
		/// Determines whether a specific document has markups attached, regardless of the markup layer or page.
		/// </summary>
		/// <param name="session">The session used to search for the markup.</param>
		/// <param name="documentID">The ID of the document for which to search.</param>
		/// <returns>True if the document has at least one markup attached; otherwise, false.</returns>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public static bool HasMarkups(Session session, long documentID)
		{
			return 0 < MarkupDataAccessRegistry.Instance.GetService().Create(session).GetNumberOfMarkups(documentID);
		}

		/// <summary>
		/// Determines whether a specific document has markups attached to a given revision.
		/// </summary>
		/// <param name="session">The session used to search for the markup.</param>
		/// <param name="documentID">The ID of the document for which to search.</param>
		/// <param name="revisionID">The ID of the revision for which to search.</param>
		/// <returns>True if the document revisions has at least one markup attached; otherwise, false.</returns>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public static bool RevisionHasMarkups(Session session, long documentID, long revisionID)
		{
			return 0 < MarkupDataAccessRegistry.Instance.GetService().Create(session).GetNumberOfMarkupsForRevision(documentID, revisionID);
		}

		/// <summary>
		/// Attaches a markup to a specific document and page using a specific layer.
		/// </summary>
		/// <param name="session">The session used to attach the markup.</param>
		/// <param name="DocId">The ID of the composite document to modify.</param>
		/// <param name="data">The markup data to attach to the specified page of the specified document.</param>
		/// <param name="pageID">The ID of the page of the specified document to which to attach the markup.</param>
		/// <param name="layerID">The ID (sequence number) of the layer where the markup should be attached.</param>
		/// <param name="fileType">The file type to use for the new markup.</param>
		/// <param name="filePath">The name of the file (or the path to a pseudo-file so that Meldanix.IO.Path.GetExtension can return a valid extension) containing the markup.</param>
		/// <param name="revisionID">The ID of the document revision to which this markup applies.</param>
		/// <param name="markupType">The type of markup data.</param>
		/// <param name="userID"></param>
		/// <returns>The ID of the new markup.</returns>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public static long AttachMarkup(Session session, long DocId, PageData data, long pageID, long layerID, FileType fileType,
		    string filePath, long revisionID, Common.Core.MarkupType markupType, long userID)
		{
			var props = new MarkupProps(data, pageID, layerID, fileType, filePath, revisionID, markupType, userID);
			return attachMarkup(session, DocId, props);
		}

		/// <summary>
		/// Removes a markup from a specific page and layer of a document.
		/// </summary>
		/// 
		/// <param name="session">The session used to remove the markup.</param>
		/// <param name="DocId">The ID of the composite document to modify.</param>
		/// <param name="pageID">The ID of the composite document page from which to remove the markup.</param>
		/// <param name="layerID">The ID of the layer from which to remove the markup.</param>
		/// <remarks>
		/// <para>This method detaches a markup from the document object. The <see cref="Document.Save"/> method is not required in order for the detach to take place.</para>
		/// <para>Attempting to detach a markup from a document that already has a lock on that markup will cause the function to throw an exception.</para>
		/// </remarks>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public static void DetachMarkup(Session session, long DocId, long pageID, long layerID)
		{
			// Determine the markup being operated on using the passed-in itemID, pageID, 
			// and seqNum.
			var mi = new markupitem();
			// Only document, page and layer are set, so the delete matches by that position rather
			// than by markup ID.
			mi.itemnum = DocId;
			mi.itempagenum = pageID;
			mi.seqnum = layerID;

			MarkupDataAccessRegistry.Instance.GetService().Create(session).DeleteMarkup(mi);
		}

		/// <summary>
		/// Removes a markup from a document, removing it from every page and layer.
		/// </summary>
		/// <param name="session">The session used to acquire the markup.</param>
		/// <param name="documentID">The document to which the markup is attached.</param>
		/// <param name="markupDocumentID">The document ID of the markup to remove.</param>
		/// <exception cref="ObjectNotFoundException">
		/// The markup could not be found to acquire a lock on it.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// The markup was found to already be locked by another session
		/// or was locked but the session acquiring the lock could not be determined.
		/// </exception>
		/// <exception cref="UnauthorizedAccessException">
		/// The current session doesn't have access to delete the markup document.
		/// </exception>
		public static void DeleteMarkup(Session session, long documentID, long markupDocumentID)
		{
			// The link row is removed before the markup document, so a failure in the delete
			// leaves an orphaned document rather than a link to nothing.
			MarkupDataAccessRegistry.Instance.GetService().Create(session).DeleteMarkup(documentID, markupDocumentID);
			// DELETE is granted only for this document, so callers need no rights on the system
			// markup type.
			using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DELETE))
			{
				Document markupDoc = Document.FromID(session, markupDocumentID);
				markupDoc.Delete();
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="markupItemNumber"></param>
		/// <param name="lockAcquiredSuccessfully"></param>
		/// <param name="lockAcquiredUserName"></param>
		public static void AcquireLockOnUserMarkup(Session session, long markupItemNumber, out bool lockAcquiredSuccessfully,
			out string lockAcquiredUserName)
		{
			Markup m = Markup.FromID(session, markupItemNumber);
			TryGetMarkupLock(session, m, out lockAcquiredSuccessfully, out lockAcquiredUserName);
		}

		/// <summary>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="markup"></param>
		/// <param name="lockAcquiredSuccessfully"></param>
		/// <param name="lockAcquiredUserName"></param>
		public static void AcquireLockOnUserMarkup(Session session, Markup markup, out bool lockAcquiredSuccessfully,
			out string lockAcquiredUserName)
		{
			TryGetMarkupLock(session, markup, out lockAcquiredSuccessfully, out lockAcquiredUserName);
		}

		/// <summary>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="markup"></param>
		/// <param name="lockAcquiredSuccessfully"></param>
		/// <param name="lockAcquiredUserName"></param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Avoid breaking behaviors on upgrade")]
		private static void TryGetMarkupLock(Session session, Markup markup, out bool lockAcquiredSuccessfully,
			out string lockAcquiredUserName)
		{
			LockableItem lockItem = null;
			LockManager locker = new LockManager(session);
			
			lockAcquiredSuccessfully = false;
			// Success needs both a true result and AlreadyInLock status; any other status reports
			// failure even when TryLock returns true.
			if(locker.TryLock(new LockableItem(session, markup), out lockItem)
				&& lockItem.LockStatus == Common.Core.LockStatus.AlreadyInLock)
			{
				lockAcquiredSuccessfully = true;
			}

			string userName = string.Empty;
			// The lock holder's name is filled in whether or not the lock was won, so on failure
			// it tells who holds it.
			if(lockItem != null)
			{
				userName = CachedUserInfoProvider.GetCachedUserInfo(
					session.DataSourceName).Find(lockItem.UserID).Name;
			}
			lockAcquiredUserName = userName;
		}

		/// <summary>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="markupItemNumber"></param>
		/// <param name="lockReleasedSuccessfully"></param>
		public static void ReleaseLockOnUserMarkup(Session session, long markupItemNumber, out bool lockReleasedSuccessfully)
		{
			Markup m = Markup.FromID(session, markupItemNumber);
			LockManager locker = new LockManager(session);
			lockReleasedSuccessfully = locker.TryUnlock(new LockableItem(session, m));
		}

		/// <summary>
		/// Checks if a markup is locked by the given session.
		/// </summary>
		/// 
		/// <param name="session">The session used to find the markup</param>
		/// <param name="markupID">The ID of the markup</param>
		/// <returns>True if the markup is locked by the passed in session, false otherwise.</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Avoid breaking behaviors on upgrade")]
		public static bool IsMarkupLockedByCurrentSession(Session session, long markupID)
		{
			var isLockedByCurrentSession = false;
			
			Markup m = Markup.FromID(session, markupID);
			LockManager locker = new LockManager(session);
			LockableItem item = new LockableItem(session, m);
			// The type must match the Update lock that LockType reports, or the lookup would miss
			// the lock.
			item.LockType = Common.Core.LockType.Update;
			LockableItem retItem;

			if(locker.IsLocked(item, out retItem))
			{
				// CanLock on an existing lock is read as meaning this session already owns it.
				isLockedByCurrentSession = retItem.LockStatus == Common.Core.LockStatus.CanLock;
			}

			return isLockedByCurrentSession;
		}

		/// <summary>
		/// Gets the list of markup ids, markup data, and user for refresh action.
		/// </summary>
		/// <param name="session">A session that has access to utilize TrackDoc methods</param>
		/// <param name="docId">The document ID</param>
		/// <param name="revId">The revision ID</param>
		/// <param name="markupProps">The markupProps gathered from the client</param>
		/// <param name="markupsToRefresh">The list to be populated</param>
		[Obsolete("This API does not scale well with the number of markups and is extremely reliant on the binary data of the received markups. " +
			"Prefer GetRangeOfMarkupIdsAndHashForRefreshAction in combination with GetModifiedMarkupsForRefreshAction(session, docId, revId, markupIds, out markupsToRefresh).")]
		public static void GetModifiedMarkupsForRefreshAction(Session session, long docId, long revId, ElementList markupProps,
			out ElementList markupsToRefresh)
		{			
			markupsToRefresh = new ElementList("MarkupsToRefreshList");
			
			var markups = GetMarkupsByID(session, docId);
			// -1 stands for the latest revision of the document.
			if (revId == -1)
			{
			    var doc = Document.FromID(session, docId);
			    revId = doc.MaximumRevisionID;
			}
			foreach (var markup in markups)
			{
				// Only markups created at this exact revision are considered, not every markup
				// whose range covers it.
				if(markup.MinDocRevNum == revId)
				{
					bool toBeRefreshed = true;
				
					foreach(var markupProp in markupProps)
					{
						// A markup is skipped only when the client already has the same ID with
						// the same hash; any difference, or an unknown ID, sends the full data.
						if(markup.ID == Convert.ToInt64(markupProp.GetProperty("MarkupItemNumber"))
							&& markup.PageDataHash == markupProp.GetProperty("PageDataHash").ToString())
						{
							toBeRefreshed = false;
						}
					}

					if(toBeRefreshed)
					{
						var markupElem = new Element("Markup");
					
						using (PageData data = markup.Data)
						{
							var userInfoProvider = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName);
							var userInfo = userInfoProvider.Find(markup.UserId);

							// The cast to int limits a single markup to 2 GB, and a single Read
							// call is relied on to fill the buffer.
							byte[] dataBytes = new byte[data.Stream.Length];
							data.Stream.Read(dataBytes, 0, (int)data.Stream.Length);
							
							#pragma warning disable CA2000
							markupElem.SetProperty("MarkupData", Convert.ToBase64String(dataBytes));
							#pragma warning restore CA2000
							markupElem.SetProperty("UserId", userInfo.ID);
							markupElem.SetProperty("UserName", userInfo.Name);
							markupElem.SetProperty("LayerId", markup.Layer);
							markupElem.SetProperty("MarkupItemNumber", markup.ID);
							markupElem.SetProperty("PageDataHash", markup.PageDataHash);
							
							markupsToRefresh.Add(markupElem);
						}
					}
				}
			}
		}

		/// <summary>
		/// Updates the MaxDocRevision of the passed in ItemNum, expects a call to the TrackDoc DA layer.
		/// </summary>
		/// <param name="session">A session that has access to utilize TrackDoc methods</param>
		/// <param name="documentID">The ID of the Document that is being updated</param>
		/// <param name="maxDocRevision">The new MaxDocRevision the passed in ItemNum is being updated with</param>
		public static void UpdateMaxDocRevision(Session session, long documentID, long maxDocRevision)
		{
			MarkupDataAccessRegistry.Instance.GetService().Create(session).UpdateMaxDocRevisionForMarkup(
				documentID, maxDocRevision);
		}

		/// <summary />
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		private static long attachMarkup(Session session, long DocId, MarkupProps markupProps)
		{
			// Do the following checks:
			// 1) Check if the user has access to the "SYS Markup Image" document type. If not, throw an
			// exception. There is no way a markup document can be created if the user doesn't have access to the doc type
			if (DocumentType.FromID(session, (long)global::Meldanix.Common.Core.SystemDocumentTypes.Markup) == null)
			{
				throw new InvalidOperationException(
					"User does not have access rights to Document Type SYS Markup Image");
			}
			
			// 2) Check if the selected document already has a markup on the page/layer. This will tell if we are modifying
			// an existing markup rather than creating a new one
			var markupDataAccess = MarkupDataAccessRegistry.Instance.GetService().Create(session);
			markupitem mi = null;

			long markupItemNum = 0;

			long userIdToUse = 0;

			if (markupProps.HasOwner)
			{
				// A UserID of 0 means the markup belongs to the session's own user.
				userIdToUse = (markupProps.UserID == 0) ? session.User.ID : markupProps.UserID;
				// Owned markups are matched per user and revision, so two users can each hold one
				// on the same page and layer.
				mi = markupDataAccess.NewMarkupCheck(DocId, markupProps.PageId, markupProps.LayerId, markupProps.RevisionId.Value, userIdToUse);
			}
			else
			{
				mi = markupDataAccess.NewMarkupCheck(DocId, markupProps.PageId, markupProps.LayerId);
			}

			// An existing markup is overwritten in place and keeps its ID; only its stored content
			// and hash change.
			if (mi != null) // We found an existing markup!
			{
				// Overwrite the document associated with the markup
				Document markupDoc = Document.FromID(session, mi.markupitemnum);
				documentUpdate(session, markupDoc, markupProps.PageData, null, markupProps.FileType);

				if (markupProps.UsesHash)
				{
					string hashdata = string.Empty;
					computePageDataHash(markupProps.PageData, out hashdata);
					mi.hashdata = hashdata;
					// The hash is saved only when used, so an existing hash can go stale if
					// UsesHash is false on an update.
					markupDataAccess.Update(mi);
				}

				// Store the ID of the existing markup.
				markupItemNum = mi.markupitemnum;

				Audit.LogTransactionItem.DocModMarkUpLayerModified logTran = Audit.AuditEntry.NewEntry<Audit.LogTransactionItem.DocModMarkUpLayerModified>(session);
				logTran.Document = Document.FromID(session, DocId);
				logTran.Save();
			}
			else // There is no markup here, so create a new markup document to associate the markup with the doc
			{
				mi = new markupitem();
				newMarkup(session, DocId, markupProps, mi, markupDataAccess);

				if (markupProps.UsesHash)
				{
					string hashdata = string.Empty;
					computePageDataHash(markupProps.PageData, out hashdata);
					mi.hashdata = hashdata;
				}

				// The hash must be set before Insert, because for new markups there is no later
				// Update.
				markupDataAccess.Insert(mi);

				// Store the ID of the new markup.
				markupItemNum = mi.markupitemnum;

				// Update the new markup
				if (markupProps.HasOwner && userIdToUse != session.User.ID)
				{
					// The markup document is stored under the session user, so its owner is
					// reassigned afterwards when it belongs to someone else.
					Document markupDoc = Document.FromID(session, mi.markupitemnum);
					markupDoc.UserID = userIdToUse;
					markupDoc.Save();
				}

				Audit.LogTransactionItem.DocModMarkUpLayerAdded logTran = Audit.AuditEntry.NewEntry<Audit.LogTransactionItem.DocModMarkUpLayerAdded>(session);
				logTran.Document = Document.FromID(session, DocId);
				logTran.Save();
			}

			return markupItemNum;
		}

		/// <summary />
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		private static void newMarkup(Session session, long DocId, MarkupProps markupProps, markupitem mi, IMarkupDataAccess da)
		{
			// Do some parameter checking
			if (markupProps.PageId < 0)
				throw new ArgumentOutOfRangeException("pageID", "The page number must be greater than or equal to zero.");
			// Zero is a valid page and layer; only negative values are rejected.
			if (markupProps.LayerId < 0)
				throw new ArgumentOutOfRangeException("layerID", "The layer sequence number must be greater than or equal to zero.");

			//Sets up the new markup to be added
			DocumentType docType = DocumentType.GetSystemDocumentType(session.DataSourceName, global::Meldanix.Common.Core.SystemDocumentTypes.Markup);

			// With no markup document type nothing is stored and mi stays empty, yet the caller
			// still inserts it.
			if (docType != null)
			{
				// set default file type
				markupProps.FileType = markupProps.FileType ?? docType.FileType;

				string filePath, backingFileName, extension;
				// The output order here differs from the other SplitPath calls, so the extension
				// is what is relied on.
				Meldanix.Core.CompositeDocument.SplitPath(markupProps.FilePath, out backingFileName, out filePath, out extension);

				if (!string.IsNullOrEmpty(extension))
				{
					markupProps.PageData.GeneralProperties.Extension = extension;
				}

				// Create the markup document
				var storageProvider = new StorageProvider(session);
				var docStorageProperties = new DocumentStorageProperties();
				docStorageProperties.DocumentProperties.DocumentType = docType;
				docStorageProperties.SystemProperties.FileType = markupProps.FileType;

			    Document markupDoc = null;
				using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CREATE))
				{
				    markupDoc = storageProvider.StoreNewDocument(
				        markupProps.PageData, docStorageProperties);
				}

			    // Store the markup using the markup document ID
				mi.markupitemnum = markupDoc.ID;

				// Store the rest of the information
				mi.itemnum = DocId;
				mi.itempagenum = markupProps.PageId;
				mi.seqnum = markupProps.LayerId;
				mi.datatype = (long)markupProps.Type;

				// Without a revision the range fields keep their defaults.
				if (markupProps.RevisionId.HasValue)
				{
					mi.mindocrev = markupProps.RevisionId.Value;
					mi.maxdocrev = markupProps.RevisionId.Value;
				}
			}
		}

		/// <summary />
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		private static void documentUpdate(Session session, Document doc, PageData pageData, Meldanix.Common.Core.Keywords.KeywordRecordList kwrecords, FileType fileType)
		{
			// Check if anything is to be overwritten
			if (pageData == null && kwrecords == null)
				return;

			if (doc == null)
				throw new ArgumentNullException("doc", "Invalid document specification.");

			var storageProvider = new StorageProvider(session);
			var docStorageProperties = new DocumentStorageProperties();

			using (session.Security.OverrideDocumentTypePrivilegeChecks(
				new[] { DocumentPrivilege.RETRIEVEFILE, DocumentPrivilege.VIEWFILE}))
			{
				// Need to obtain default rendition to call UpdateDocument, so read everything. This is 
				// needed because we are loading the doc from the DB using two queries, while the 
				// SW module wants to use just one query
				docStorageProperties.DocumentProperties.Rendition = doc.DefaultRenditionOfLatestRevision;
			}

			docStorageProperties.DocumentProperties.Document = doc;
			docStorageProperties.DocumentProperties.DocumentType = doc.DocumentType;
			docStorageProperties.SystemProperties.FileType = fileType;
			docStorageProperties.KeywordProperties.KeywordRecords = kwrecords;

			// Overwrite the document
		    using (session.Security.OverrideDocumentTypePrivilegeChecks(
                DocumentPrivilege.MODIFY))
		    {
		        storageProvider.StoreDocumentOverwrite(pageData, docStorageProperties);
		    }
		}

		/// <summary>
		/// Computes the hash value of the page data contents
		/// </summary>
		/// <param name="pageData">PageData containing the hash value</param>
		/// <param name="pageDataHash">The hash data in the page</param>
		private static void computePageDataHash(PageData pageData, out string pageDataHash)
		{
			pageDataHash = string.Empty;
			// SHA-1 gives 20 bytes, rendered as 40 lowercase hex characters; the same form is
			// compared with the client's hash during refresh.
			using (var hashAlgorithm = HashProviderFactory.GetHashProvider(HashProviderAlgorithm.Sha1))
			{
				// The stream is read from its current position, so it must sit at the start or the
				// hash covers only part of the data.
				var hashInByteArray = hashAlgorithm.ComputeHash(StreamUtils.CopyStreamToByteArray(pageData.Stream));
				var hashInString = new StringBuilder(hashInByteArray.Length * 2);

				for (int i = 0; i < hashInByteArray.Length; i++)
				{
					hashInString.Append(hashInByteArray[i].ToString("x2"));
				}

				pageDataHash = hashInString.ToString();
			}
		}
		#endregion

		#region ICoreSessionState implementation
		/// <summary>
		/// Gets or sets the Session object that this Markup object references. 
		/// </summary>
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public object SessionObject
		{
			get { return _session; }
			set { _session = value as Session; }
		}

		/// <summary />
		/// <preliminary />
		/// <remarks>
		/// Preliminary APIs are subject to change.
		/// </remarks>
		public Session Session { get => _session; set => _session = value; }
		#endregion  ICoreSessionState implementation

		#region ILockable implementation
		/// <summary>
		/// The unique ID for a specific Markup object.  For a Markup, this returns the Markup ID.
		/// </summary>
		public long LockKeyID { get { return ID; } }

		/// <summary>
		/// The update lock type.
		/// </summary>
		public Meldanix.Common.Core.LockType LockType { get { return Common.Core.LockType.Update; } }

		/// <summary>
		/// The current time.
		/// </summary>
		public DateTime LockTime
		{
			// Reports the moment of the read rather than a stored lock time.
			get { return DateTime.Now; }
		}
		#endregion ILockable implementation

	}
}
