/*
 * Keeps one feature's attributes in a dictionary that ContainsKey and the indexer read and write
 * directly. Names are matched case-sensitively.
 */
using System.Collections.Generic;

namespace Meldanix.Integrations.GIS.Models
{
    /// <summary>
    /// One selected map feature: its attribute names and values.
    /// </summary>
    public class SelectedFeature
    {
        public SelectedFeature()
        {
            FeatureProperties = new Dictionary<string, string>();
        }

        public Dictionary<string, string> FeatureProperties { get; set; }

        public bool ContainsKey(string attributeName)
        {
            return FeatureProperties.ContainsKey(attributeName);
        }

        public string this[string attributeName]
        {
            // A missing attribute throws KeyNotFoundException; the setter adds or overwrites.
            get { return FeatureProperties[attributeName]; }
            set { FeatureProperties[attributeName] = value; }
        }
    }
}
