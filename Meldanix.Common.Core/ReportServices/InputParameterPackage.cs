using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>
    /// The input values a user gives to run a report or dashboard, one collection per data
    /// provider (key -1: values shared by the providers whose query engine consolidates them),
    /// and whether they are to be saved as the user's values for the item.
    /// </summary>
    public class InputParameterPackage : IEnumerable<InputParameterCollection> {
        private readonly Dictionary<long, InputParameterCollection> _collections = new Dictionary<long, InputParameterCollection>();

        /// <summary>True to store the values as the user's values for the item.</summary>
        public bool SaveParameters { get; set; }

        /// <summary>True to erase the user's stored values for the item.</summary>
        public bool EraseOldParams { get; set; }

        public int Count {
            get { return _collections.Count; }
        }

        /// <summary>The values for a data provider, or null when none were given.</summary>
        public InputParameterCollection this[long dataProviderID] {
            get {
                InputParameterCollection collection;
                return _collections.TryGetValue(dataProviderID, out collection) ? collection : null;
            }
            set {
                if (value == null) {
                    _collections.Remove(dataProviderID);
                } else {
                    _collections[dataProviderID] = value;
                }
            }
        }

        public bool Contains(long dataProviderID) {
            return _collections.ContainsKey(dataProviderID);
        }

        public IEnumerator<InputParameterCollection> GetEnumerator() {
            return _collections.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }
}
