using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Shared.Models
{
    /// <summary>
    /// One suggestion: the stored value, the text shown, and extra column values keyed by attribute
    /// type ID.
    /// </summary>
    public class LookaheadConstraintResultModel
    {
        /// <summary>
        /// Value to put in the text area once selected
        /// </summary>
        public string BackingValue { get; set; }

        /// <summary>
        /// Hover to show, and remainder showing what they typed out
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// More Available Attribute Column (MAAC) Values we want to show.
        /// Key (string) is the AttributeType ID as provided on SetLookaheadConstraintOnFormAttribute with Attribute.AttributeTypes property.
        /// Value (string) is the formatted string for the MAAC attribute.
        /// </summary>
        public IDictionary<string, string> MAACValues { get; set; } = new Dictionary<string, string>();
    }
}
