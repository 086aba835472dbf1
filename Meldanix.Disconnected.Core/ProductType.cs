using System;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Represents a product type privilege
    /// </summary>
    [Table]
    [System.ComponentModel.DisplayName("Product Type")]
    [System.ComponentModel.TypeConverter(typeof(ProductTypeConverter))]
    public sealed class ProductType : GenericDisconnectedObject<ProductType>, IPermission, ICacheable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductType"/> class.
        /// </summary>
        public ProductType()
        {
            // Value starts false, so a new row grants nothing until it is set. FindPriv also
            // returns false when no row exists.
            Value = false;
        }

        /// <summary>Gets or sets the name of the product type.</summary>
        [Column(DbType = "nvarchar(255) NOT NULL", IsPrimaryKey = true)]
        [System.ComponentModel.Category]
        public override string Name
        {
            get
            {
                // Name is the primary key, so there is at most one row per product type name. This
                // keeps FindPriv's SingleOrDefault from finding duplicates.
                return GetValue<string>("name");
            }
            set
            {
                SetValue("name", value);
            }
        }

        /// <summary>Gets or sets a value indicating whether the product type is true or false.</summary>
        [Column(DbType = "bit")]
        [System.ComponentModel.Category]
        public bool Value
        {
            get
            {
                return GetValue<bool>("value");
            }
            set
            {
                SetValue("value", value);
            }
        }

        /// <summary>Gets or sets the database version tracking for the object.</summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [System.ComponentModel.Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // The rowversion column has UpdateCheck.Always, so concurrent edits to the same row
            // raise a conflict instead of silently overwriting.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }
    }
}
