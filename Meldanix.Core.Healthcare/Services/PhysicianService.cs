/*
 * Finds the first physician of a data source whose UserID equals the given user ID, or the default
 * when none matches.
 */
using System.Linq;

namespace Meldanix.Core.Healthcare.Services
{
    public class PhysicianService : IPhysicianService
    {
        public Physician GetPhysicianByUserID(string dataSourceName, long userID)
        {
            return Physician.GetPhysicians(dataSourceName)
                .FirstOrDefault(physician => physician.UserID == userID);
        }
    }
}
