/*
 * Identifies external systems by number, plus a flag set for external system values.
 */
using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Several names alias one number (MeditechMIE is 2, UNSET is -1), so a switch cannot list two
    /// aliases of the same value as separate cases; Unset is -1 while None is 0.
    /// </summary>
    public enum ExternalSystemType : long
    {
        Unset           = -1,
        HarlandTouche   =  1,
        Meditech        =  2,
        Empower         =  3,
        Epic            =  4,
        HarlandPhoenix  =  5,
        GECentricity    =  6,
        Ellucian        =  8,
        MeditechCS      =  9,
        MeditechMAT     = 10,
        CMIS            = 11,
        Mirorio      = 12,
        MeditechClientServer = MeditechCS,
        MeditechMIE = Meditech,
        MeditechMaximalAccessTechnology = MeditechMAT,
        None = 0,
        ORBIT2 = 16,
        ORBIT3 = 17,
        OnBase = 18,
        OnBaseExternal = 19,
        UNSET = Unset,
        /// <summary>
        /// The Canvas scanning client's keyword mapping (batch indexing); no file gives its number.
        /// </summary>
        CanvasATSS = 15,
    }

    [Flags]
    public enum ExternalSystemValueFlags : long
    {
        /// <summary>
        /// Bit 0, value 1; any later flag must take another bit to combine with it.
        /// </summary>
        ReadOnlyValueName   = (1L << 0),
    }
}
