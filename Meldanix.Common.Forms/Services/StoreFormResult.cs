using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Forms.Services
{
    /// <summary>
    /// The outcome of storing a form instance: the document it was stored as, or the rules its
    /// data broke, and the warnings the store gave.
    /// </summary>
    public class StoreFormResult
    {
        /// <summary>True when the instance was stored: no field broke a rule.</summary>
        public bool Success
        {
            get { return StorageErrors.Count == 0; }
        }

        /// <summary>The ID of the document the instance was stored as; 0 when it was not stored.</summary>
        public long NewDocumentID { get; set; }

        /// <summary>One entry for each field whose data broke a rule.</summary>
        public List<StorageError> StorageErrors { get; } = new List<StorageError>();

        /// <summary>What the store reported without failing.</summary>
        public List<string> Warnings { get; } = new List<string>();

        /// <summary>
        /// Reads a result from the JSON text a store service sends it as; an empty text gives
        /// null.
        /// </summary>
        public static StoreFormResult Deserialize(string json)
        {
            return string.IsNullOrEmpty(json) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<StoreFormResult>(json);
        }

        /// <summary>
        /// The storage errors as text, one line for each broken rule: "Field {field} : {rule}".
        /// </summary>
        public string GetStorageErrors
        {
            get
            {
                return string.Join(Environment.NewLine,
                    StorageErrors.SelectMany(error => error.BrokenRules.Select(rule => string.Format("Field {0} : {1}", error.FieldID, rule))));
            }
        }
    }
}
