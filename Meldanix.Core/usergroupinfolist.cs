/*
 * An otherwise empty typed list that holds UserGroupInfo items.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public class UserGroupInfoList : DataObjectList<UserGroupInfo>
    {
    }
}
