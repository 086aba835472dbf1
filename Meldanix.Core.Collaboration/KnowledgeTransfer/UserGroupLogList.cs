/*
 * A plain list type for user group log rows.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    internal class UserGroupLogList : DataObjectList<UserGroupLog>
    {
    }
}
