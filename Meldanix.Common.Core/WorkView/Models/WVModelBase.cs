using System;

namespace Meldanix.Common.Core.WorkView.Models {
    public class WVModelBase {
        /// <summary>
        /// Reads one model of type T from each element of the list, in list order.
        /// </summary>
        public static System.Collections.Generic.List<T> CreateFromElementList<T>(Meldanix.Types.ElementList elementsToReference, SerializationHelper<T> serializationHelper) {
            return serializationHelper.Deserializer.CreateFromElementList(elementsToReference);
        }
        public static object WVModelBaseList { get; set; }
    }
}
