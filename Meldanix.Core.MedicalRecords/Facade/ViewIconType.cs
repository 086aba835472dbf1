namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// The icon a chart view section shows (its IconId). The numbers are this build's own.
    /// </summary>
    public enum ViewIconType : long
    {
        Encounter = 1,
        Patient = 2,
        DX = 3,
        Physician = 4,
        SpecialInstructions = 5,
    }
}
