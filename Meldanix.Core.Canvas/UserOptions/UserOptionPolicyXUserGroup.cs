using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Canvas.UserOptions
{
    /// <summary>
    /// This class represents the association of a <see cref="UserOptionPolicy"/> and <see cref="UserGroup"/>
    /// </summary>
    public class UserOptionPolicyXUserGroup : DataObjectContainer<cvspolicyxusergroup>
    {
        /// <summary>
        /// Construct an instance
        /// </summary>
        public UserOptionPolicyXUserGroup()
        {
        }

        /// <summary>
        /// Construct an instance containing a DataObject
        /// </summary>
        /// <param name="dataObject"></param>
        public UserOptionPolicyXUserGroup(cvspolicyxusergroup dataObject)
        {
            this.dataObject = dataObject;
        }

        /// <summary>
        /// Gets or sets the ID of the policy
        /// </summary>
        public long PolicyId
        {
            // Together with UserGroupId, this links one policy to one user group.
            get
            {
                return this.dataObject.cvspolicynum;
            }
            set
            {
                this.dataObject.cvspolicynum = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the group
        /// </summary>
        public long UserGroupId
        {
            get
            {
                return this.dataObject.usergroupnum;
            }
            set
            {
                this.dataObject.usergroupnum = value;
            }
        }
    }
}
