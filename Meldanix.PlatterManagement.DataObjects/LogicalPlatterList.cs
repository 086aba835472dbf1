/*
 * A list of LogicalPlatter records with no members beyond DataObjectList's.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class LogicalPlatterList : DataObjectList<LogicalPlatter> { }
}
