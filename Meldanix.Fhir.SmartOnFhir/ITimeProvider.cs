/*
 * Abstracts reading the current UTC time behind a replaceable interface.
 */
namespace Meldanix.Fhir.SmartOnFhir
{
    using System;

    public interface ITimeProvider
    {
        DateTime GetCurrentUTCTime();
    }
}
