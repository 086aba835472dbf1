/*
 * A plain list type for user log rows.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    internal class UserLogList : DataObjectList<UserLog>
    {
    }
}
