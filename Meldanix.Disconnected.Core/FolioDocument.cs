#region Using Directives

using Meldanix.Disconnected.Core.Briefcase;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;

using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Xml.Schema;

#endregion

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Represents a folio that is associated with a document.
    /// </summary>
    [Table, DisplayName("Folio / Document Relation"), TypeConverter(typeof(FolioDocumentConverter))]
    public sealed class FolioDocument : GenericDisconnectedObject<FolioDocument>
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public FolioDocument()
            : base()
        { }

        /// <summary>
        /// Constructor that sets the folio ID and document ID.
        /// </summary>
        /// <param name="folioID">The ID of the folio.</param>
        /// <param name="documentID">The document ID.</param>
        public FolioDocument(long folioID, long documentID)
            : base()
        {
            // Only the local keys are set here; RemoteFolioID and RemoteDocumentID are left for
            // other code to fill.
            this.FolioID = folioID;
            this.DocumentID = documentID;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ID of the folio.
        /// </summary>
        /// <value>The ID of the parent folio.</value>
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never), Resolve(typeof(FolioDataObject)), Category("Folio-Document Relation Information")]
        public long FolioID
        {
            // FolioID and DocumentID form the composite key. UpdateCheck.Never keeps them out of
            // LINQ to SQL's concurrency check, which relies on the rowversion Timestamp.
            get { return GetValue<long>("FolioID"); }
            set { SetValue<long>("FolioID", value); }
        }

        /// <summary>
        /// Gets or sets the remote folio ID.
        /// </summary>
        /// <value>The remote folio ID.</value>
        [Column(DbType = "bigint not null default '0'"), Category("Folio-Document Relation Information")]
        public long RemoteFolioID
        {
            // Rows inserted without this value get the column default of 0.
            get { return GetValue<long>("RemoteFolioID"); }
            set { SetValue<long>("RemoteFolioID", value); }
        }

        /// <summary>
        /// Gets or sets the ID of the document.
        /// </summary>
        /// <value>The document ID.</value>
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never), Resolve(typeof(DocumentDataObject)), Category("Folio-Document Relation Information")]
        public long DocumentID
        {
            get { return GetValue<long>("DocumentID"); }
            set { SetValue<long>("DocumentID", value); }
        }

        /// <summary>
        /// Gets or sets the remote document ID.
        /// </summary>
        /// <value>The remote document ID.</value>
        [Column(DbType = "bigint not null default '0'"), Category("Folio-Document Relation Information")]
        public long RemoteDocumentID
        {
            get { return GetValue<long>("RemoteDocumentID"); }
            set { SetValue<long>("RemoteDocumentID", value); }
        }


        #endregion

        #region Attributes

        /// <summary>
        /// The timestamp column
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always), Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp { get { return GetTimestamp(); } set { SetTimestamp(value); } }

        /// <summary>
        /// Creates the new update event.
        /// </summary>
        /// <returns>Returns an UpdateEvent of type AddDocumentToFolio.</returns>
        protected override UpdateEvent CreateNewEvent()
        {
            // The event carries the folio's remote ID as text but the document's local ID. The
            // folio must exist in the local store when the event is built.
            FolioDataObject folio = OnBaseDataContext.Current.GetByID<FolioDataObject>(this.FolioID);
            return new UpdateEvent(UpdateEventType.AddDocumentToFolio, this.DocumentID, folio.RemoteID.ToString(), string.Empty);
        }
        protected override UpdateEvent CreateDeletedEvent()
        {
            // Removal looks the folio up the same way, so the folio row must still be present when
            // this link is deleted. Links therefore have to go before their folio.
            FolioDataObject folio = OnBaseDataContext.Current.GetByID<FolioDataObject>(this.FolioID);
            return new UpdateEvent(UpdateEventType.RemoveDocumentFromFolio, this.DocumentID, folio.RemoteID.ToString(), string.Empty);
        }

        #endregion
    }
}
