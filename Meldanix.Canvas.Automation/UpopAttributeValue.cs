using System;

namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// An attribute value, by its dotted address, of a WorkView object to create.
    /// </summary>
    [Serializable]
    public class UpopAttributeValue
    {
        public string DottedAddress { get; set; }

        public string Value { get; set; }
    }
}
