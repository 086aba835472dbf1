/*
 * Wraps a sequence of applications. Items has no DataMember, so data-contract serialization of
 * this class writes none of them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    [DataContract]
    public class FlexApplicationCollection
    {
        public FlexApplicationCollection(IEnumerable<FlexApplication> items)
        {
            Items = items;
        }

        public IEnumerable<FlexApplication> Items { get; set; }
    }
}
