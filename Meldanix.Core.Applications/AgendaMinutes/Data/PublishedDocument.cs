/*
 * Wraps an ampublish row that records a published copy of a document for a meeting and an agenda
 * item, with flags marking it as agenda or minutes supporting material. The three constructors
 * differ in what they supply: a session for later lookups, an agenda item title and outline number
 * copied from an amagendaitem, or an IDocument that is already loaded. Document loads lazily
 * through the session on first read and caches the result. MeetingDocumentType folds the flags and
 * the publish type into one category, and Add saves through DataAccess and returns the ID.
 */
using System;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Meldanix;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class PublishedDocument : DataObjectContainer<ampublish>
    {
        /// <summary>
        /// Set only by the two constructors that take a session, and Document needs it when no
        /// document was passed in.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Cache for Document, pre-filled by the third constructor and otherwise filled on first
        /// read.
        /// </summary>
        private IDocument _document;

        public PublishedDocument()
        {
        }

        public PublishedDocument(Session session, ampublish publishDataObject)
        {
            this.dataObject = publishDataObject;
            this._session = session;
        }
        public PublishedDocument(Session session, ampublish publishDataObject, amagendaitem agendaItemDataObject)
        {
            this.dataObject = publishDataObject;
            this._session = session;
            ItemTitle = agendaItemDataObject.agendatitle;
            ItemOutlineNum = agendaItemDataObject.amnumber;
        }

        /// <summary>
        /// No session is stored here, so Document returns the passed document without a lookup as
        /// long as it is not null.
        /// </summary>
        public PublishedDocument(ampublish publishDataObject, amagendaitem agendaItemDataObject, IDocument document)
        {
            this.dataObject = publishDataObject;
            ItemTitle = agendaItemDataObject.agendatitle;
            ItemOutlineNum = agendaItemDataObject.amnumber;
            _document = document;
        }

        public long ID
        {
            get { return dataObject.ampublishnum; }
            set { dataObject.ampublishnum = value; }
        }

        public long MeetingID
        {
            get { return dataObject.ammeetingnum; }
            set { dataObject.ammeetingnum = value; }
        }

        public long DocumentID
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        public long PublishedDocumentID
        {
            get { return dataObject.publishitemnum; }
            set { dataObject.publishitemnum = value; }
        }

        public IDocument Document
        {
            get
            {
                if (_document == null)
                {
                    // Looks up by PublishedDocumentID (publishitemnum), not DocumentID. If the
                    // lookup returns null, the cache stays empty and the next read tries again.
                    _document = Core.Document.FromID(_session, PublishedDocumentID);
                }
                return _document;
            }
        }

        public System.DateTime DateCreated
        {
            get { return dataObject.datecreated; }
            set { dataObject.datecreated = value; }
        }

        public long PublishType
        {
            get { return dataObject.publishtype; }
            set { dataObject.publishtype = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        public long ItemID
        {
            get { return dataObject.agendaitemnum; }
            set { dataObject.agendaitemnum = value; }
        }

        public long DocumentRevisionId
        {
            get { return dataObject.docrevnum; }
            set { dataObject.docrevnum = value; }
        }

        public bool IsAgendaSupportingMaterial
        {
            get
            {
                return FlagUtility.IsFlagSet(Flags, PublishFlags.AgendaSupportingMaterial);
            }
            set
            {
                // The result of SetFlag is assigned back to Flags.
                Flags = FlagUtility.SetFlag(Flags, PublishFlags.AgendaSupportingMaterial, value);
            }
        }

        public bool IsMinutesSupportingMaterial
        {
            get
            {
                return FlagUtility.IsFlagSet(Flags, PublishFlags.MinutesSupportingMaterial);
            }
            set
            {
                Flags = FlagUtility.SetFlag(Flags, PublishFlags.MinutesSupportingMaterial, value);
            }
        }

        public string ItemTitle { get; set; }

        public string ItemOutlineNum { get; set; }

        /// <summary>
        /// The agenda flag takes precedence over the minutes flag, so with both bits set the result
        /// is AgendaSupportingMaterial's value. With neither set, the raw PublishType is returned,
        /// which means callers get flag values and publish types in the same long.
        /// </summary>
        public long MeetingDocumentType
        {
            get
            {
                if (IsAgendaSupportingMaterial)
                {
                    return (long)PublishFlags.AgendaSupportingMaterial;
                }
                else if (IsMinutesSupportingMaterial)
                {
                    return (long)PublishFlags.MinutesSupportingMaterial;
                }
                else
                {
                    return PublishType;
                }
            }
        }

        /// <summary>
        /// In-memory marker only, not stored on the ampublish row.
        /// </summary>
        public bool IsDuplicate { get; set; }

        public static long Add(Session session, PublishedDocument publishedDocument)
        {
            var dataAccess = new DataAccess(session);
            dataAccess.AddPublishedDocument(publishedDocument);
            // The ID is read after AddPublishedDocument returns, so it reflects whatever that call
            // assigned to the object.
            return publishedDocument.ID;
        }
    }
}
