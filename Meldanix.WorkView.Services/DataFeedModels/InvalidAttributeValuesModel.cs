/*
 * Plain holder without data contract attributes. It pairs a message with a dictionary of string
 * lists keyed by dotted address, and the constructor keeps the passed dictionary reference.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    public class InvalidAttributeValuesModel
    {
        public IDictionary<string, List<string>> InvalidDottedAddresses { get; set; }
        public string Message { get; set; }

        public InvalidAttributeValuesModel(string message, IDictionary<string, List<string>> invalidDottedAddresses)
        {
            this.InvalidDottedAddresses = invalidDottedAddresses;
            this.Message = message;
        }
    }
}
