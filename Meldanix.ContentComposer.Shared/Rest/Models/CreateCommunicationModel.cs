/*
 * Defines the JSON body POSTed to create a communication. Each JsonProperty fixes the exact wire
 * key, such as "bundlename" or "objectdata", and the nested types build
 * "options":{"items":[{"mwsaction":{"name":...,"configured":...}}]}.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Meldanix.ContentComposer.Shared.Rest.Models
{
    public sealed class CreateCommunicationModel
    {
        [JsonProperty("bundleSystemOid")]
        public string BundleSystemOid { get; set; }
        
        [JsonProperty("bundlename")]
        public string BundleName { get; set; }
        
        [JsonProperty("type")]
        public string Type { get; set; }
        
        [JsonProperty("title")]
        public string Title { get; set; }
        
        [JsonProperty("objectdata")]
        public string? ObjectData { get; set; }

        /// <summary>
        /// When left null, default Newtonsoft settings write "options":null instead of leaving the
        /// key out.
        /// </summary>
        [JsonProperty("options")]
        public CreateCommunicationOptions? Options { get; set; }
    }
    
    public sealed class CreateCommunicationOptions
    {
        [JsonProperty("items")]
        public List<MWSActionOption> Items { get; set; }
    }

    public sealed class MWSActionOption
    {
        [JsonProperty("mwsaction")]
        public MWSActionRequest MWSAction { get; set; }
    }

    public sealed class MWSActionRequest
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        
        /// <summary>
        /// Sent as a number, not a boolean, e.g. 1 in the shared data-selection option.
        /// </summary>
        [JsonProperty("configured")]
        public int Configured { get; set; }
    }
}
