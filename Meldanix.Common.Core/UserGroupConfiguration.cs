using Meldanix.Types;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// A user group as assigned to a tile group or a policy: its id, its name and the flags of the
    /// assignment.
    /// </summary>
    public class UserGroupConfiguration : ModelBase
    {
        public UserGroupConfiguration()
        {
        }

        public UserGroupConfiguration(Element backingElement)
            : base(backingElement)
        {
        }

        public long UserGroupId
        {
            get { return GetValue<long>("UserGroupId"); }
            set { SetValue("UserGroupId", value); }
        }

        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }

        public long Flags
        {
            get { return GetValue<long>("Flags"); }
            set { SetValue("Flags", value); }
        }
    }
}
