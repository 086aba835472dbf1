/*
 * Maps a local object to its remote item number for one field application and stores the mapping
 * as a LINQ to SQL table row. FieldAppID, Type and LocalItemNum together form the primary key, so
 * each application can hold at most one record per local object of a given type. A static compiled
 * query asks whether the context's current field application has an active record for a local item
 * number. GenerateReferenceRecord fills the key and remote number from a tracked object. A
 * companion converter renders a record as one line of text for property grids.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.ComponentModel;
using System.Linq.Expressions;
using Meldanix.Disconnected.Core.DataContexts;
using System;
using System.Globalization;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Represents a serverless object reference record
    /// </summary>
    [Table]
    [TypeConverter(typeof(ReferenceRecordConverter))]
    [DisplayName("ReferenceRecord")]
    public sealed class ReferenceRecord : GenericDisconnectedObject<ReferenceRecord>
    {
        /// <summary>
        /// The query is compiled once and then reused with any OnBaseDataContext. The application
        /// ID is read from that context when the query runs. Type is not filtered, so an active
        /// record of any type with the given local number makes it return true.
        /// </summary>
        internal static Func<OnBaseDataContext, long, bool> DoesTheCurrentFieldApplicationKnowAboutThisDocument
            = CompiledQuery.Compile<OnBaseDataContext, long, bool>(
            (ctx, documentID) => ctx.ReferenceRecords.Where(rr => rr.FieldAppID == ctx.CurrentFieldApplicationID)
                                                     .Where(rr => rr.LocalItemNum == documentID)
                                                     .Where(rr => rr.Active == true).Any());

        /// <summary>The current Field Application this reference record represents.</summary>
        [Column(IsPrimaryKey = true)]
        [System.ComponentModel.Category]
        public long FieldAppID
        {
            get
            {
                // The key string passed to GetValue and SetValue has to match across both
                // accessors, or the value written is never read back.
                return GetValue<long>("FieldAppID");
            }
            set
            {
                SetValue("FieldAppID", value);
            }
        }

        /// <summary>The DisconnectObject type represented by this instance.</summary>
        [Column(IsPrimaryKey = true)]
        [System.ComponentModel.Category]
        public string Type
        {
            get
            {
                return GetValue<string>("Type");
            }
            set
            {
                SetValue("Type", value);
            }
        }

        /// <summary>Represents the local item number of an object.</summary>
        [Column(IsPrimaryKey = true)]
        [System.ComponentModel.Category]
        public long LocalItemNum
        {
            get
            {
                return GetValue<long>("LocalItemNum");
            }
            set
            {
                SetValue("LocalItemNum", value);
            }
        }

        /// <summary>Represents the remote item number of an object</summary>
        [Column]
        [System.ComponentModel.Category]
        public long RemoteItemNum
        {
            get
            {
                return GetValue<long>("RemoteItemNum");
            }
            set
            {
                SetValue("RemoteItemNum", value);
            }
        }

        /// <summary>Represents whether this reference is active or not</summary>
        [Column(DbType = "BIT NOT NULL default '1'")]
        public bool Active
        {
            // The column default of 1 applies only to rows inserted without a value. Inactive
            // records are ignored by the compiled query above.
            get
            {
                return GetValue<bool>("Active");
            }
            set
            {
                SetValue("Active", value);
            }
        }

        /// <summary>Gets or sets the database version tracking for the object.</summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // The database generates this rowversion. Being the version column, it is checked on
            // every update, so a row changed elsewhere makes the update conflict.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        /// <summary>
        /// Only Type, LocalItemNum and RemoteItemNum are copied. FieldAppID and Active are left
        /// unset, so a caller that needs specific values assigns them afterwards.
        /// </summary>
        internal static ReferenceRecord GenerateReferenceRecord<T>(T trackedObject) where T : DisconnectedObject, IWithRemoteID
        {
            return new ReferenceRecord
            {
                Type = trackedObject.DisconnectedType,
                LocalItemNum = trackedObject.LocalID,
                RemoteItemNum = trackedObject.RemoteID,
            };
        }
    }

    internal sealed class ReferenceRecordConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// String is the only destination added here. Other types fall back to
        /// ExpandableObjectConverter.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is ReferenceRecord reference && destinationType == typeof(string))
            {
                // For example, FieldAppID 3, Type "X", local 10 and remote 42 give "FieldApp:3
                // Type:X, LocalItemNum:10, RemoteItemNum:42". Numbers are formatted with the given
                // culture.
                return string.Format(culture, "FieldApp:{0} Type:{1}, LocalItemNum:{2}, RemoteItemNum:{3}",
                    reference.FieldAppID,
                    reference.Type,
                    reference.LocalItemNum,
                    reference.RemoteItemNum
                    );
            }
            // A value that is not a ReferenceRecord, or any other destination type, is handled by
            // the base converter.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
