/*
 * Supplies the names of available system CSS class styles asynchronously, with cancellation.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface ICSSSystemClassProvider
    {
        Task<IEnumerable<string>> GetAvailableSystemCSSClassStylesAsync(CancellationToken cancellationToken);
    }
}
