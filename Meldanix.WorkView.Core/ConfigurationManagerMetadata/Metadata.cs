/*
 * Holds the state of a schema package and a Unity package: each one's ID, version string, last
 * user modification time and up-to-date flag, plus lists of package changes and custom versions.
 */
namespace Meldanix.WorkView.Core.ConfigurationManagerMetadata
{
    using System;
    using System.Collections.Generic;

    using Meldanix.Types;

    public class Metadata
    {
        public bool IsSchemaUpToDate { get; set; }
        public bool IsUnityUpToDate { get; set; }
        public DateTime? LastUserModTimeSpanSchemaPackage { get; set; }
        public DateTime? LastUserModTimeSpanUnityPackage { get; set; }
        public long SchemaPackageID { get; set; }
        /// <summary>
        /// Both lists start out empty rather than null, so items can be added at once; a setter can
        /// still assign null.
        /// </summary>
        public List<ConfigurationManagerMetadataPackageChanges> PackageChanges { get; set; } = new();
        public List<ConfigurationManagerCustomMetadataPackageChanges> CustomVersions { get; set; } = new();
        public string SchemaPackageVersion { get; set; }
        public long UnityPackageID { get; set; }
        public string UnityPackageVersion { get; set; }
    }
}
