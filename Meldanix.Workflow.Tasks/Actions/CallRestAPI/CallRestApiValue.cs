using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI {
    /// <summary>
    /// Holds a value both as localized strings and as objects. Count reflects only the object
    /// array.
    /// </summary>
    public class CallRestApiValue {

        /// <summary>
        /// An array of the value of a localized set
        /// </summary>
        public string[] AsLocalizedStringArray { get; }

        /// <summary>
        /// An array of the value of a value that is a collection of items
        /// </summary>
        public object[] AsObjectArray { get; }

        /// <summary>
        /// Count of how many items are in the CallRestApiValue
        /// </summary>
        public int Count { get; }

        public CallRestApiValue(string[] localizedStringArray, object[] objectArray) {
            AsLocalizedStringArray = localizedStringArray;
            AsObjectArray = objectArray;
            // objectArray must not be null, because Enumerable.Count throws ArgumentNullException
            // on null.
            Count = objectArray.Count();
        }

        /// <summary>
        /// Returns the first entry that is not null or whitespace. Returns false, with value set to
        /// null, when there is none or the array is empty.
        /// </summary>
        public bool TryGetFirstLocalizedStringValue(out string value) {
            foreach (var str in AsLocalizedStringArray) {
                if (!string.IsNullOrWhiteSpace(str)) {
                    value = str;
                    return true;
                }
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Evaluated lazily, so the array is read when the caller enumerates, not when this is
        /// called.
        /// </summary>
        public IEnumerable<string> GetNonNullLocalizedStringValues() {
            foreach (var str in AsLocalizedStringArray) {
                if (!string.IsNullOrWhiteSpace(str)) {
                    yield return str;
                }
            }
        }
    }
}
