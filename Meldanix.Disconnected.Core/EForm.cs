using System.Data.Linq.Mapping;
using Meldanix.Common;
using System.ComponentModel;
using System.Data.Linq;
using Meldanix.Common.Core.Forms;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Forms;

namespace Meldanix.Disconnected.Core
{     
    /// <summary>
    /// Business object that represents an ElectronicForm.
    /// </summary>
    [Table]
    [DisplayName("Electronic Form")]
    [TypeConverter(typeof(EFormConverter))]
    public sealed class EForm:
        GenericDisconnectedObject<EForm>,
        IWithDocumentID,
        IWithLocalID   
    {
        private const int NAMEMAXLEN = 66;
        /// <summary>
        /// Gets a value for the LocalID of the ElectronicForm
        /// </summary>
        [Category("Electronic Form Information")]
        [Column(DbType = "bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true, UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        [Browsable(true)]
        public long LocalID
        {
            get { return GetValue(() => this.LocalID); }
            set { SetValue(() => this.LocalID, value); }
        }

        /// <summary>
        /// This property is here to take some burden off of the cross platform 
        /// team and should only be called by the BLL. All the handling of eform
        /// names should go here.
        /// </summary>
        [Category("Electronic Form Information")]
        [Column(DbType = "nvarchar(66) NOT NULL", CanBeNull = false, UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        [Browsable(true)]
        public override string Name
        {
            get { return GetValue(() => this.Name); }
            set { Guard.IsStringLengthUnderMaximum(value, NAMEMAXLEN); SetValue(()=>this.Name, value); }
        }

        /// <summary>
        /// ID of the icon for this ElectronicForm.
        /// </summary>
        [Category("Electronic Form Information")]
        [Column(DbType = "bigint NOT NULL", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        [Resolve(typeof(DocumentDataObject))]
        [Browsable(true)]
        public long IconID
        {
            get { return GetValue(() => this.IconID); }
            set { SetValue(() => this.IconID, value); }
        }                

        /// <summary>
        /// This is the ID on the disconnected site if this item supports being synced up to an
        /// OnBase system.  This is the ID on the OnBase site.
        /// </summary>
        [Category("Electronic Form Information")]
        [Column(DbType = "bigint not null default '0'")]
        [Browsable(true)]
        public long RemoteIconID
        {
            get { return GetValue(() => this.RemoteIconID); }
            set { SetValue(() => this.RemoteIconID, value); }
        }

        /// <summary>
        /// Gets a value for the ID of the document for this ElectronicForm.
        /// </summary>
        [Category("Electronic Form Information")]
        [Column(DbType = "bigint NOT NULL", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        [Resolve(typeof(DocumentDataObject))]
        [Browsable(true)]
        public long DocumentID
        {
            get { return GetValue(() => this.DocumentID); }
            set { SetValue(() => this.DocumentID, value); }
        }

        /// <summary>
        /// This is the ID on the disconnected site if this item supports being synced up to an
        /// OnBase system.  This is the ID on the OnBase site.
        /// </summary>
        [Category("Electronic Form Information")]
        [Column(DbType = "bigint not null default '0'")]
        [Browsable(true)]
        public long RemoteDocumentID
        {
            get { return GetValue(() => this.RemoteDocumentID); }
            set { SetValue(() => this.RemoteDocumentID, value); }
        }

        /// <summary>
        /// Gets a value for the RevisionID of the ElectronicForm
        /// </summary>
        [Category("Electronic Form Information")]
        [Column(DbType = "bigint NOT NULL", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        [Browsable(true)]
        public long RevisionID
        {
            get { return GetValue(() => this.RevisionID); }
            set { SetValue(() => this.RevisionID, value); }
        }

        /// <summary>
        /// Gets a value for the ID of the DocumentType of the ElectronicForm
        /// </summary>
        [Category("Electronic Form Information")]
        [Column(DbType = "bigint NOT NULL", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        [Browsable(true)]
        public long DocumentTypeID
        {
            get { return GetValue(() => this.DocumentTypeID); }
            set { SetValue(() => this.DocumentTypeID, value); _documentType = null; }
        }

        /// <summary>
        /// Timestamp
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        private DocumentType _documentType;

        /// <summary>
        /// Gets the DocumentType of the Form.
        /// </summary>
        [Category("Electronic Form Information")]
        internal DocumentType DocumentType
        {
            get
            {
                if (_documentType == null)
                {
                    _documentType = DocumentType.FromID(DocumentTypeID);
                }
                return _documentType;
            }
        }

        /// <summary>
        /// Get the Document that this EForm surrounds
        /// </summary>
        [Category("Electronic Form Information")]
        internal Document Document
        {
            get { return Document.FromID(DocumentID); }
        }

        /// <summary>
        /// Creates a new <see cref="EForm"/> object.
        /// </summary>
        public EForm()
           : base()
        {
        }
    }
}
