namespace Meldanix.Common.Forms
{
    /// <summary>A resource a form shows (an image or style sheet), read from its resource document.</summary>
    public class UnityFormResource
    {
        public string Identifier { get; set; }

        public byte[] Content { get; set; }

        /// <summary>The resource document's file extension, such as "png".</summary>
        public string Extension { get; set; }
    }
}
