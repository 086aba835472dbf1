/*
 * Holds one user's copy of a workspace template's settings in a cbwkstemplateuser record, keyed by
 * template ID and user ID. Bool properties test or flip single bits in wksoptions and in four long
 * rights masks (wksrights, docrights, wvrights, threadrights), while the enum properties read or
 * replace whole masks, so both views share the same stored state. Every rights getter except
 * HasAdministrationRights also returns true when the Administration bit in wksrights is set,
 * though each setter touches only its own bit. WorkspaceTemplate.CreateTemplateUser fills in the
 * IDs and the option and rights masks, and the private SessionObject property accepts only a
 * Session instance.
 */
using System;
using System.Xml.Serialization;
using Schema = FenteLor;

namespace Meldanix.Core.Collaboration.Data
{
    /// <summary>
    /// Templates for creating Workspaces which users will have specific rights on.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "WorkspaceTemplateUser", Namespace = "")]
    public class WorkspaceTemplateUser : CoreDataObjectContainerSessionBased<Schema.cbwkstemplateuser>
    {
        #region Public Field Properties

        /// <summary>
        /// Gets or sets WorkspaceTemplateID.
        /// </summary>
        [XmlAttribute]
        public long WorkspaceTemplateID
        {
            // Links the row to its template; WorkspaceTemplateUserList.Find compares this value
            // with the template ID it is given.
            get { return this.dataObject.wkstemplatenum; }
            set { this.dataObject.wkstemplatenum = value; }
        }

        /// <summary>
        /// Gets or sets UserID.
        /// </summary>
        [XmlAttribute]
        public long UserID
        {
            // UserID is long, while CreateTemplateUser and Find take the user as an int, which
            // widens without loss.
            get { return this.dataObject.usernum; }
            set { this.dataObject.usernum = value; }
        }

        /// <summary>
        /// Gets or sets HasAdministrationRights.
        /// </summary>
        [XmlAttribute]
        public bool HasAdministrationRights
        {
            // Administration is read from wksrights alone and is the one rights flag here with no
            // fallback; the other rights getters below OR it in.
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
        /// Gets or sets HasFolderRights.
        /// </summary>
        [XmlAttribute]
        public bool HasFolderRights
        {
            // Folder rights read true if the Folder bit is set or the user is an administrator;
            // setting false clears only the Folder bit.
            get { return ((this.dataObject.wksrights & Convert.ToInt64((int)WorkspaceRights.Folder)) != 0 || this.HasAdministrationRights); }
            set 
            {
                if (value)
                    this.dataObject.wksrights |= Convert.ToInt64((int)WorkspaceRights.Folder);
                else
                    this.dataObject.wksrights &= ~Convert.ToInt64((int)WorkspaceRights.Folder);
            }
        }

        /// <summary>
        /// Gets or sets HasAddDocumentRights.
        /// </summary>
        [XmlAttribute]
        public bool HasAddDocumentRights
        {
            // Like every document, workview and thread rights getter on this class, AddDocument
            // reads true for an administrator even when its own bit is clear; for example
            // docrights 0 with the Administration bit set still reads true, and assigning false
            // leaves it reading true.
            get { return ((this.dataObject.docrights & Convert.ToInt64((int)Collaboration.DocumentRights.AddDocument)) != 0 || this.HasAdministrationRights); }
            set 
            {
                // The setter changes only the AddDocument bit, so clearing HasAdministrationRights
                // later reveals whatever docrights still holds.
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
            // View, remove and modify below behave the same way on their own docrights bits, each
            // with the administrator fallback.
            get { return ((this.dataObject.docrights & Convert.ToInt64((int)Collaboration.DocumentRights.ViewDocument)) != 0 || this.HasAdministrationRights); }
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
            get { return ((this.dataObject.docrights & Convert.ToInt64((int)Collaboration.DocumentRights.RemoveDocument)) != 0 || this.HasAdministrationRights); }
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
            get { return ((this.dataObject.docrights & Convert.ToInt64((int)Collaboration.DocumentRights.ModifyDocument)) != 0 || this.HasAdministrationRights); }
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
            // Workview rights use the same administrator fallback on wvrights; setting one of them
            // never touches wksrights.
            get { return ((this.dataObject.wvrights & Convert.ToInt64((int)Collaboration.WorkviewRights.AddObject)) != 0 || this.HasAdministrationRights); }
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
            get { return ((this.dataObject.wvrights & Convert.ToInt64((int)Collaboration.WorkviewRights.ViewObject)) != 0 || this.HasAdministrationRights); }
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
            get { return ((this.dataObject.wvrights & Convert.ToInt64((int)Collaboration.WorkviewRights.RemoveObject)) != 0 || this.HasAdministrationRights); }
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
            // Thread rights use the same fallback on threadrights; Read, Reply and PostNew are
            // independent bits.
            get { return ((this.dataObject.threadrights & Convert.ToInt64((int)Collaboration.ThreadRights.Read)) != 0 || this.HasAdministrationRights); }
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
            get { return ((this.dataObject.threadrights & Convert.ToInt64((int)Collaboration.ThreadRights.Reply)) != 0 || this.HasAdministrationRights); }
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
            get { return ((this.dataObject.threadrights & Convert.ToInt64((int)Collaboration.ThreadRights.PostNew)) != 0 || this.HasAdministrationRights); }
            set 
            {
                if (value)
                    this.dataObject.threadrights |= Convert.ToInt64((int)Collaboration.ThreadRights.PostNew);
                else
                    this.dataObject.threadrights &= ~Convert.ToInt64((int)Collaboration.ThreadRights.PostNew);
            }
        }

        /// <summary>
        /// Gets or sets NotifyDocument.
        /// </summary>
        [XmlAttribute]
        public bool NotifyDocument
        {
            // Option flags on this class live in wksoptions, not defoptions. There is no bool here
            // for NotifyMembership or AttachAllDocuments, but Options still carries those bits.
            get { return (this.dataObject.wksoptions & Convert.ToInt64((int)WorkspaceOptions.NotifyDocument)) != 0; }
            set 
            {
                // Sets with OR and clears with AND of the complement, leaving the other option
                // bits alone; for example wksoptions 5 with a flag value of 4 gives 1 after false
                // and 5 after true.
                if (value)
                    this.dataObject.wksoptions |= Convert.ToInt64((int)WorkspaceOptions.NotifyDocument);
                else
                    this.dataObject.wksoptions &= ~Convert.ToInt64((int)WorkspaceOptions.NotifyDocument);
            }
        }

        /// <summary>
        /// Gets or sets NotifyRevision.
        /// </summary>
        [XmlAttribute]
        public bool NotifyRevision
        {
            get { return (this.dataObject.wksoptions & Convert.ToInt64((int)WorkspaceOptions.NotifyRevision)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.wksoptions |= Convert.ToInt64((int)WorkspaceOptions.NotifyRevision);
                else
                    this.dataObject.wksoptions &= ~Convert.ToInt64((int)WorkspaceOptions.NotifyRevision);
            }
        }

        /// <summary>
        /// Gets or sets NotifyPost.
        /// </summary>
        [XmlAttribute]
        public bool NotifyPost
        {
            get { return (this.dataObject.wksoptions & Convert.ToInt64((int)WorkspaceOptions.NotifyPost)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.wksoptions |= Convert.ToInt64((int)WorkspaceOptions.NotifyPost);
                else
                    this.dataObject.wksoptions &= ~Convert.ToInt64((int)WorkspaceOptions.NotifyPost);
            }
        }

        /// <summary>
        /// Gets or sets AttachDocument.
        /// </summary>
        [XmlAttribute]
        public bool AttachDocument
        {
            // AttachDocument is its own bit in wksoptions, independent of the Notify flags above.
            get { return (this.dataObject.wksoptions & Convert.ToInt64((int)WorkspaceOptions.AttachDocument)) != 0; }
            set 
            {
                if (value)
                    this.dataObject.wksoptions |= Convert.ToInt64((int)WorkspaceOptions.AttachDocument);
                else
                    this.dataObject.wksoptions &= ~Convert.ToInt64((int)WorkspaceOptions.AttachDocument);
            }
        }

        /// <summary>
        /// Gets or sets Options.
        /// </summary>
        [XmlAttribute]
        public WorkspaceOptions Options
        {
            // Returns the whole wksoptions mask as the enum; CreateTemplateUser fills it from the
            // template's defoptions.
            get { return (WorkspaceOptions)this.dataObject.wksoptions; }
            // Overwrites wksoptions completely, discarding any bits set earlier through the bool
            // properties.
            set { this.dataObject.wksoptions = Convert.ToInt64((int)value); }
        }

        /// <summary>
        /// Gets or sets DocumentRights.
        /// </summary>
        [XmlAttribute]
        public DocumentRights DocumentRights
        {
            // The raw mask is returned without the administrator fallback, so DocumentRights can
            // lack a bit that a document getter such as HasAddDocumentRights reports as true.
            get { return (DocumentRights)this.dataObject.docrights; }
            set { this.dataObject.docrights = Convert.ToInt64((int)value); }
        }

        /// <summary>
        /// Gets or sets WorkviewRights.
        /// </summary>
        [XmlAttribute]
        public WorkviewRights WorkviewRights
        {
            // Same as DocumentRights: the raw wvrights mask, without the administrator fallback,
            // and the setter overwrites it whole.
            get { return (WorkviewRights)this.dataObject.wvrights; }
            set { this.dataObject.wvrights = Convert.ToInt64((int)value); }
        }

        /// <summary>
        /// Gets or sets ThreadRights.
        /// </summary>
        [XmlAttribute]
        public ThreadRights ThreadRights
        {
            // Same pattern for threadrights; assigning it replaces every thread bit at once.
            get { return (ThreadRights)this.dataObject.threadrights; }
            set { this.dataObject.threadrights = Convert.ToInt64((int)value); }
        }

        #region ISessionBased Members

        /// <summary>
        /// Exposes the inherited Session as an untyped object, excluded from XML output by
        /// XmlIgnore.
        /// </summary>
        [XmlIgnore]
        private object SessionObject
        {
            get { return this.Session; }
            set 
            {
                // Uses as rather than a cast, so null and any non-Session value both reach the
                // else branch and raise ArgumentException naming value instead of an
                // InvalidCastException.
                Session session = value as Session;
                if (session != null)
                    this.Session = session;
                else
                    throw new System.ArgumentException("Session must be of type Session, and cannot be null.", "value");
            }
        }
        #endregion
        #endregion
    }
}
