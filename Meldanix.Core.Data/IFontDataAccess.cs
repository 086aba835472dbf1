/*
 * Exposes one read returning a FontUtility.FontStructureList from Meldanix.Common.Core.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Data {
    public interface IFontDataAccess {
        FontUtility.FontStructureList GetFonts();
    }
}
