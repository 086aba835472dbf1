namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Helper class for Action and Action Group item properties.
    /// </summary>
    public class OBAPropertyHelper
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public OBAPropertyHelper()
        {
        }
    }
}
