/*
 * A held lease whose expiry can be polled and which is released by disposing it.
 */
namespace BRARENEX.Interop.LeaseLocks.LeaseLock
{
    using System;
    using System.Timers;

    public interface ILeaseLock :
        IDisposable
    {
        bool IsExpired { get; }
    }
}
