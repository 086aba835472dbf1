/*
 * Typed list container for FieldApplicationKeySetSync records, which is the type GetSyncKeySets
 * returns.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Briefcase
{
    public sealed class FieldApplicationKeySetSyncList : DataObjectList<FieldApplicationKeySetSync>
    {
    }
}
