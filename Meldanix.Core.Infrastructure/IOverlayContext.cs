/*
 * Declares one parameterless read that returns doctypeoverlay items as a sequence.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IOverlayContext
    {
        IEnumerable<doctypeoverlay> GetOverlayItems();
    }
}
