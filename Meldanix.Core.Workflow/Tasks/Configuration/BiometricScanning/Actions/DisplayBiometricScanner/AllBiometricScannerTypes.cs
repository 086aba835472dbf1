namespace Meldanix.Core.Workflow.Tasks.Configuration.BiometricScanning.Actions.DisplayBiometricScanner
{
    /// <summary>
    /// The scanners the Display Biometric Scanner action can drive, stored as "BioScannerType".
    /// 0 is unset: validation reports it as not configured. No source gives the codes; they are
    /// numbered in order.
    /// </summary>
    public enum AllBiometricScannerTypes : long
    {
        None = 0,
        Fingerprint = 1,
        PalmVein = 2,
    }
}
