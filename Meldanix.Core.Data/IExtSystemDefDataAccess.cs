/*
 * Returns ExtSystemDef lists, either unfiltered or narrowed by a facility ID.
 */
namespace Meldanix.Core.Data
{
    public interface IExtSystemDefDataAccess
    {
        ExtSystemDefList GetDefs();

        ExtSystemDefList GetDefs(long facilityID);
    }
}
