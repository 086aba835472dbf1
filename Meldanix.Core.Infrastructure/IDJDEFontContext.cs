/*
 * Declares one lookup returning bitmapfont records for a name.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IDJDEFontContext
    {
        IEnumerable<bitmapfont> GetFontList(string name);
    }
}
