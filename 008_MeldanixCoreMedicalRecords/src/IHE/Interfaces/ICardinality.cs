using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// How many values a rule permits, along with convenience checks for each cardinality case.
    /// </summary>
    public interface ICardinality
    {
        CardinalityType Cardinality { get; }
        bool IsProhibited { get; }
        bool IsOptionalSingular { get; }
        bool IsOptionalAny { get; }
        bool IsRequiredSingle { get; }
        bool IsRequiredAtLeastOne { get; }
    }
}
