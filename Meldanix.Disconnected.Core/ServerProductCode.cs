using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Public;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Describes a product code value.
    /// </summary>
    [Table]
    [DisplayName( "Server Product Code" )]
    [TypeConverter( typeof( ServerProductCodeConverter ) )]
    public sealed class ServerProductCode : GenericDisconnectedObject<ServerProductCode>, IPermission, ICacheable
    {
        /// <summary>
        /// Initializes an instance of the product code.
        /// </summary>
        public ServerProductCode()
        {
            // A new product code starts unlicensed until Value is set.
            Value = false;
        }

        /// <summary>
        /// System name of the product.
        /// </summary>
        [Column( DbType = "nvarchar(255) NOT NULL", IsPrimaryKey = true )]
        [Category]
        public override string Name
        {
            get
            {
                // Name and Number are both marked as primary key, so a row is identified by the
                // pair. The same name may appear once per number.
                return GetValue<string>();
            }
            set
            {
                SetValue("Name", value);
            }
        }
        
        /// <summary>
        /// DB Value of the product.
        /// </summary>
        [Column( DbType = "bigint NOT NULL", IsPrimaryKey = true )]
        [Category]
        public long Number
        {
            get
            {
                return GetValue<long>();
            }
            set
            {
                SetValue("Number", value);
            }
        }

        /// <summary>
        /// True if product is licensed by customer; false, otherwise.
        /// </summary>
        [Column( DbType = "bit" )]
        [Category]
        public bool Value
        {
            get
            {
                return GetValue<bool>();
            }
            set
            {
                SetValue("Value", value);
            }
        }

        /// <summary>
        /// Used to tell when the object was last changed.
        /// </summary>
        [Column( Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always )]
        [Browsable( false )]
        protected override Binary Timestamp
        {
            get
            {
                // Version column: updates check it, and LINQ to SQL raises ChangeConflictException
                // when the row changed since it was read. AutoSync.Always refreshes it after each
                // insert or update.
                return GetTimestamp();
            }

            set
            {
                SetTimestamp( value );
            }
        }
    }
}
