/*
 * Maps a custom query record to a LINQ-to-SQL table and exposes its columns as properties that
 * read and write through the base class's GetValue and SetValue. Name and Instructions are passed
 * to Guard with constants that match their nvarchar column sizes before being stored. The static
 * Deserializer rebuilds an instance from serialized elements. HtmlStream links the record to
 * stored content by opening the file whose ID is FileID for the current user of OnBaseDataContext.
 * CustomQueryConverter supplies the text shown for an instance.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.IO;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Types.Serialization;

namespace Meldanix.Common.Disconnected.Core
{
    /// <summary>
    /// With no Name given, LINQ-to-SQL maps the class to a table named after the class.
    /// </summary>
    [Table]
    [DisplayName("Custom Query")]
    [TypeConverter(typeof(CustomQueryConverter))]
    public sealed class CustomQuery : GenericDisconnectedObject<CustomQuery>, IWithLocalID
    {
        /// <summary>
        /// Same number as the nvarchar(51) size of the Name column; the Name setter hands it to
        /// Guard with the new value.
        /// </summary>
        internal const int NAMEMAXLEN = 51;
        /// <summary>
        /// Same number as the nvarchar(250) size of the Instructions column, used the same way by
        /// the Instructions setter.
        /// </summary>
        internal const int INSTRUCTIONSMAXLEN = 250;

        /// <summary>
        /// Built once for the type and covers five properties: LocalID, IconID, Name and IsHtml are
        /// set by property name, while FileID goes through SetFromValue, whose delegate casts the
        /// received value to long before assigning it.
        /// </summary>
        internal static readonly ElementDeserializer<CustomQuery> Deserializer =
            ElementSerializerFactory.BuildDeserializer<CustomQuery>()
                .SetProperty(nameof(LocalID))
                .SetProperty(nameof(IconID))
                .SetProperty(nameof(Name))
                .SetProperty(nameof(IsHtml))
                .SetFromValue<long>(nameof(FileID), static (d, _, fileID) => d.FileID = (long)fileID)
                .CreateDeserializer();

        /// <summary>Empty constructor (must be present for LINQ-to-SQL).</summary>
        public CustomQuery()
        {
        }
        
        /// <summary>Temporary ID used when the object is being created offline.</summary>
        [Column(DbType = "bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [Category("Custom Query Information")]
        public long LocalID
        {
            // As the primary key, this value is what LINQ-to-SQL uses to find the row on update
            // and delete; the column default lets a row hold 0.
            get { return GetValue<long>(nameof(LocalID)); }
            set { SetValue(nameof(LocalID), value); }
        }

        /// <summary>See DDL reference.</summary>
        [Column(DbType = "nvarchar(51) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        [Browsable(true)]
        [Category("Custom Query Information")]
        public override string Name
        {
            get { return GetValue<string>(nameof(Name)); }
            set
            {
                Guard.IsStringLengthUnderMaximum(value, NAMEMAXLEN);
                SetValue(nameof(Name), value);
            }
        }

        /// <summary>See DDL reference.</summary>
        [Column(DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Resolve(typeof(DocumentDataObject))]
        [Category("Custom Query Information")]
        public long IconID
        {
            get { return GetValue<long>(nameof(IconID)); }
            set { SetValue(nameof(IconID), value); }
        }

        [Column(DbType = "bigint not null default '0'")]
        [Category("Custom Query Information")]
        public long RemoteIconID
        {
            get { return GetValue<long>(nameof(RemoteIconID)); }
            set { SetValue(nameof(RemoteIconID), value); }
        }

        /// <summary>See DDL reference.</summary>
        [Column(DbType = "bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("Custom Query Information")]
        public bool IsHtml
        {
            get { return GetValue<bool>(nameof(IsHtml)); }
            set { SetValue(nameof(IsHtml), value); }
        }

        /// <summary>See DDL reference.</summary>
        [Column(DbType = "nvarchar(250) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("Custom Query Information")]
        public string Instructions
        {
            // Unlike Name, the getter passes string.Empty to GetValue as its fallback value.
            get { return GetValue<string>(nameof(Instructions), string.Empty); }
            set
            {
                Guard.IsStringLengthUnderMaximum(value, INSTRUCTIONSMAXLEN);
                SetValue(nameof(Instructions), value);
            }
        }

        /// <summary>See DDL reference.</summary>
        [Column(DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("Custom Query Information")]
        public long FileID
        {
            // The fallback here is 0, which is also the ID HtmlStream would request if no file was
            // ever set.
            get { return GetValue<long>(nameof(FileID), 0); }
            set { SetValue(nameof(FileID), value); }
        }

        /// <summary>See DDL reference.</summary>
        [Column(DbType = "bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("Custom Query Information")]
        public bool AllowTextSearch
        {
            get { return GetValue<bool>(nameof(AllowTextSearch), false); }
            set { SetValue(nameof(AllowTextSearch), value); }
        }

        /// <summary>See DDL reference.</summary>
        [Browsable(false)]
        [Column(Name = "Timestamp",
            AutoSync = AutoSync.Always,
            DbType = "rowversion NOT NULL",
            CanBeNull = false,
            IsDbGenerated = true,
            IsVersion = true,
            UpdateCheck = UpdateCheck.Always)]
        protected override Binary Timestamp
        {
            // The database writes this rowversion; IsVersion with UpdateCheck.Always makes it the
            // only column compared on update and delete, and AutoSync.Always reads the new value
            // back after each insert or update.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        /// <summary>
        /// This property has no Column attribute, so LINQ-to-SQL leaves it unmapped; it is only
        /// grouped with the other properties for display.
        /// </summary>
        [Category("Custom Query Information")]
        public StreamReader HtmlStream
        {
            get
            {
                try
                {
                    // Every read opens a new stream, and the returned StreamReader belongs to the
                    // caller, who must dispose it.
                    return new StreamReader(StorageProvider.GetFileStream(
                        OnBaseDataContext.Current.CurrentUser, FileID));
                }
                catch (ArgumentException exc)
                {
                    // An ArgumentException from the storage lookup is rethrown as
                    // NotSupportedException, with the original kept as the inner exception.
                    throw new NotSupportedException("STR_EXCEPTION_MSG_GETHTMLSTREAMNONHTMLCUSTOMQUERY",
                        exc);
                }
            }
        }
    }
}
