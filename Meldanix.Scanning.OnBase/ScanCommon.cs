/*
 * Holds scanning helpers and data shapes: extension methods that group AcquisitionMode values, the
 * MatchingDocumentInfo record with its element serializers, and the RevisionInfo comment flags.
 * The serializer writes DocumentDate as an epoch number and the deserializer turns it back into a
 * DateTime. Every other member is written and read under its own property name.
 */
using System;
using System.Runtime.Serialization;
using Meldanix.Types.Serialization;


namespace Meldanix.Scanning.OnBase
{
    public static class ScanningEnumExtensions
    {
        /// <summary>
        /// True for Scan and ScanFromDisk. ScanFromDisk is also true for IsFromDisk, so the two
        /// groups overlap on that one mode.
        /// </summary>
        public static Boolean IsScan(this AcquisitionMode mode)
        {
            return mode == AcquisitionMode.Scan || mode == AcquisitionMode.ScanFromDisk;
        }

        /// <summary>
        /// True for ScanFromDisk and Sweep; Scan alone returns false here.
        /// </summary>
        public static Boolean IsFromDisk(this AcquisitionMode mode)
        {
            return mode == AcquisitionMode.ScanFromDisk || mode == AcquisitionMode.Sweep;
        }
    }
    /// <summary>
    /// A document already stored that a new scan may match, with the operations allowed on it and
    /// its lock state.
    /// </summary>
    [DataContract]
    public class MatchingDocumentInfo
    {
        [DataMember(IsRequired = true)]
        public Int64 ID { get; set; }
        [DataMember(IsRequired = true)]
        public string Name { get; set; }
        [DataMember(IsRequired = true)]
        public DateTime DocumentDate { get; set; }
        [DataMember(IsRequired = true)]
        public bool CanCreateRendition { get; set; }
        [DataMember(IsRequired = true)]
        public bool CanCreateRevision { get; set; }
        [DataMember(IsRequired = true)]
        public bool CanCreateAppendRevision { get; set; }
        [DataMember(IsRequired = true)]
        public string Creator { get; set; }
        [DataMember(IsRequired = true)]
        public bool IsLocked { get; set; }

        /// <summary>
        /// Writes the listed properties under their own names. DocumentDate instead goes through
        /// DateTimeToEpoch, so it leaves as a number rather than a DateTime.
        /// </summary>
        public static ElementSerializer<MatchingDocumentInfo> Serializer =
            ElementSerializerFactory.BuildSerializer<MatchingDocumentInfo>()
            .AddProperty("ID")
            .AddProperty("Name")
            .AddValue("DocumentDate", docInfo => Meldanix.Public.Utility.DateTimeToEpoch(docInfo.DocumentDate))
            .AddProperty("CanCreateRevision")
            .AddProperty("CanCreateRendition")
            .AddProperty("CanCreateAppendRevision")
            .AddProperty("Creator")
            .AddProperty("IsLocked")
            .CreateSerializer();

        /// <summary>
        /// Mirrors Serializer, with the same names and the same epoch conversion in reverse, so an
        /// element written by Serializer reads back into an equal set of properties.
        /// </summary>
        public static ElementDeserializer<MatchingDocumentInfo> Deserializer =
            ElementSerializerFactory.BuildDeserializer<MatchingDocumentInfo>()
            .SetProperty("ID")
            .SetProperty("Name")
            .SetFromValue("DocumentDate", (docInfo, docElement) => {
                // Convert.ToInt64 accepts a numeric value or numeric string; a null value becomes
                // 0, and 0 is then passed to EpochToDateTime.
                DateTime date = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(docElement["DocumentDate"]));
                docInfo.DocumentDate = date;
            })
            .SetProperty("CanCreateRevision")
            .SetProperty("CanCreateRendition")
            .SetProperty("CanCreateAppendRevision")
            .SetProperty("Creator")
            .SetProperty("IsLocked")
            .CreateDeserializer();

        /// <summary>
        /// Element names as constants that match the strings passed to Serializer and Deserializer,
        /// so lookups elsewhere can avoid retyping them.
        /// </summary>
        public static class Keys
        {
            public const string ID = "ID";
            public const string Name = "Name";
            public const string DocumentDate = "DocumentDate";
            public const string CanCreateRendition = "CanCreateRendition";
            public const string CanCreateRevision = "CanCreateRevision";
            public const string CanCreateAppendRevision = "CanCreateAppendRevision";
            public const string Creator = "Creator";
            public const string IsLocked = "IsLocked";
        }
    }

    /// <summary>
    /// Comment rules for creating a revision; every flag is IsRequired = true on the wire.
    /// </summary>
    [DataContract]
    public class RevisionInfo
    {
        [DataMember(IsRequired = true)]
        public Boolean AllowComments { get; set; }
        [DataMember(IsRequired = true)]
        public Boolean RequireComments { get; set; }
        [DataMember(IsRequired = true)]
        public Boolean NoCommentsOnFirstRevision { get; set; }
        [DataMember(IsRequired = true)]
        public Boolean PromptForRevision { get; set; }
    }
}
