using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.UserCommands
{
    /// <summary>
    /// Represents the security access for a single UserGroupID and TaskID pair for User Command security visibility.
    /// </summary>
    public class UserCommandSecurity : DataObjectContainer<usergxusercmd>
    {
        /// <summary>
        /// User group will or will not be allowed to use this command.
        /// </summary>
        public long UserGroupID
        {
            get { return this.dataObject.usergroupnum; }
            set { this.dataObject.usergroupnum = value; }
        }

        /// <summary>
        /// The user command task ID.
        /// </summary>
        public long TaskID
        {
            get { return this.dataObject.usercmdnum; }
            set { this.dataObject.usercmdnum = value; }
        }

        public UserCommandSecurity() : base() { }
    }

    /// <summary>
    /// A list of the user groups allowed to use one command, as passed to SaveSecurity.
    /// </summary>
    public class UserCommandSecurityList : DataObjectList<UserCommandSecurity>
    {
        public UserCommandSecurityList()
            : base()
        {
        }
    }
}
