using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Interface used to describe an object that is capable of performing any final platter initialization steps
    /// after a platter has been created.  The platter was already created and initialized - this gives the caller
    /// a chance for any extra steps before the platter gets marked as having been fully initialized.
    /// </summary>
    public interface IPlatterInitializer
    {
        /// <summary>
        /// Runs after the platter already exists and before it is marked fully initialized, so a
        /// throw here stops the platter from being marked initialized.
        /// </summary>
        void SetupPlatter(PhysicalPlatter platter);
    }
}
