using System;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// A mail message's body: "HTML" or "Text".
    /// </summary>
    [Serializable]
    public class WebMailBody
    {
        public string contentType { get; set; }

        public string content { get; set; }
    }
}
