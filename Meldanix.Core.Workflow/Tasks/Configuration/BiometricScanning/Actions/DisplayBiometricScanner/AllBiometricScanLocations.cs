namespace Meldanix.Core.Workflow.Tasks.Configuration.BiometricScanning.Actions.DisplayBiometricScanner
{
    /// <summary>
    /// Where on the body a scan is taken, stored as "BioScanLocation" and in the location property.
    /// The codes are the ANSI/NIST-ITL friction ridge positions: fingers 1 to 10, full palms 21 and 23.
    /// </summary>
    public enum AllBiometricScanLocations : long
    {
        Unknown = 0,
        RightThumb = 1,
        RightIndexFinger = 2,
        RightMiddleFinger = 3,
        RightRingFinger = 4,
        RightLittleFinger = 5,
        LeftThumb = 6,
        LeftIndexFinger = 7,
        LeftMiddleFinger = 8,
        LeftRingFinger = 9,
        LeftLittleFinger = 10,
        RightPalm = 21,
        LeftPalm = 23,
    }
}
