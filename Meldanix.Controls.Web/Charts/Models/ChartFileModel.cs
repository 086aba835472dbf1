namespace Meldanix.Controls.Web.Charts.Models
{
    /// <summary>
    /// A base 64 encoded image string model.
    /// </summary>
    /// <remarks>Supported by core libraries: Meldanix.Controls.Web.Charts.</remarks>
    public class ChartFileModel
    {
        /// <summary>
        /// Base64 encoded image string.
        /// </summary>
        public string Base64 { get; set; }
    }
}
