namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Five cardinality rules by position; Prohibited is 0, the default.
    /// </summary>
    public enum CardinalityType
    {
        Prohibited,
        OptionalSingular,
        OptionalAny,
        RequiredSingle,
        RequiredAtLeastOne
    }
}
