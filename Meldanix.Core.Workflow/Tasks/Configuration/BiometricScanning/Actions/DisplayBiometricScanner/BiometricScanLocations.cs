/*
 * Maps each scanner type to the locations it can scan and a display name for each, looked up in
 * two steps: first by scanner type, then by location. Fingerprint has ten finger entries and
 * PalmVein two palm entries. None has no entry, so the indexer throws KeyNotFoundException for it,
 * while TryGetValue returns false.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.BiometricScanning.Actions.DisplayBiometricScanner
{
    /// <summary>
    /// The locations each scanner type can scan, with their display names. A scanner type with no
    /// entry has no valid location.
    /// </summary>
    public static class BiometricScanLocations
    {
        /// <summary>
        /// readonly fixes only the reference, so entries can still be changed through it, and every
        /// caller shares this one instance. For example, [PalmVein][LeftPalm] gives "Left Palm",
        /// but [Fingerprint][RightPalm] throws, because the fingerprint map holds no palm keys.
        /// </summary>
        public static readonly Dictionary<AllBiometricScannerTypes, Dictionary<AllBiometricScanLocations, string>> LocationNamesForIDs =
            new Dictionary<AllBiometricScannerTypes, Dictionary<AllBiometricScanLocations, string>>
            {
                {
                    AllBiometricScannerTypes.Fingerprint,
                    new Dictionary<AllBiometricScanLocations, string>
                    {
                        { AllBiometricScanLocations.RightThumb, "Right Thumb" },
                        { AllBiometricScanLocations.RightIndexFinger, "Right Index Finger" },
                        { AllBiometricScanLocations.RightMiddleFinger, "Right Middle Finger" },
                        { AllBiometricScanLocations.RightRingFinger, "Right Ring Finger" },
                        { AllBiometricScanLocations.RightLittleFinger, "Right Little Finger" },
                        { AllBiometricScanLocations.LeftThumb, "Left Thumb" },
                        { AllBiometricScanLocations.LeftIndexFinger, "Left Index Finger" },
                        { AllBiometricScanLocations.LeftMiddleFinger, "Left Middle Finger" },
                        { AllBiometricScanLocations.LeftRingFinger, "Left Ring Finger" },
                        { AllBiometricScanLocations.LeftLittleFinger, "Left Little Finger" },
                    }
                },
                {
                    AllBiometricScannerTypes.PalmVein,
                    new Dictionary<AllBiometricScanLocations, string>
                    {
                        { AllBiometricScanLocations.RightPalm, "Right Palm" },
                        { AllBiometricScanLocations.LeftPalm, "Left Palm" },
                    }
                },
            };
    }
}
