using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// The search the physician lookup sends: the physician's last and first name, a specialty
    /// (none when missing) and whether to look among secondary physicians (either when missing).
    /// </summary>
    internal sealed class PhysicianLookupProperties
    {
        internal PhysicianLookupProperties(Element searchProperties)
        {
            LastName = searchProperties.GetRequestProperty("LastName", (string)null);
            FirstName = searchProperties.GetRequestProperty("FirstName", (string)null);
            SpecialtyID = searchProperties.GetRequestProperty("SpecialtyID", (long?)null);
            if (searchProperties["IsSecondary"] != null)
            {
                IsSecondary = searchProperties.GetRequestProperty("IsSecondary", false);
            }
        }

        internal string LastName { get; }

        internal string FirstName { get; }

        internal long? SpecialtyID { get; }

        internal bool? IsSecondary { get; }
    }
}
