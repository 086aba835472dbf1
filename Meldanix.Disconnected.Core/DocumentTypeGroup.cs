/*
 * Maps a document type group to a LINQ to SQL table row with a numeric key and a name of at most
 * 66 characters, and exposes it through the group and data-object interfaces. Its document types
 * are not stored on the group: they are found by filtering the DocumentTypeDataObject collection
 * for rows whose GroupID equals LocalID. The data-object members itemtypegroupnum and
 * itemtypegroupname read and write LocalID and Name, so a name set through either path passes the
 * same length check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Data;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Keywords;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Disconnected.Core
{
    [Table]
    [DisplayName("Document Type Group")]
    [TypeConverter(typeof (DocumentTypeGroupConverter))]
    public sealed class DocumentTypeGroup : GenericDisconnectedObject<DocumentTypeGroup>, IDocumentTypeGroup, IWithLocalID, ICacheable, IDocumentTypeGroupDataObject
    {
        #region Constants and Fields

        /// <summary>
        /// Matches the nvarchar(66) width of the Name column, and the Name setter checks values
        /// against it before storing.
        /// </summary>
        internal const int NAMEMAXLEN = 66;

        #endregion

        #region Constructors and Destructors

        public DocumentTypeGroup()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// LocalID is the primary key and defaults to 0 in the column definition. ID and
        /// itemtypegroupnum both return it.
        /// </summary>
        [Column(
            DbType = "bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true,
            UpdateCheck = UpdateCheck.Never), Category("Document Type Group Information")]
        public long LocalID
        {
            get { return GetValue<long>(); }

            set { SetValue("LocalID", value); }
        }

        [Column(
            DbType = "nvarchar(66) NOT NULL", CanBeNull = false,
            UpdateCheck = UpdateCheck.Never), Category("Document Type Group Information")]
        [Browsable(true)]
        public override string Name
        {
            get { return GetValue<string>(); }

            set
            {
                Guard.IsStringLengthUnderMaximum(value, DocumentTypeGroup.NAMEMAXLEN);
                SetValue("Name", value);
            }
        }

        [Browsable(false)]
        [Column(
            Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false,
            IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        protected override System.Data.Linq.Binary Timestamp
        {
            get { return GetTimestamp(); }

            set { SetTimestamp(value); }
        }

        [Category("Document Type Group Information")]
        public IEnumerable<DocumentTypeDataObject> DocumentTypes
        {
            // The GroupID filter runs each time the result is enumerated, not when the property is
            // read.
            get { return (from dt in OnBaseDataContext.GetCollection<DocumentTypeDataObject>() where dt.GroupID == LocalID select dt); }
        }
        #endregion

        #region Implemented Interfaces

        #region IDocumentTypeGroup

        public long ID => LocalID;
        long IDocumentTypeGroupDataObject.itemtypegroupnum
        {
            get { return LocalID; }
            // Writing the group number through the data-object interface replaces LocalID, which
            // also changes which document types the DocumentTypes property returns.
            set { LocalID = value; }
        }

        string IDocumentTypeGroupDataObject.itemtypegroupname
        {
            get { return Name; }
            set { Name = value; }
        }

        public string NameLocalized => Name;
        #endregion

        #endregion
    }
}
