/*
 * Exposes the current UTC time through an internal interface.
 */
using System;

namespace Meldanix.Core.DICOM;
internal interface IDateTimeProvider
{
    DateTime UtcNow { get; }
}
