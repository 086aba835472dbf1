/*
 * Maps a user group row, keyed by LocalID and carrying a length-checked Name, through the value
 * storage of GenericDisconnectedObject. The same object serves two interfaces: under IUserGroup
 * the user-listing methods throw NotImplementedException, and under IUserGroupDataObject
 * usergroupnum and usergroupname read and write LocalID and Name. UserGroupConverter, attached
 * through the TypeConverter attribute, shows a group as its Name when it is converted to a string.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.Globalization;
using Meldanix.Common;
using Meldanix.Common.Core.Data;

namespace Meldanix.Disconnected.Core
{
    [Table]
    [DisplayName("UserGroup")]
    [TypeConverter(typeof(UserGroupConverter))]
    public sealed class UserGroup : GenericDisconnectedObject<UserGroup>, IUserGroup, IUserGroupDataObject
    {
        /// <summary>
        /// Matches the nvarchar(192) width of the Name column; the Name setter checks each new
        /// value against this limit.
        /// </summary>
        internal const int NAMEMAXLEN = 192;

        /// <summary>
        /// Constructor for the UserGroup class.
        /// </summary>
        public UserGroup()
        {
        }

        /// <summary>
        /// Gets or sets the LocalID.
        /// </summary>
        [Column(DbType = "bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [Category("UserGroup Information")]
        public long LocalID
        {
            get { return GetValue<long>( nameof( LocalID ) ); }
            set { SetValue<long>( nameof( LocalID ), value ); }
        }

        /// <summary>
        /// Gets or sets the name of the UserGroup.
        /// </summary>
        [Column(DbType = "nvarchar(192) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category( "UserGroup Information" ), Browsable(true)]
        public override string Name
        {
            get { return GetValue<string>( nameof( Name ) ); }
            set
            {
                // The length check runs before SetValue stores the value.
                Guard.IsStringLengthUnderMaximum(value, NAMEMAXLEN);
                SetValue<string>( nameof( Name ), value );
            }
        }

        /// <summary>
        /// Gets or sets the timestamp .
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [Browsable(false)]
        protected override Binary Timestamp
        {
            // Kept in the base class storage; the rowversion mapping lets LINQ to SQL detect
            // concurrent updates to the row.
            get { return GetTimestamp(); }
            set { SetTimestamp( value ); }
        }

        #region IUser Members
        /// <summary>
        /// ID is a read-only view of LocalID.
        /// </summary>
        public long ID { get { return LocalID; } }
        #endregion

        #region IUserGroup Members

        /// <summary>
        /// Not supported by Disconnected library.
        /// </summary>
        ICoreObjectList<IUser> IUserGroup.GetUsers(ISession session)
        {
            // Listing users is not available on this type, so any call throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported by Disconnected library.
        /// </summary>
        ICoreObjectList<IUserInfo> IUserGroup.GetUsersInfo(ISession session)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IUserGroupDataObject Members

        /// <summary>
        /// Reads go through ID and writes go to LocalID, so both names always refer to the same
        /// key.
        /// </summary>
        long IUserGroupDataObject.usergroupnum
        {
            get { return  ID; }
            set { LocalID = value; }
        }

        string IUserGroupDataObject.usergroupname
        {
            get { return Name; }
            // Writing through Name keeps the length check for values set through this interface.
            set { Name = value; }
        }

        #endregion
    }

    internal sealed class UserGroupConverter : System.ComponentModel.ExpandableObjectConverter
    {
        #region Converter methods
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Reports string as a supported target in every context; ConvertTo below supplies the
            // conversion for UserGroup values.
            if (destinationType == typeof(string))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            UserGroup group = value as UserGroup;
            // Only a UserGroup converted to string gets its Name. Anything else, including null,
            // falls through to the ExpandableObjectConverter base.
            if ((group != null) && (destinationType == typeof(string)))
            {
                return group.Name;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion
    }

}
