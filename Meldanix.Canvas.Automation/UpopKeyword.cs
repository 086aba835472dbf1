using System;

namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// A keyword constraint of a custom query UPOP action.
    /// </summary>
    [Serializable]
    public class UpopKeyword
    {
        public long ID { get; set; }

        public string TypeName { get; set; }

        public long Connector { get; set; }

        public long Operator { get; set; }

        public long CurrencyFormat { get; set; }

        public string Value { get; set; }
    }
}
