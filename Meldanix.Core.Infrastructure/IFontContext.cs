/*
 * Declares one parameterless read returning fontstructure records.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IFontContext
    {
        IEnumerable<fontstructure> GetFonts();
    }
}
