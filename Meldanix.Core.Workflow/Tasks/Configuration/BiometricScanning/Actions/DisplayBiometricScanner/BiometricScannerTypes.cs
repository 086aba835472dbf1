using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.BiometricScanning.Actions.DisplayBiometricScanner
{
    /// <summary>
    /// The display name of each scanner type, for the configuration report.
    /// </summary>
    public static class BiometricScannerTypes
    {
        public static readonly Dictionary<AllBiometricScannerTypes, string> ScannerTypeNamesForIDs =
            new Dictionary<AllBiometricScannerTypes, string>
            {
                { AllBiometricScannerTypes.Fingerprint, "Fingerprint" },
                { AllBiometricScannerTypes.PalmVein, "Palm Vein" },
            };
    }
}
