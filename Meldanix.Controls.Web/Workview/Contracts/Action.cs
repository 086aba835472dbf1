using System.Collections.Generic;

namespace Meldanix.Controls.Web.Workview.Contracts
{
    /// <summary>
    /// Strongly-typed contract for Action
    /// </summary>
    public class Action : DataContractBase
    {
        /// <summary>
        /// HiddenViews starts empty rather than null, so callers can add to it at once and it
        /// serializes as [].
        /// </summary>
        public Action()
        {
            this.HiddenViews = new List<string>();
        }
        /// <summary>
        /// Action ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// Queue ID for the Action (if applicable)
        /// </summary>
        public string QueueID { get; set; }
        /// <summary>
        /// Action Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Action Description
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Small Image ID
        /// </summary>
        public string SmallImageID { get; set; }
        /// <summary>
        /// Large Image ID
        /// </summary>
        public string LargeImageID { get; set; }
        /// <summary>
        /// Command Text (if applicable)
        /// </summary>
        public string CommandText { get; set; }
        /// <summary>
        /// Action Type
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Specifies whether the Action requires that the current data be saved
        /// </summary>
        public bool RequiresSave { get; set; }
        /// <summary>
        /// The list of hidden views in which the Action does not appear
        /// </summary>
        public List<string> HiddenViews { get; set; }
    }
}
