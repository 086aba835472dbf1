/*
 * Declares a factory that builds an IF3DocumentLock from an adapter that can lock and unlock a
 * document.
 */
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface IF3DocumentLockFactory
    {
        IF3DocumentLock CreateF3DocumentLock(
            ILockHandlerConversionDocumentAdapter adapter);
    }
}
