/*
 * Typed list container for FieldApplicationImportType records, adding no members of its own.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Briefcase
{
    public class FieldApplicationImportTypeList : DataObjectList<FieldApplicationImportType>
    {
    }
}
