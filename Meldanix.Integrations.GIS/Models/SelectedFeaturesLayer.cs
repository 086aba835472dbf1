using System.Collections.Generic;

namespace Meldanix.Integrations.GIS.Models
{
    /// <summary>
    /// The features selected on one map layer, and the attribute that links them statically to
    /// documents.
    /// </summary>
    public class SelectedFeaturesLayer
    {
        public SelectedFeaturesLayer()
        {
            Features = new List<SelectedFeature>();
        }

        public long LayerId { get; set; }

        public string LayerName { get; set; }

        /// <summary>
        /// The name of the feature attribute that holds the static link value; set from the
        /// configured layer.
        /// </summary>
        public string SLFeatAttrName { get; set; }

        public List<SelectedFeature> Features { get; set; }
    }
}
