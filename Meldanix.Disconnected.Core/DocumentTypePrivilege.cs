using System.Data.Linq.Mapping;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Business object that represents a DocumentType Privilege.
    /// </summary>
    [Table]
    [DisplayName("DocumentType Privilege")]
    [TypeConverter(typeof(DocumentTypePrivilegeConverter))]
    public sealed class DocumentTypePrivilege : GenericDisconnectedObject<DocumentTypePrivilege>, ICacheable
    {
        /// <summary>
        /// Creates a new <see cref="DocumentTypePrivilege"/> object.
        /// </summary>
        public DocumentTypePrivilege()
        {
            this.Value = false;
        }

        /// <summary>
        /// The name of the DocumentType Privilege.
        /// </summary>
        [Category("DocumentType Privilege Information")]
        [Column(DbType = "nvarchar(255) NOT NULL", IsPrimaryKey = true)]
        [ReadOnly(true)]
        [Browsable(true)]
        public override string Name
        {
            get { return GetValue(() => Name); }
            set { SetValue(() => Name, value); }
        }

        /// <summary>
        /// The ID of the document type this privilege is associated with.
        /// </summary>
        [Category("DocumentType Privilege Information")]
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true)]
        [ReadOnly(true)]
        public long DocumentTypeId
        {
            get { return GetValue(() => DocumentTypeId); }
            set { SetValue(() => DocumentTypeId, value); }
        }

        /// <summary>
        /// The value of the DocumentType Privilege.
        /// </summary>
        [Category("DocumentType Privilege Information")]
        [Column(DbType = "bit")]
        public bool Value
        {
            get { return GetValue(() => Value); }
            set { SetValue(() => Value, value); }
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
    }
}
