/*
 * Holds one user's settings in one workspace as bit flags in five long fields of a cbwksusers
 * record: wksrights, docrights, wvrights, threadrights and wksoptions. Each bool property tests,
 * sets or clears one flag. Every rights getter except the administration one also returns true
 * when HasAdministrationRights is true. That getter falls back to comparing UserID with the
 * workspace owner, which loads Workspace from the database the first time it is needed. Save
 * inserts or updates the row depending on whether the record is new.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration.Data
{

	[XmlRoot(ElementName="WorkspaceUser", Namespace="")]
	[Serializable]
	public class WorkspaceUser: CoreDataObjectContainerSessionBased<FenteLor.cbwksusers>
	{
		/// <summary>
		/// Cached workspace; it stays null until the Workspace getter loads it or a caller sets it.
		/// </summary>
		private Workspace _workspace;

		public WorkspaceUser()
		{
		}

		/// <summary>
		/// Copies both IDs and all flags from the element's properties. Convert.ToBoolean turns a
		/// null property into false and throws FormatException for any string other than true or
		/// false, in any letter case.
		/// </summary>
		public WorkspaceUser(Meldanix.Types.Element element)
		{
			// The flag setters below only change bits and never read Workspace, so their order
			// does not matter.
			WorkspaceID = Convert.ToInt64(element.Properties["WorkspaceID"]);
			UserID = Convert.ToInt64(element.Properties["UserID"]);
			AttachDocument = Convert.ToBoolean(element.Properties["AttachDocument"]);
			NestedView = Convert.ToBoolean(element.Properties["NestedView"]);
			CollapsePosts = Convert.ToBoolean(element.Properties["CollapsePosts"]);
			AnimatePosts = Convert.ToBoolean(element.Properties["AnimatePosts"]);
			HasAdministrationRights = Convert.ToBoolean(element.Properties["HasAdministrationRights"]);
			HasFolderRights = Convert.ToBoolean(element.Properties["HasFolderRights"]);
			HasAddDocumentRights = Convert.ToBoolean(element.Properties["HasAddDocumentRights"]);
			HasViewDocumentRights = Convert.ToBoolean(element.Properties["HasViewDocumentRights"]);
			HasRemoveDocumentRights = Convert.ToBoolean(element.Properties["HasRemoveDocumentRights"]);
			HasModifyDocumentRights  = Convert.ToBoolean(element.Properties["HasModifyDocumentRights"]);
			HasAddObjectRights  = Convert.ToBoolean(element.Properties["HasAddObjectRights"]);
			HasViewObjectRights  = Convert.ToBoolean(element.Properties["HasViewObjectRights"]);
			HasRemoveObjectRights  = Convert.ToBoolean(element.Properties["HasRemoveObjectRights"]);
			HasReadThreadRights = Convert.ToBoolean(element.Properties["HasReadThreadRights"]);
			HasReplyThreadRights = Convert.ToBoolean(element.Properties["HasReplyThreadRights"]);
			HasPostNewThreadRights = Convert.ToBoolean(element.Properties["HasPostNewThreadRights"]);
			NotifyDocument = Convert.ToBoolean(element.Properties["NotifyDocument"]);
			NotifyRevision = Convert.ToBoolean(element.Properties["NotifyRevision"]);
			NotifyPost = Convert.ToBoolean(element.Properties["NotifyPost"]);
		}	

		/// <summary>
		/// XmlIgnore keeps the serializer from reading this getter, which could otherwise query the
		/// database.
		/// </summary>
		[XmlIgnore]
		public Workspace Workspace
		{
			get
			{
				// Loads only when the cache is empty. A value set through the setter is returned
				// without a database call, and a null load result is retried on the next read.
				if (_workspace == null)
				{
					DataAccess da = new DataAccess(Session);
					_workspace = da.GetWorkspaceById(WorkspaceID);
				}
				return _workspace;				
			}
			set
			{
				_workspace = value;
			}
		}

		[XmlAttribute]
		public long WorkspaceID
		{
			get
			{
				return dataObject.workspacenum;
			}
			set
			{
				dataObject.workspacenum = value;
			}
		}

		[XmlAttribute]
		public long UserID
		{
			get
			{
				return dataObject.usernum;
			}
			set
			{
				dataObject.usernum = value;
			}
		}

		/// <summary>
		/// XmlSerializer writes each attribute by calling its getter, so serialized rights are the
		/// effective values, including grants from administration or ownership, not the raw bits.
		/// Serializing can therefore trigger the Workspace load.
		/// </summary>
		[XmlAttribute]
		public bool HasAdministrationRights
		{
			get
			{
				// Example: with the administration bit clear in wksrights, UserID 7 and a
				// workspace owner of 7, the getter still returns true.
				bool hasRights = (dataObject.wksrights & Convert.ToInt64(WorkspaceRights.Administration)) != 0;
				if (!hasRights)
				{
					// Reaching this line loads Workspace if it is not cached, so any rights getter
					// can touch the database.
					hasRights = UserID == Workspace.OwnerUserID;
				}
				return hasRights;
			}
			set
			{
				// Setting false clears only the stored bit; the owner still reads as having
				// administration rights.
				if (value)
				{
					dataObject.wksrights |= Convert.ToInt64(WorkspaceRights.Administration);
				}
				else
				{
					// ANDing with the complement clears just this flag and leaves the other bits
					// in wksrights as they were.
					dataObject.wksrights &= ~Convert.ToInt64(WorkspaceRights.Administration);
				}
			}
		}

		[XmlAttribute]
		public bool HasFolderRights
		{
			get
			{
				// Administration implies folder rights, so after HasFolderRights is set to false
				// the getter still returns true for an administrator or the owner.
				return ((dataObject.wksrights & Convert.ToInt64(WorkspaceRights.Folder)) != 0) || HasAdministrationRights;
			}
			set
			{
				if (value)
				{
					dataObject.wksrights |= Convert.ToInt64(WorkspaceRights.Folder);
				}
				else
				{
					dataObject.wksrights &= ~Convert.ToInt64(WorkspaceRights.Folder);
				}
			}
		}

		[XmlAttribute]
		public bool HasAddDocumentRights
		{
			get
			{
				// Same pattern for document rights: the docrights bit or administration grants
				// each one.
				return ((dataObject.docrights & Convert.ToInt64(DocumentRights.AddDocument)) != 0) || HasAdministrationRights;
			}
			set
			{
				if (value)
				{
					dataObject.docrights |= Convert.ToInt64(DocumentRights.AddDocument);
				}
				else
				{
					dataObject.docrights &= ~Convert.ToInt64(DocumentRights.AddDocument);
				}
			}
		}

		[XmlAttribute]
		public bool HasViewDocumentRights
		{
			get
			{
				return ((dataObject.docrights &  Convert.ToInt64(DocumentRights.ViewDocument)) != 0) || HasAdministrationRights; 
			}
			set
			{
				if (value)
				{
					dataObject.docrights |= Convert.ToInt64(DocumentRights.ViewDocument);
				}
				else
				{
					dataObject.docrights &= ~Convert.ToInt64(DocumentRights.ViewDocument);
				}
			}
		}

		[XmlAttribute]
		public bool HasRemoveDocumentRights
		{
			get
			{
				return ((dataObject.docrights &  Convert.ToInt64(DocumentRights.RemoveDocument)) != 0) || HasAdministrationRights;
			}
			set
			{
				if (value)
				{
					dataObject.docrights |= Convert.ToInt64(DocumentRights.RemoveDocument);
				}
				else
				{
					dataObject.docrights &= ~Convert.ToInt64(DocumentRights.RemoveDocument);
				}
			}
		}

		[XmlAttribute]
		public bool HasModifyDocumentRights
		{
			get
			{
				return ((dataObject.docrights & Convert.ToInt64(DocumentRights.ModifyDocument)) != 0) || HasAdministrationRights;
			}
			set
			{
				if (value)
				{
					dataObject.docrights |= Convert.ToInt64(DocumentRights.ModifyDocument);
				}
				else
				{
					dataObject.docrights &= ~Convert.ToInt64(DocumentRights.ModifyDocument);
				}
			}
		}

		[XmlAttribute]
		public bool HasAddObjectRights
		{
			get
			{
				// Object rights live in wvrights, and administration grants them as well.
				return ((dataObject.wvrights &  Convert.ToInt64(WorkviewRights.AddObject)) != 0 ) || HasAdministrationRights; 
			}
			set
			{
				if (value)
				{
					dataObject.wvrights |= Convert.ToInt64(WorkviewRights.AddObject);
				}
				else
				{
					dataObject.wvrights &= ~Convert.ToInt64(WorkviewRights.AddObject);
				}
			}
		}

		[XmlAttribute]
		public bool HasViewObjectRights
		{
			get
			{
				return ((dataObject.wvrights &  Convert.ToInt64(WorkviewRights.ViewObject)) != 0) || HasAdministrationRights;
			}
			set
			{
				if (value)
				{
					dataObject.wvrights |= Convert.ToInt64(WorkviewRights.ViewObject);
				}
				else
				{
					dataObject.wvrights &= ~Convert.ToInt64(WorkviewRights.ViewObject);
				}
			}
		}

		[XmlAttribute]
		public bool HasRemoveObjectRights
		{
			get
			{
				return ((dataObject.wvrights &  Convert.ToInt64(WorkviewRights.RemoveObject)) != 0) || HasAdministrationRights;
			}
			set
			{
				if (value)
				{
					dataObject.wvrights |= Convert.ToInt64(WorkviewRights.RemoveObject);
				}
				else
				{
					dataObject.wvrights &= ~Convert.ToInt64(WorkviewRights.RemoveObject);
				}
			}
		}

		[XmlAttribute]
		public bool HasReadThreadRights
		{
			get
			{
				// Thread rights live in threadrights and are likewise granted by administration.
				return ((dataObject.threadrights &  Convert.ToInt64(Meldanix.Core.Collaboration.ThreadRights.Read)) != 0) || HasAdministrationRights;
			}
			set
			{
				if (value)
				{
					dataObject.threadrights |= Convert.ToInt64(Meldanix.Core.Collaboration.ThreadRights.Read);
				}
				else
				{
					dataObject.threadrights &= ~Convert.ToInt64(Meldanix.Core.Collaboration.ThreadRights.Read);
				}
			}
		}

		[XmlAttribute]
		public bool HasReplyThreadRights
		{
			get
			{
				return ((dataObject.threadrights & Convert.ToInt64(Meldanix.Core.Collaboration.ThreadRights.Reply)) != 0) || HasAdministrationRights;
			}
			set
			{
				if (value)
				{
					dataObject.threadrights |= Convert.ToInt64(Meldanix.Core.Collaboration.ThreadRights.Reply);
				}
				else
				{
					dataObject.threadrights &= ~Convert.ToInt64(Meldanix.Core.Collaboration.ThreadRights.Reply);
				}
			}
		}

		[XmlAttribute]
		public bool HasPostNewThreadRights
		{
			get
			{
				return ((dataObject.threadrights & Convert.ToInt64(Meldanix.Core.Collaboration.ThreadRights.PostNew)) != 0) || HasAdministrationRights;
			}
			set
			{
				if (value)
				{
					dataObject.threadrights |= Convert.ToInt64(Meldanix.Core.Collaboration.ThreadRights.PostNew);
				}
				else
				{
					dataObject.threadrights &= ~Convert.ToInt64(Meldanix.Core.Collaboration.ThreadRights.PostNew);
				}
			}
		}

		[XmlAttribute]
		public bool NotifyDocument
		{
			get
			{
				// The notification and view options in wksoptions are plain flags with no
				// administration override.
				return ((dataObject.wksoptions & Convert.ToInt64(WorkspaceOptions.NotifyDocument)) != 0);
			}
			set
			{
				if (value)
				{
					dataObject.wksoptions |= Convert.ToInt64(WorkspaceOptions.NotifyDocument);
				}
				else
				{
					dataObject.wksoptions &= ~Convert.ToInt64(WorkspaceOptions.NotifyDocument);
				}
			}
		}

		[XmlAttribute]
		public bool NotifyRevision
		{
			get
			{
				return ((dataObject.wksoptions & Convert.ToInt64(WorkspaceOptions.NotifyRevision)) != 0);
			}
			set
			{
				if (value)
				{
					dataObject.wksoptions |= Convert.ToInt64(WorkspaceOptions.NotifyRevision);
				}
				else
				{
					dataObject.wksoptions &= ~Convert.ToInt64(WorkspaceOptions.NotifyRevision);
				}
			}
		}

		[XmlAttribute]
		public bool NotifyPost
		{
			get
			{
				return ((dataObject.wksoptions & Convert.ToInt64(WorkspaceOptions.NotifyPost)) != 0);
			}
			set
			{
				if (value)
				{
					dataObject.wksoptions |= Convert.ToInt64(WorkspaceOptions.NotifyPost);
				}
				else
				{
					dataObject.wksoptions &= ~Convert.ToInt64(WorkspaceOptions.NotifyPost);
				}
			}
		}

		[XmlAttribute]
		public bool AttachDocument
		{
			get
			{
				return (dataObject.wksoptions & Convert.ToInt64(WorkspaceOptions.AttachDocument)) != 0;
			}
			set
			{
				if (value)
				{
					dataObject.wksoptions |= Convert.ToInt64(WorkspaceOptions.AttachDocument);
				}
				else
				{
					dataObject.wksoptions &= ~Convert.ToInt64(WorkspaceOptions.AttachDocument);
				}
			}
		}

		[XmlAttribute]
		public bool NestedView
		{
			get
			{
				return (dataObject.wksoptions & Convert.ToInt64(WorkspaceOptions.NestedView)) != 0;
			}
			set
			{
				if (value)
				{
					dataObject.wksoptions |= Convert.ToInt64(WorkspaceOptions.NestedView);
				}
				else
				{
					dataObject.wksoptions &= ~Convert.ToInt64(WorkspaceOptions.NestedView);
				}
			}
		}

		[XmlAttribute]
		public bool CollapsePosts
		{
			get
			{
				// Inverted flag: a set bit means false. With wksoptions at 0, both CollapsePosts
				// and AnimatePosts read true.
				return (dataObject.wksoptions & Convert.ToInt64(WorkspaceOptions.CollapsePosts)) == 0;
			}
			set
			{
				if (value)
				{
					// Setting true clears the bit, the reverse of the other option setters.
					dataObject.wksoptions &= ~Convert.ToInt64(WorkspaceOptions.CollapsePosts);
				}
				else
				{
					dataObject.wksoptions |= Convert.ToInt64(WorkspaceOptions.CollapsePosts);
				}
			}
		}

		
		[XmlAttribute]
		public bool AnimatePosts
		{
			get
			{
				// Same inversion as CollapsePosts, in the same wksoptions field.
				return (dataObject.wksoptions & Convert.ToInt64(WorkspaceOptions.AnimatePosts)) == 0;
			}
			set
			{
				if (value)
				{
					dataObject.wksoptions &= ~Convert.ToInt64(WorkspaceOptions.AnimatePosts);
				}
				else
				{
					dataObject.wksoptions |= Convert.ToInt64(WorkspaceOptions.AnimatePosts);
				}
			}
		}

		/// <summary>
		/// Saves the Data Object to the database
		/// </summary>
		public void Save()
		{
			// Both the insert and the update go through a DataAccess built on this object's
			// Session; the record's IsNew flag picks which one runs.
			DataAccess da = new DataAccess(Session);

			if (dataObject.IsNew)
			{
				da.Insert(this);
			}
			else
			{
				da.Update(this);
			}
		}

		/// <summary>
		/// Updates WorkspaceUser based on the element
		/// </summary>
		/// <param name="isAdmin">Determines whether the element contains admin properties</param>
		public void UpdateWorkspaceUser(Meldanix.Types.Element element, bool isAdmin)
		{
			// Options and notifications always come from the element. The twelve rights are
			// overwritten only when isAdmin is true; otherwise the stored rights bits stay as they
			// were.
			AttachDocument = Convert.ToBoolean(element.Properties["AttachDocument"]);
			NestedView = Convert.ToBoolean(element.Properties["NestedView"]);
			CollapsePosts = Convert.ToBoolean(element.Properties["CollapsePosts"]);
			AnimatePosts = Convert.ToBoolean(element.Properties["AnimatePosts"]);
			if (isAdmin)
			{
				// Setting the administration flag first does not affect the later setters, which
				// write their own bits and read no getter.
				HasAdministrationRights = Convert.ToBoolean(element.Properties["HasAdministrationRights"]);
				HasFolderRights = Convert.ToBoolean(element.Properties["HasFolderRights"]);
				HasAddDocumentRights = Convert.ToBoolean(element.Properties["HasAddDocumentRights"]);
				HasViewDocumentRights = Convert.ToBoolean(element.Properties["HasViewDocumentRights"]);
				HasRemoveDocumentRights = Convert.ToBoolean(element.Properties["HasRemoveDocumentRights"]);
				HasModifyDocumentRights  = Convert.ToBoolean(element.Properties["HasModifyDocumentRights"]);
				HasAddObjectRights  = Convert.ToBoolean(element.Properties["HasAddObjectRights"]);
				HasViewObjectRights  = Convert.ToBoolean(element.Properties["HasViewObjectRights"]);
				HasRemoveObjectRights  = Convert.ToBoolean(element.Properties["HasRemoveObjectRights"]);
				HasReadThreadRights = Convert.ToBoolean(element.Properties["HasReadThreadRights"]);
				HasReplyThreadRights = Convert.ToBoolean(element.Properties["HasReplyThreadRights"]);
				HasPostNewThreadRights = Convert.ToBoolean(element.Properties["HasPostNewThreadRights"]);
			}
			NotifyDocument = Convert.ToBoolean(element.Properties["NotifyDocument"]);
			NotifyRevision = Convert.ToBoolean(element.Properties["NotifyRevision"]);
			NotifyPost = Convert.ToBoolean(element.Properties["NotifyPost"]);
		}
	}
}
