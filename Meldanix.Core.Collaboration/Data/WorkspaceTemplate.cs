/*
 * Wraps one cbwkstemplate record from the FenteLor schema and exposes its columns as typed
 * properties. Scalar properties pass values straight through. Each bool property reads or flips
 * bits inside one of five long masks (defoptions, wksrights, docrights, wvrights, threadrights),
 * and the enum properties read or replace a whole mask at once, so both views share the same
 * stored field. The methods work through a Session. GetUsers loads and then caches the template's
 * user rows, GetFolders and GetAttributes load related data on each call, and CreateTemplateUser
 * copies the template's option and rights masks into a new in-memory WorkspaceTemplateUser.
 */
using Meldanix.Data.Legacy;
using System;
using System.Xml.Serialization;
using Schema = FenteLor;

namespace Meldanix.Core.Collaboration.Data
{
    /// <summary>
    /// Serializable, with an XmlRoot in the empty namespace, so XmlSerializer writes an unqualified
    /// WorkspaceTemplate element with every public property as an XmlAttribute. The bool flags and
    /// the enum masks that share a field are both written, so when reading, whichever is assigned
    /// last to a shared field decides its value.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "WorkspaceTemplate", Namespace = "")]
    public class WorkspaceTemplate : DataObjectContainer<Schema.cbwkstemplate>, IDataIndexed, IDataIndexedById, IDataIndexedByName
    {
        /// <summary>
        /// Names of the record's columns; each string matches the data object member that a
        /// property below reads, and being internal the constants are reachable from elsewhere in
        /// the assembly.
        /// </summary>
        internal class Fields
        {
            /// <summary>
            /// The constant names differ from their stored strings, for example WKSTEMPLATEID holds
            /// wkstemplatenum and DESCRIPTION holds wksdescription, so a look-up must use the
            /// string value.
            /// </summary>
            public const string WKSTEMPLATEID = "wkstemplatenum";
            public const string WKSTEMPLATENAME = "wkstemplatename";
            public const string DESCRIPTION = "wksdescription";
            /// <summary>
            /// DEFOPTIONS is the mask behind Options and the Notify and Attach flags; on a
            /// WorkspaceTemplateUser the matching mask is wksoptions, and CreateTemplateUser copies
            /// one into the other.
            /// </summary>
            public const string DEFOPTIONS = "defoptions";
            /// <summary>
            /// WKSRIGHTS names the mask holding both the Administration and Folder bits; no enum
            /// property on this class exposes it as a whole.
            /// </summary>
            public const string WKSRIGHTS = "wksrights";
            public const string DOCRIGHTS = "docrights";
            public const string WVRIGHTS = "wvrights";
            public const string THREADRIGHTS = "threadrights";
            public const string WELCOMEMSG = "welcomemsg";
        }

        #region Public Field Properties

        /// <summary>
        /// Gets or sets WorkspaceTemplateID.
        /// </summary>
        [XmlAttribute]
        public long ID
        {
            // Reads and writes the record with no validation; ID is also the key passed to the
            // data access calls and to the attribute filter below, so changing it after GetUsers
            // has cached a list does not refresh that list.
            get { return this.dataObject.wkstemplatenum; }
            set { this.dataObject.wkstemplatenum = value; }
        }

        /// <summary>
        /// Gets or sets Name.
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            // Name and the other string properties pass through unchanged, so whatever the record
            // holds, null included, is returned as is.
            get { return this.dataObject.wkstemplatename; }
            set { this.dataObject.wkstemplatename = value; }
        }

        /// <summary>
        /// Gets or sets Description.
        /// </summary>
        [XmlAttribute]
        public string Description
        {
            get { return this.dataObject.wksdescription; }
            set { this.dataObject.wksdescription = value; }
        }

        /// <summary>
        /// Gets or sets WelcomeMessage.
        /// </summary>
        [XmlAttribute]
        public string WelcomeMessage
        {
            get { return this.dataObject.welcomemsg; }
            set { this.dataObject.welcomemsg = value; }
        }

        /// <summary>
        /// Gets or sets NotifyMembership.
        /// </summary>
        [XmlAttribute]
        public bool NotifyMembership
        {
            // True when any bit of the NotifyMembership flag is set in defoptions; the enum is
            // cast to int and widened to long so it can be masked against the 64-bit column.
            get { return (this.dataObject.defoptions & Convert.ToInt64((int)WorkspaceOptions.NotifyMembership)) != 0; }
            set 
            {
                // Setting true ORs the flag into defoptions and setting false ANDs with its
                // complement, so only that flag's bits change; for example with defoptions 5 and a
                // flag value of 4, false gives 5 & ~4 = 1 and true gives 1 | 4 = 5 again. The
                // other bool flags below follow the same pattern on their own mask.
                if (value)
                    this.dataObject.defoptions |= Convert.ToInt64((int)WorkspaceOptions.NotifyMembership);
                else
                    this.dataObject.defoptions &= ~Convert.ToInt64((int)WorkspaceOptions.NotifyMembership);
            }
        }

        /// <summary>
        /// Gets or sets NotifyDocument.
        /// </summary>
        [XmlAttribute]
        public bool NotifyDocument
        {
            // All Notify and Attach flags share defoptions as separate bits, so each can be
            // toggled without disturbing the others.
            get { return (this.dataObject.defoptions & Convert.ToInt64((int)WorkspaceOptions.NotifyDocument)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.defoptions |= Convert.ToInt64((int)WorkspaceOptions.NotifyDocument);
                else
                    this.dataObject.defoptions &= ~Convert.ToInt64((int)WorkspaceOptions.NotifyDocument);
            }
        }

        /// <summary>
        /// Gets or sets NotifyRevision.
        /// </summary>
        [XmlAttribute]
        public bool NotifyRevision
        {
            get { return (this.dataObject.defoptions & Convert.ToInt64((int)WorkspaceOptions.NotifyRevision)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.defoptions |= Convert.ToInt64((int)WorkspaceOptions.NotifyRevision);
                else
                    this.dataObject.defoptions &= ~Convert.ToInt64((int)WorkspaceOptions.NotifyRevision);
            }
        }

        /// <summary>
        /// Gets or sets NotifyPost.
        /// </summary>
        [XmlAttribute]
        public bool NotifyPost
        {
            get { return (this.dataObject.defoptions & Convert.ToInt64((int)WorkspaceOptions.NotifyPost)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.defoptions |= Convert.ToInt64((int)WorkspaceOptions.NotifyPost);
                else
                    this.dataObject.defoptions &= ~Convert.ToInt64((int)WorkspaceOptions.NotifyPost);
            }
        }

        /// <summary>
        /// Gets or sets HasFolderRights.
        /// </summary>
        [XmlAttribute]
        public bool HasFolderRights
        {
            // Returns true if the Folder bit is set in wksrights or if HasAdministrationRights is
            // true, so administration implies folder rights when read.
            get { return ((this.dataObject.wksrights & Convert.ToInt64((int)WorkspaceRights.Folder)) != 0) || this.HasAdministrationRights; }
            set 
            {
                // The setter changes only the Folder bit: with the Administration bit set,
                // assigning false clears Folder but the getter still returns true.
                if (value)
                    this.dataObject.wksrights |= Convert.ToInt64((int)WorkspaceRights.Folder);
                else
                    this.dataObject.wksrights &= ~Convert.ToInt64((int)WorkspaceRights.Folder);
            }
        }

        /// <summary>
        /// Gets or sets AttachDocument.
        /// </summary>
        [XmlAttribute]
        public bool AttachDocument
        {
            get { return (this.dataObject.defoptions & Convert.ToInt64((int)WorkspaceOptions.AttachDocument)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.defoptions |= Convert.ToInt64((int)WorkspaceOptions.AttachDocument);
                else
                    this.dataObject.defoptions &= ~Convert.ToInt64((int)WorkspaceOptions.AttachDocument);
            }
        }

        /// <summary>
        /// Gets or sets AttachAllDocuments.
        /// </summary>
        [XmlAttribute]
        public bool AttachAllDocuments
        {
            // AttachAllDocuments is a different bit from AttachDocument, so setting one leaves the
            // other as it is.
            get { return (this.dataObject.defoptions & Convert.ToInt64((int)WorkspaceOptions.AttachAllDocuments)) != 0; }
            set
            {
                if (value)
                    this.dataObject.defoptions |= Convert.ToInt64((int)WorkspaceOptions.AttachAllDocuments);
                else
                    this.dataObject.defoptions &= ~Convert.ToInt64((int)WorkspaceOptions.AttachAllDocuments);
            }
        }

        /// <summary>
        /// Gets or sets HasAdministrationRights.
        /// </summary>
        [XmlAttribute]
        public bool HasAdministrationRights
        {
            // Reads the Administration bit alone. On this class only HasFolderRights falls back to
            // it; the document, workview and thread flags below do not consult it.
            get { return (this.dataObject.wksrights & Convert.ToInt64((int)WorkspaceRights.Administration)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.wksrights |= Convert.ToInt64((int)WorkspaceRights.Administration);
                else
                    this.dataObject.wksrights &= ~Convert.ToInt64((int)WorkspaceRights.Administration);
            }
        }

        /// <summary>
        /// Gets or sets HasAddDocumentRights.
        /// </summary>
        [XmlAttribute]
        public bool HasAddDocumentRights
        {
            // Collaboration.DocumentRights names the enum rather than the DocumentRights property
            // declared below, which returns the whole docrights mask.
            get { return (this.dataObject.docrights & Convert.ToInt64((int)Collaboration.DocumentRights.AddDocument)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.docrights |= Convert.ToInt64((int)Collaboration.DocumentRights.AddDocument);
                else
                    this.dataObject.docrights &= ~Convert.ToInt64((int)Collaboration.DocumentRights.AddDocument);
            }
        }

        /// <summary>
        /// Gets or sets HasViewDocumentRights.
        /// </summary>
        [XmlAttribute]
        public bool HasViewDocumentRights
        {
            // Each document flag is its own bit in docrights, so for example view can be granted
            // without add, modify or remove.
            get { return (this.dataObject.docrights & Convert.ToInt64((int)Collaboration.DocumentRights.ViewDocument)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.docrights |= Convert.ToInt64((int)Collaboration.DocumentRights.ViewDocument);
                else
                    this.dataObject.docrights &= ~Convert.ToInt64((int)Collaboration.DocumentRights.ViewDocument);
            }
        }

        /// <summary>
        /// Gets or sets HasRemoveDocumentRights.
        /// </summary>
        [XmlAttribute]
        public bool HasRemoveDocumentRights
        {
            get { return (this.dataObject.docrights & Convert.ToInt64((int)Collaboration.DocumentRights.RemoveDocument)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.docrights |= Convert.ToInt64((int)Collaboration.DocumentRights.RemoveDocument);
                else
                    this.dataObject.docrights &= ~Convert.ToInt64((int)Collaboration.DocumentRights.RemoveDocument);
            }
        }

        /// <summary>
        /// Gets or sets HasModifyDocumentRights.
        /// </summary>
        [XmlAttribute]
        public bool HasModifyDocumentRights
        {
            get { return (this.dataObject.docrights & Convert.ToInt64((int)Collaboration.DocumentRights.ModifyDocument)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.docrights |= Convert.ToInt64((int)Collaboration.DocumentRights.ModifyDocument);
                else
                    this.dataObject.docrights &= ~Convert.ToInt64((int)Collaboration.DocumentRights.ModifyDocument);
            }
        }

        /// <summary>
        /// Gets or sets HasAddObjectRights.
        /// </summary>
        [XmlAttribute]
        public bool HasAddObjectRights
        {
            // Workview flags use wvrights, which the WorkviewRights property below exposes as a
            // whole.
            get { return (this.dataObject.wvrights & Convert.ToInt64((int)Collaboration.WorkviewRights.AddObject)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.wvrights |= Convert.ToInt64((int)Collaboration.WorkviewRights.AddObject);
                else
                    this.dataObject.wvrights &= ~Convert.ToInt64((int)Collaboration.WorkviewRights.AddObject);
            }
        }

        /// <summary>
        /// Gets or sets HasViewObjectRights.
        /// </summary>
        [XmlAttribute]
        public bool HasViewObjectRights
        {
            get { return (this.dataObject.wvrights & Convert.ToInt64((int)Collaboration.WorkviewRights.ViewObject)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.wvrights |= Convert.ToInt64((int)Collaboration.WorkviewRights.ViewObject);
                else
                    this.dataObject.wvrights &= ~Convert.ToInt64((int)Collaboration.WorkviewRights.ViewObject);
            }
        }

        /// <summary>
        /// Gets or sets HasRemoveObjectRights.
        /// </summary>
        [XmlAttribute]
        public bool HasRemoveObjectRights
        {
            get { return (this.dataObject.wvrights & Convert.ToInt64((int)Collaboration.WorkviewRights.RemoveObject)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.wvrights |= Convert.ToInt64((int)Collaboration.WorkviewRights.RemoveObject);
                else
                    this.dataObject.wvrights &= ~Convert.ToInt64((int)Collaboration.WorkviewRights.RemoveObject);
            }
        }

        /// <summary>
        /// Gets or sets HasReadThreadRights.
        /// </summary>
        [XmlAttribute]
        public bool HasReadThreadRights
        {
            // Thread flags use threadrights; Read, Reply and PostNew are set independently, so for
            // example Reply may be true while Read is false.
            get { return (this.dataObject.threadrights & Convert.ToInt64((int)Collaboration.ThreadRights.Read)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.threadrights |= Convert.ToInt64((int)Collaboration.ThreadRights.Read);
                else
                    this.dataObject.threadrights &= ~Convert.ToInt64((int)Collaboration.ThreadRights.Read);
            }
        }

        /// <summary>
        /// Gets or sets HasReplyThreadRights.
        /// </summary>
        [XmlAttribute]
        public bool HasReplyThreadRights
        {
            get { return (this.dataObject.threadrights & Convert.ToInt64((int)Collaboration.ThreadRights.Reply)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.threadrights |= Convert.ToInt64((int)Collaboration.ThreadRights.Reply);
                else
                    this.dataObject.threadrights &= ~Convert.ToInt64((int)Collaboration.ThreadRights.Reply);
            }
        }

        /// <summary>
        /// Gets or sets HasPostNewThreadRights.
        /// </summary>
        [XmlAttribute]
        public bool HasPostNewThreadRights
        {
            get { return (this.dataObject.threadrights & Convert.ToInt64((int)Collaboration.ThreadRights.PostNew)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.threadrights |= Convert.ToInt64((int)Collaboration.ThreadRights.PostNew);
                else
                    this.dataObject.threadrights &= ~Convert.ToInt64((int)Collaboration.ThreadRights.PostNew);
            }
        }

        /// <summary>
        /// Gets or sets Options.
        /// </summary>
        [XmlAttribute]
        public WorkspaceOptions Options
        {
            // Casts the whole defoptions mask to the enum, so every stored bit comes back in the
            // value, including bits with no bool property here.
            get { return (WorkspaceOptions)this.dataObject.defoptions; }
            // Replaces defoptions entirely: bits missing from value are cleared. To change a
            // single flag, use its bool property, or read Options, alter it and assign it back.
            set { this.dataObject.defoptions = Convert.ToInt64((int)value); }
        }

        /// <summary>
        /// Gets or sets DocumentRights.
        /// </summary>
        [XmlAttribute]
        public DocumentRights DocumentRights
        {
            // DocumentRights, WorkviewRights and ThreadRights follow the same rule as Options: the
            // getter returns the whole mask and the setter overwrites it, undoing any earlier bool
            // flag changes on that mask.
            get { return (DocumentRights)this.dataObject.docrights; }
            set { this.dataObject.docrights = Convert.ToInt64((int)value); }
        }

        /// <summary>
        /// Gets or sets WorkviewRights.
        /// </summary>
        [XmlAttribute]
        public WorkviewRights WorkviewRights
        {
            get { return (WorkviewRights)this.dataObject.wvrights; }
            set { this.dataObject.wvrights = Convert.ToInt64((int)value); }
        }

        /// <summary>
        /// Gets or sets ThreadRights.
        /// </summary>
        [XmlAttribute]
        public ThreadRights ThreadRights
        {
            get { return (ThreadRights)this.dataObject.threadrights; }
            set { this.dataObject.threadrights = Convert.ToInt64((int)value); }
        }

        #endregion

        #region Public Methods

        public WorkspaceAttributeList GetAttributes(Session coreSession)
        {
            // Takes the workspace attributes for the session's data source name; nothing is cached
            // in this method, so each call asks CollaborationGlobals again.
            WorkspaceAttributeList result = CollaborationGlobals.GetWorkspaceAttributes(coreSession.DataSourceName);
            // FilterForTemplate narrows the list to this template's ID, and the filtered list
            // replaces the full one, so the caller only sees this template's entries.
            result = result.FilterForTemplate(this.ID);
            return result;
        }

        /// <summary>
        /// Cache for GetUsers, null until a load returns a list; as a private field XmlSerializer
        /// does not write it, but it is part of the fields covered by Serializable.
        /// </summary>
        WorkspaceTemplateUserList userList;
        /// <summary>
        /// Get the WorkspaceTemplateUsers associated with this WorkspaceTemplate.
        /// </summary>
        /// <param name="coreSession">A Core Session.</param>
        /// <returns>A WorkspaceTemplateUserList.</returns>
        public WorkspaceTemplateUserList GetUsers(Session coreSession)
        {
            // Loads only when nothing is cached, so after the first load the stored list is
            // returned whatever session is passed, and later changes in the data source or to ID
            // are not seen; if the load returns null, the next call tries again.
            if (this.userList == null)
            {
                // A DataAccess is built from the session only on this loading path, so the session
                // argument matters only for the first load.
                DataAccess data = new DataAccess(coreSession);
                this.userList = data.GetWorkspaceTemplateUsers(this.ID);
            }
            return this.userList;
        }

        /// <summary>
        /// Creates a Workspace Template User associated with this WorkspaceTemplate. The options and rights
        /// are taken from this WorkspaceTemplate.
        /// </summary>
        /// <param name="userId">The user to create the WorkspaceTemplateUser for.</param>
        /// <returns>The created WorkspaceTemplateUser.</returns>
        public WorkspaceTemplateUser CreateTemplateUser(int userId)
        {
            // The new user exists only in memory: it is not saved here and is not added to the
            // list cached by GetUsers.
            WorkspaceTemplateUser user = new WorkspaceTemplateUser();
            // userId is an int widened into the long UserID column.
            user.UserID = userId;
            user.WorkspaceTemplateID = this.ID;

            // Copies the four masks through the enum properties, so the template's defoptions
            // becomes the user's wksoptions. wksrights is not among the copied masks, so the
            // user's Administration and Folder bits stay as the new record starts. Because the
            // user's rights getters also honour Administration, these copied masks decide its
            // rights unless that bit is set later.
            user.Options = this.Options;
            user.DocumentRights = this.DocumentRights;
            user.WorkviewRights = this.WorkviewRights;
            user.ThreadRights = this.ThreadRights;

            return user;
        }

        /// <summary>
        /// Get the WorkspaceTemplateFolders associated with this WorkspaceTemplate.
        /// </summary>
        /// <param name="coreSession">A Core Session.</param>
        /// <returns>A WorkspaceTemplateFolderList.</returns>
        public WorkspaceTemplateFolderList GetFolders(Session coreSession)
        {
            // Unlike GetUsers this does not cache: each call builds a DataAccess and reads the
            // folders for ID again.
            DataAccess data = new DataAccess(coreSession);
            return data.GetWorkspaceTemplateFolders(this.ID);
        }
        #endregion
    }
}
