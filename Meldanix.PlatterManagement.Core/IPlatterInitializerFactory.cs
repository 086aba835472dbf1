using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Interface used to describe an object that can create an IPlatterInitializer instance for use after a platter has
    /// been created.
    /// </summary>
    internal interface IPlatterInitializerFactory
    {
        /// <summary>
        /// The platter is passed in so that a different initializer can be chosen for each platter.
        /// </summary>
        IPlatterInitializer GetPlatterInitializer(PhysicalPlatter platter);
    }
}
