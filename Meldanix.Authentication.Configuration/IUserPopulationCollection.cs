using System.Collections.Generic;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// The configured <see cref="IUserPopulation"/> items, in configuration order.
    /// </summary>
    public interface IUserPopulationCollection : IEnumerable<IUserPopulation>
    {
    }
}
