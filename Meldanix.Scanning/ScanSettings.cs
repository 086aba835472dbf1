/*
 * Carries the options for one scan run. Defaults are set both by the constructor and before
 * data-contract deserialization, so members missing from incoming data keep them. Preferred
 * formats are held as FileFormat objects but serialized under the same member name as a list of
 * MIME strings, which are turned back into formats with FileFormat.FromMimeType.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Meldanix.BarCodes.Detection;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning
{
    [DataContract]
    public sealed class ScanSettings
    {
        /// <summary>Constructs an instance of the <see cref="ScanSettings"/> class.</summary>
        public ScanSettings()
        {
            SetDefaults();
        }

        /// <summary>
        /// Deserialization skips constructors, so this hook is what creates PreferredFormats before
        /// the MIME-list setter below clears and refills it. Without it, that setter would hit a
        /// null list.
        /// </summary>
        [OnDeserializing]
        private void SetDefaults(StreamingContext context = default)
        {
            BarCodeSettings = new BarCodeDetectorSettings();
            IsPatchCodeDetectionEnabled = false;
            ShowSettingBeforeScan = false;
            IsHardwareCompressionEnabled = true;
            RequireLosslessCompression = false;
            // Lossy software compression defaults to a quality of 85 percent.
            LossySoftwareCompressionQuality = new Percent(85);
            // Null means no transfer mode is preferred.
            PreferredTransferMode = null;
            ProduceSingleFile = false;
            // Copies the supported set, Tiff, Png and Jpeg in that order, so editing this list
            // leaves the static set unchanged.
            PreferredFormats = new List<FileFormat>(SupportedFormats);
            DeleteImportedFiles = false;
            DeleteImportedDirectories = false;
        }

        [DataMember]
        public BarCodeDetectorSettings BarCodeSettings { get; private set; }
        [DataMember]
        public bool IsPatchCodeDetectionEnabled { get; set; }
        [DataMember]
        public bool ShowSettingBeforeScan { get; set; }
        [DataMember]
        public bool IsHardwareCompressionEnabled { get; set; }
        [DataMember]
        public bool RequireLosslessCompression { get; set; }
        [DataMember]
        public Percent LossySoftwareCompressionQuality { get; set; }
        [DataMember]
        public TransferMode? PreferredTransferMode { get; set; }
        [DataMember]
        public bool ProduceSingleFile { get; set; }

        public List<FileFormat> PreferredFormats { get; private set; }

        [DataMember(Name = nameof(PreferredFormats))]
        private List<string> _preferredFormatsMime
        {
            // Maps each format to its MIME string. A format with a null MimeType, such as Unknown,
            // gives a null entry.
            get => new List<string>(from format in PreferredFormats select format.MimeType);
            set
            {
                PreferredFormats.Clear();
                // A null incoming list leaves PreferredFormats empty. Unrecognized MIME strings
                // become formats with that MIME type and no extensions.
                PreferredFormats.AddRange(value?.Select(FileFormat.FromMimeType) ?? Enumerable.Empty<FileFormat>());
            }
        }
        
        [DataMember]
        public bool DeleteImportedFiles { get; set; }
        [DataMember]
        public bool DeleteImportedDirectories { get; set; }

        public ScanSettings DeepClone()
        {
            return new DataContractCodec<ScanSettings>().DeepClone(this);
        }

        public static IReadOnlyCollection<FileFormat> SupportedFormats { get; } = new[] {FileFormat.Tiff, FileFormat.Png, FileFormat.Jpeg};
    }
}
