using System;

namespace Meldanix.Common.Core.WorkView.Models {
    public class WVModelBase {
        /// <summary>
        /// Reads one model of type T from each element of the list, in list order.
        /// </summary>
        public static System.Collections.Generic.List<T> CreateFromElementList<T>(Meldanix.Types.ElementList elementsToReference, SerializationHelper<T> serializationHelper) {
            return serializationHelper.Deserializer.CreateFromElementList(elementsToReference);
        }
        /// <summary>
        /// A list of models that serializes as a plain JSON array of its items.
        /// </summary>
        [Serializable]
        public class WVModelBaseList<T> : System.Collections.Generic.List<T> {
            public string ToJSON() {
                var js = new System.Web.Script.Serialization.JavaScriptSerializer();
                js.MaxJsonLength = int.MaxValue;
                return js.Serialize(this);
            }

            public static WVModelBaseList<T> DeserializeJSON(string jsonstring) {
                var js = new System.Web.Script.Serialization.JavaScriptSerializer();
                js.MaxJsonLength = int.MaxValue;
                return js.Deserialize<WVModelBaseList<T>>(jsonstring);
            }
        }
    }
}
