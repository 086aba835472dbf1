using FenteLor;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// CategoryUserGroup class mapping a category ID to a user group ID.
    /// </summary>
    public class CategoryUserGroup
    {
        /// <summary>
        /// The wrapped row is shared with the caller, so CategoryRights.Apply changes this row
        /// directly through Privileges.
        /// </summary>
        internal readonly usergdccategory _usergdccategory;

        #region Constructors
        /// <summary>
        /// Constructor for a new CategoryUserGroup
        /// </summary>
        public CategoryUserGroup() : this(new usergdccategory())
        { }

        /// <summary>
        /// Constructor for a new CategoryUserGroup
        /// </summary>
        /// <param name="usergdccategory">Reference to the underlying database table</param>
        public CategoryUserGroup(usergdccategory usergdccategory)
        {
            // Null is not rejected here, so a null row only fails on the first property access.
            _usergdccategory = usergdccategory;
        }
        #endregion

        /// <summary>
        /// Gets or sets the CategoryID
        /// </summary>
        /// <value>The category ID.</value>
        public long CategoryID
        {
            get
            {
                return _usergdccategory.dccategorynum;
            }
            set
            {
                _usergdccategory.dccategorynum = value;
            }
        }
        /// <summary>
        /// Gets or sets the bitmask of Privileges for this mapping.
        /// </summary>
        /// <value>The privileges.</value>
        public long Privileges
        {
            get
            {
                // This is a bitmask that CategoryRights reads: bit 2 means modify and bit 1 means
                // create template.
                return _usergdccategory.dccategoryprivs;
            }
            set
            {
                _usergdccategory.dccategoryprivs = value;
            }
        }
        /// <summary>
        /// Gets or sets the UserGroupID.
        /// </summary>
        /// <value>The UserGroupID.</value>
        public long UserGroupID
        {
            get
            {
                return _usergdccategory.usergroupnum;
            }
            set
            {
                _usergdccategory.usergroupnum = value;
            }
        }
    }
    /// <summary>
    /// Represents a list of CategoryUserGroup.
    /// </summary>
    public class CategoryUserGroupList : System.Collections.Generic.List<CategoryUserGroup> { }
}
