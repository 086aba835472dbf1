/*
 * Holds per-page metadata: a UTC creation time, the source path when the page was imported, the
 * detected bar codes and patch codes, and the duplex flag. It is serialized as a data contract and
 * deep-copied by a round trip.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;
using Meldanix.BarCodes;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning
{
    [DataContract]
    public sealed class PageDetails
    {
        public PageDetails() { }

        public PageDetails(FileInfo file) : this()
        {
            if (file == null) throw new ArgumentNullException(nameof(file));

            // Stores the absolute path, which also makes IsFromFile true.
            OriginalFileName = file.FullName;
        }
        
        [DataMember(IsRequired = true)]
        public DateTime TimeStamp { get; private set; } = DateTime.UtcNow;

        /// <summary>
        /// The parameterless constructor leaves the name null, so such pages report false here.
        /// </summary>
        public bool IsFromFile => !string.IsNullOrWhiteSpace(OriginalFileName);

        /// <summary>
        /// The original file name, from which this page was imported?
        /// </summary>
        [DataMember]
        public string OriginalFileName { get; set; }

        [DataMember(IsRequired = true)]
        public List<BarCode> BarCodes { get; private set; } = new List<BarCode>();

        [DataMember]
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public List<BarCode> PatchCodes { get; private set; } = new List<BarCode>();

        [DataMember(IsRequired = true)]
        public bool IsDuplex { get; set; }

        public PageDetails DeepClone()
        {
            return new DataContractCodec<PageDetails>().DeepClone(this);
        }
    }
}
