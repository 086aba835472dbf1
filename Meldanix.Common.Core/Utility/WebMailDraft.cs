using System;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// The draft message the service saved, as it answered.
    /// </summary>
    [Serializable]
    public class WebMailDraft
    {
        public string id { get; set; }

        /// <summary>The address that opens the draft in Outlook on the web.</summary>
        public string webLink { get; set; }

        /// <summary>The draft's web address, or empty when the service gave none.</summary>
        public string GetMailLink()
        {
            return webLink ?? string.Empty;
        }
    }
}
