using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Common.Core.Printing
{
    /// <summary>
    /// The print options the print API's InitializePrint returns (its "PrintOptions" element),
    /// kept by name for the print dialog's script.
    /// </summary>
    public class InitializePrintResponse
    {
        public Dictionary<string, object> PrintOptions { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Reads every property of the options element; a missing element gives no options.
        /// </summary>
        public static InitializePrintResponse Deserialize(Element element)
        {
            var response = new InitializePrintResponse();
            if (element != null)
            {
                foreach (object key in element.Properties.Keys)
                {
                    response.PrintOptions[Convert.ToString(key)] = element.Properties[key];
                }
            }
            return response;
        }
    }
}
