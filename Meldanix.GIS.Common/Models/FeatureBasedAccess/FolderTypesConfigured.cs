using System.Collections.Generic;

namespace Meldanix.GIS.Common.Models.FeatureBasedAccess
{
    /// <summary>
    /// The folder type opened for a map feature, with its default child folder type and the
    /// attribute mappings that find the folder.
    /// </summary>
    public class FolderTypesConfigured
    {
        public List<AttributeMapping> AttributeMappings { get; set; }

        public string FolderTypeName { get; set; }

        public long FolderId { get; set; }

        public string FolderURLLinkName { get; set; }

        public long DefaultChildFolderTypeId { get; set; }

        public string DefaultChildFolderTypeName { get; set; }
    }
}
