using System;
using Newtonsoft.Json;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// A Microsoft 365 mail message, named as the mail REST API names it; recipients are left to
    /// the user, who finishes the draft.
    /// </summary>
    [Serializable]
    public class WebMailMessage
    {
        public string subject { get; set; }

        public WebMailBody body { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public WebMailAttachment[] attachments { get; set; }
    }
}
