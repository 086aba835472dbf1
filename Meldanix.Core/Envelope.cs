/*
 * Represents a named envelope of documents owned by one user and decides who may rename, fill,
 * empty, share and delete it. Most rights checks go through CanI, which combines the session
 * user's client privileges with ownership or with the share flags held in the envelopeusernum and
 * userflags virtual columns. Every change is sent to the data-access service from
 * EnvelopeDataAccessRegistry. Additions, removals and new shares are then written to the audit
 * log. An envelope from Create must be saved before documents can be added, removed or shared, and
 * once deleted the instance refuses renaming and saving.
 */
using System;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogSecurityItem;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Core
{
	/// <summary>
	/// These two columns are bound by name to the private fields below rather than to dataObject,
	/// so renaming either field means changing its Property string too.
	/// </summary>
	[VirtualColumn("envelopeusernum", DataType.Numeric, Property = "_envelopeusernum")]
	[VirtualColumn("userflags", DataType.Numeric, Property = "_userflags")]
	public class Envelope : CoreDataObjectContainerSessionBased<FenteLor.envelope>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, IEnvelope
    {
		#region VirtualColumns
		/// <summary>
		/// Column-name constants that must stay equal to the strings in the VirtualColumn
		/// attributes above.
		/// </summary>
		internal class VirtualColumns
		{
			public const string VIRT_USERNUM = "envelopeusernum"; 
			public const string VIRT_FLAGS = "userflags"; 
		}
		#endregion

		private long _envelopeusernum;
		private long _userflags;

		/// <summary>
		/// Set only by DeleteDB; once true, the Name setter and Save both throw.
		/// </summary>
		private bool _deleted;
		public long ID
		{
			get
			{
				return dataObject.envelopenum;
			}
		}

		public string Name
		{
			get
			{
				return dataObject.envelopename;
			}
			set
			{
				if (Deleted)
				{
					throw new InvalidOperationException("Cannot name a deleted envelope.");
				}
				else
				{
					dataObject.envelopename = value;                
				}
			}
		}

		public long LargeIconID
		{
			get
			{
				return dataObject.bitmapnum;
			}
		}

		public long SmallIconID
		{
			get
			{
				return dataObject.iconnum;
			}
		}

		public long UserID
		{
			get
			{
				return dataObject.usernum;
			}
		}

		public string Label
		{
			get
			{
				return dataObject.labeltext;
			}
		}

		/// <summary>
		/// CanI, Shares and DeleteDB compare this value with the current user to treat that user as
		/// a sharee rather than the owner.
		/// </summary>
		public long EnvelopeUserId
		{
			get
			{
				return _envelopeusernum;
			}
		}

		public bool OwnedByCurrentUser
		{
			get
			{
				return UserID == CurrentUserId;
			}
		}

		public EnvelopePermissionFlags Permissions
		{
			get
			{
				return (EnvelopePermissionFlags)_userflags;
			}
		}

		/// <summary>
		/// Builds and runs a fresh query filtered by this envelope's ID on every read, so
		/// enumerating it twice queries twice.
		/// </summary>
		public DocumentResults Documents
		{
			get
			{
				DocumentQuery qry = new DocumentQuery(Session);

				EnvelopeQueryElement element = new EnvelopeQueryElement(this.ID);
				qry.AddQueryElement(element);
				qry.ConsumeQuery = false;
				return qry.Execute();
			}
		}

		public EnvelopeUserList Shares
		{
			get
			{
				validateRights();

				EnvelopeUserList retVal = null;

				// The owner always gets the shares; a sharee gets them only when their flags equal
				// exactly Add, Remove and Share, so Add|Remove alone returns an empty list rather
				// than throwing.
				if (UserID == CurrentUserId|| (EnvelopeUserId == CurrentUserId && Permissions == (EnvelopePermissionFlags.Add | EnvelopePermissionFlags.Remove | EnvelopePermissionFlags.Share)))
				{
					retVal = EnvelopeDataAccessRegistry.Instance.GetService().Create(Session).GetEnvelopeShares(this.ID);
				}
				else
				{
					retVal = new EnvelopeUserList();
				}

				return retVal;
			}
		}

		public Boolean IsSharingEnabled
		{
			get
			{
				return
					!SystemProperties.GetSystemProperties(Session.DataSourceName).DisableEnvelopeSharing &&
					User.AccessPermissionsWithOverrides(Session, Meldanix.ClientPrivilege.ShareEnvelopes);				
			}
		}

		/// <summary>
		/// Everyone needs the CreateEnvelopes privilege; after that the owner passes for any flag,
		/// a sharee passes only when FlagUtility finds the flag in their stored Permissions, and
		/// any other user gets false.
		/// </summary>
		public bool CanI(EnvelopePermissionFlags flag)
		{
			return User.AccessPermissionsWithOverrides(Session, Meldanix.ClientPrivilege.CreateEnvelopes) && (UserID == CurrentUserId || (EnvelopeUserId == CurrentUserId && Meldanix.Common.FlagUtility.IsFlagSet<EnvelopePermissionFlags>(Permissions, flag)));
		}

		/// <summary>
		/// Rights are checked before IsNew, so a caller without Add rights gets the NO_RIGHTS error
		/// even on an unsaved envelope.
		/// </summary>
		public void AddDocument(Document doc)
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(doc, "doc");

			if (CanI(EnvelopePermissionFlags.Add))
			{
				if (IsNew)
				{
					throw new InvalidOperationException("Envelope does not exist.");
				}

				Meldanix.Core.Data.IEnvelopeDataAccess dataAccessDO = EnvelopeDataAccessRegistry.Instance.GetService().Create(Session);
				// An existing link makes the call a silent no-op: no second row and no audit
				// entry.
				EnvelopeItem item = dataAccessDO.GetEnvelopeItem(this.ID, doc.ID);

				if (item == null)
				{
					item = new EnvelopeItem();
					item.DocID = doc.ID;
					item.EnvelopeID = this.ID;
					item.DocumentTypeID = 0; //just set this to nothing for now..

					dataAccessDO.Insert(item);

					DocumentProcessAddedToEnvelope logEntry = AuditEntry.NewEntry<DocumentProcessAddedToEnvelope>(Session);
					logEntry.Envelope = this;
					logEntry.Document = doc;
					logEntry.Save();
				}
			}
			else
			{
				throw new MeldanixException(string.Format("User #{0} has inadequate rights to envelope '{1}' ({2}).",
						CurrentUserId,
						Name,
						this.ID),
						"NO_RIGHTS");
			}
		}

		/// <summary>
		/// When FromID returns null, nothing happens and no error is raised.
		/// </summary>
		public void AddDocumentByID(long docId)
		{
			Document doc = Document.FromID(Session, docId);
			if (doc != null)
			{
				AddDocument(doc);
			}
		}

		public void Save()
		{
			if(!User.AccessPermissionsWithOverrides(Session, Meldanix.ClientPrivilege.CreateEnvelopes))
			{
				throw new InvalidOperationException("User does not have permission to create new Envelopes.");
			}

			if (Deleted)
			{
				throw new InvalidOperationException("Envelope has been deleted.");
			}
			if (String.IsNullOrEmpty(Name))
			{
				throw new InvalidOperationException("Envelope name cannot be blank.");
			}

			// The name clash is checked against the envelopes returned for the session user, not
			// for the envelope's owner.
			EnvelopeList envelopeHolder = GetEnvelopes(Session);

			//check name collision
			foreach (Envelope env in envelopeHolder)
			{
				// Names compare case-insensitively, so saving "Tax" when the same owner has
				// another envelope named "TAX" throws, while the ID test lets an envelope keep its
				// own name on re-save.
				if ((String.Compare(env.Name, Name, true) == 0) && (UserID == env.UserID) && (ID != env.ID))
				{
					throw new InvalidOperationException(String.Format("An envelope named '{0}' already exists.  User #{1}", 
							env.Name, 
							UserID));
				}
			}

			// Create already sets usernum, so this only fills the owner for a new envelope whose
			// usernum is still zero.
			if (IsNew && (dataObject.usernum == 0))
			{
				dataObject.usernum = Session.User.ID;
			}

			EnvelopeDataAccessRegistry.Instance.GetService().Create(Session).Save(this);
		}

		public void Delete()
		{
			if (IsNew)
			{
				throw new InvalidOperationException("Envelope does not exist.");
			}

			if (CanI(EnvelopePermissionFlags.View))
			{
				// The owner path first empties the envelope, writing one audit entry per document,
				// and only then deletes the envelope itself.
				if (UserID == CurrentUserId)
				{
					//remove all document items
					RemoveAllDocuments();
					//delete the envelope--usercheck is still done
					DeleteDB(Session);
				}
				else if (EnvelopeUserId == CurrentUserId)
				{
					// A sharee only drops their own link; the documents and other users' shares
					// stay in place.
					DeleteDB(Session);
				}
			}
			else
			{
				throw new MeldanixException(string.Format("User does not have rights to delete envelope '{0}' ({1}).", 
						Name, 
						this.ID), 
						"NO_RIGHTS");
			}
		}

		public void RemoveDocument(long docId)
		{
			if (IsNew)
			{
				throw new InvalidOperationException("Envelope does not exist.");
			}

			if (CanI(EnvelopePermissionFlags.Remove))
			{
				Meldanix.Core.Data.EnvelopeDataAccessRegistry.Instance.GetService().Create(Session).RemoveDocumentFromEnvelope(ID, docId);
					
				DocumentProcessRemovedFromEnvelope logEntry = AuditEntry.NewEntry<DocumentProcessRemovedFromEnvelope>(Session);
				logEntry.Envelope = this;
				Document removedDoc;
				// The document is reloaded after the removal with query checks suspended, so the
				// audit entry can name it even if the user could not otherwise query it.
				using (Session.Security.OverrideDocumentQuerySecurityChecks())
				{
					removedDoc = Document.FromID(Session, docId);
				}
				logEntry.Document = removedDoc;
				logEntry.Save();
			}
			else
			{
				throw new MeldanixException(string.Format("User #{0} does not have rights to envelope '{1}' ({2}).",
						CurrentUserId,
						Name,
						this.ID),							
						"NO_RIGHTS");
			}
		}

		public void RemoveAllDocuments()
		{
			if (IsNew)
			{
				throw new InvalidOperationException("Envelope does not exist.");
			}

			if (CanI(EnvelopePermissionFlags.Remove))
			{
				// The documents are copied out before the bulk removal because the envelope query
				// no longer returns them afterwards, and each one needs its own audit entry.
				System.Collections.Generic.List<Document> docsInEnvelope = new System.Collections.Generic.List<Document>();
				
				using (Session.Security.OverrideKeywordSecurityChecks())
				using (Session.Security.OverrideDocumentQuerySecurityChecks())
				{
					foreach (Document doc in Documents)
					{
						docsInEnvelope.Add(doc);
					}
				}

				Meldanix.Core.Data.EnvelopeDataAccessRegistry.Instance.GetService().Create(Session).RemoveDocumentsFromEnvelope(ID);

				foreach (Document doc in docsInEnvelope)
				{
					DocumentProcessAllDocsRemovedFromEnvelope logEntry = AuditEntry.NewEntry<DocumentProcessAllDocsRemovedFromEnvelope>(Session);
					logEntry.Envelope = this;
					logEntry.Document = doc;
					logEntry.Save();
				}

			}
			else
			{
				throw new MeldanixException(string.Format("User #{0} does not have rights to envelope '{1}' ({2}).",
						CurrentUserId,
						Name,
						this.ID),
						"NO_RIGHTS");
			}
		}

		/// <summary>
		/// A permissions value that casts to -1 asks for the share to be removed; any other value
		/// creates the share or replaces its flags.
		/// </summary>
		public void ShareEnvelope(long shareUserId, EnvelopePermissionFlags permissions)
		{
			if (IsNew)
			{
				throw new InvalidOperationException("Envelope does not exist.");
			}

			if (UserID == shareUserId)
			{
				throw new InvalidOperationException("Cannot share an envelope with the owner of the envelope.");
			}
			
			validateRights();

			if (!CanI(EnvelopePermissionFlags.Add | EnvelopePermissionFlags.Remove | EnvelopePermissionFlags.Share))
			{
				throw new MeldanixException(string.Format("User #{0} does not have rights to envelope '{1}' ({2}).",
						CurrentUserId,
						Name,
						this.ID),
						"NO_RIGHTS");
			}

			IEnvelopeDataAccess dataAccessDO = EnvelopeDataAccessRegistry.Instance.GetService().Create(this.Session);
			
			//get the current share if it exists
			EnvelopeUser share = dataAccessDO.GetEnvelopeShare(this.ID, shareUserId);
			
			//does this share already exist?
			if (share == null)
			{
				//check to see if they want to remove the share
				if ((long)permissions == -1)
				{
					// For example, passing -1 for a user with no share row throws here instead of
					// inserting a share.
					throw new InvalidOperationException(string.Format("Cannot remove share from envelope '{0}' ({1}) because it " +
							"is not shared to user #{2}.",
							Name,
							ID,
							shareUserId));
				}

				//we are sharing a new user to this envelope
				share = new EnvelopeUser();
				share.UserId = shareUserId;
				share.EnvelopeId = this.ID;
				share.Permissions = permissions;

				dataAccessDO.Insert(share);

				// Only a brand-new share is audited; the flag updates and removals below write no
				// log entry.
				ConfigEnvelopeShared logEntry = AuditEntry.NewEntry<ConfigEnvelopeShared>(Session);
				logEntry.EnvelopeID = this.ID;
				logEntry.OtherUserDisplayName = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(shareUserId).DisplayName;
				logEntry.Save();
			}
			else
			{
				if ((long)permissions == -1)
				{
					dataAccessDO.RemoveShare(shareUserId, this.ID);
				}
				else
				{
					share.Permissions = permissions;
					dataAccessDO.Update(share);
				}
			}
		}

		/// <summary>
		/// Even listing envelopes requires the CreateEnvelopes privilege.
		/// </summary>
		public static EnvelopeList GetEnvelopes(Session session)
		{
			if (!User.AccessPermissionsWithOverrides(session, Meldanix.ClientPrivilege.CreateEnvelopes))
			{
				throw new InvalidOperationException("User does not have permission to view Envelopes.");
			}

			return EnvelopeDataAccessRegistry.Instance.GetService().Create(session).GetEnvelopesForUser(session.User.ID);
		}

		public static Envelope GetEnvelopeForUserById(Session session, long EnvelopeId)
		{
			if (!User.AccessPermissionsWithOverrides(session, Meldanix.ClientPrivilege.CreateEnvelopes))
			{
				throw new InvalidOperationException("User does not have permission to view Envelopes.");
			}

			return EnvelopeDataAccessRegistry.Instance.GetService().Create(session).GetEnvelopeForUserById(session.User.ID, EnvelopeId);
		}

		/// <summary>
		/// Builds an unsaved envelope whose virtual columns give the session user Add, Remove and
		/// Share, so the rights checks treat it as the owner's before Save writes anything.
		/// </summary>
		public static Envelope Create(Session session, string name)
		{
			if (!User.AccessPermissionsWithOverrides(session, Meldanix.ClientPrivilege.CreateEnvelopes))
			{
				throw new InvalidOperationException("User does not have permission to create new Envelopes.");
			}

			Envelope env = new Envelope();
			env.SessionObject = session;
			env.dataObject.envelopename = name;
			env.dataObject.usernum = session.User.ID;
			env._envelopeusernum = env.dataObject.usernum;
			env._userflags = Convert.ToInt64(EnvelopePermissionFlags.Add | EnvelopePermissionFlags.Remove | EnvelopePermissionFlags.Share);
			return env;
		}

		#region Private Methods

		/// <summary>
		/// The owner's call deletes the whole envelope, while a sharee's call uses the two-argument
		/// overload to remove only their own link.
		/// </summary>
		private void DeleteDB(Session session)
		{
			if (!User.AccessPermissionsWithOverrides(session, Meldanix.ClientPrivilege.CreateEnvelopes))
			{
				throw new InvalidOperationException("User does not have permission to delete Envelope.");
			}
			if (IsNew)
			{
				throw new InvalidOperationException("Envelope does not exist.");
			}

			IEnvelopeDataAccess dataAccess = EnvelopeDataAccessRegistry.Instance.GetService().Create(Session);

			if (UserID == CurrentUserId)
			{
				//this is the owner..let's get rid of the whole envelope				
				dataAccess.DeleteEnvelope(ID);
			}
			else if (EnvelopeUserId == CurrentUserId)
			{
				//if they aren't the owner, we are just going to 
				//delete it from the usersxenvelope table
				dataAccess.DeleteEnvelope(ID, EnvelopeUserId);
			}

			// Marks this instance so that later renames and saves fail.
			Deleted = true;
		}

		#endregion

		private long CurrentUserId
		{
			get
			{
				return Session.User.ID;
			}
		}

		private bool Deleted
		{
			get { return _deleted; }
			set { _deleted = value; }
		}

		/// <summary>
		/// Throws ApplicationException rather than MeldanixException, first when the data source
		/// disables sharing and then when the user lacks ShareEnvelopes, which is checked here
		/// without overrides.
		/// </summary>
		private void validateRights()
		{
			if (SystemProperties.GetSystemProperties(Session.DataSourceName).DisableEnvelopeSharing)
			{
				throw new ApplicationException("Envelope sharing is disabled");
			}

			if (!User.AccessPermissions(Session, Meldanix.ClientPrivilege.ShareEnvelopes))
			{
				throw new ApplicationException("User has inadequate rights for envelope sharing");
			}
		}

		#region IEnvelope Members

		long IEnvelope.CreatedUserID
		{
			get { return CurrentUserId; }
		}

		/// <summary>
		/// Returns Total when CanI allows Add, Remove and Share together, and otherwise casts the
		/// stored flags to the public enum.
		/// </summary>
		Meldanix.EnvelopePermissions IEnvelope.Permissions
		{
			get
			{
				if (!CanI(EnvelopePermissionFlags.Add | EnvelopePermissionFlags.Remove | EnvelopePermissionFlags.Share))
				{
					return (Meldanix.EnvelopePermissions)Permissions;
				}
				else
				{
					return Meldanix.EnvelopePermissions.Total;
				}
			}
		}

		#endregion
	}

	#region List Classes

	///<summary>
	///  This class is a list of <see cref="Envelope"/> objects.
	///</summary>
	public class EnvelopeList : DataObjectList<Envelope>
	{
	}
	#endregion

}
