using Newtonsoft.Json;
namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Folder source configuration
    /// </summary>
    public class FolderQuerySourceConfiguration : ISourceConfiguration
    {
        /// <summary>
        /// Custom Query ID of the folder display search
        /// </summary>
        [JsonProperty("customQueryId")]
        public string CustomQueryID { get; set; }
    }
}
