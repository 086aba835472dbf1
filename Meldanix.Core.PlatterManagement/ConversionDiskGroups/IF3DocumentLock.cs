using System;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Interface to define how to lock a container such as a file or docnum
/// and to handle releasing of those locks when the locking client
/// is finished or has come to an unexpected end.
/// </summary>
internal interface IF3DocumentLock : IDisposable
{
    /// <summary>
    /// Method to definte the activity to create a lock on a file, and to also test for pre-existing locks so it can determine if a lock was successfully made
    /// </summary>
    /// <returns>Boolean value</returns>
    bool TryLock();
}
