using System.Collections.Generic;

namespace Meldanix.GIS.Common.Models.FeatureBasedAccess
{
    /// <summary>
    /// A map layer configured for feature based access: the documents, folders, web pages and
    /// WorkView classes its features lead to.
    /// </summary>
    public class ConfiguredLayer
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string ClassId { get; set; }

        public string StaticLinkAttribute { get; set; }

        public List<RelatedDocumentTypes> LayerDocumentTypes { get; set; }

        public FolderTypesConfigured LayerFolderTypes { get; set; }

        public WebPageConfigured LayerWebPages { get; set; }

        public List<RelatedWorkviewClass> LayerClassTypes { get; set; }
    }
}
