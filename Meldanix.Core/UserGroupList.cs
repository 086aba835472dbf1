/*
 * A list of user groups that can be converted into an element list for serialization.
 */
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Core
{
    public class UserGroupList : DataObjectList<UserGroup>
    {
        public ElementList ToElementList()
        {
            return ElementBuilderFactory.GetElementBuilder<UserGroup>().CreateElementList(this);
        }
    }
}
