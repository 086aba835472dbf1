using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Meldanix.Controls.Web.Workview.Contracts
{
    /// <summary>
    /// Strongly-typed contract for a list of objects inherited from DataContractBase
    /// </summary>
    /// <typeparam name="T">An object that inherits DataContractBase</typeparam>
    [System.Serializable]
    public class DataContractList<T> : List<T> where T : DataContractBase
    {
        /// <summary>
        /// Serializes this DataContractBase object into a JSON string.
        /// </summary>
        /// <returns>This class in JSON string format.</returns>
        public string ToJSON()
        {
            // The list serializes as a plain JSON array of its items. Any properties added to a
            // subclass are not written out.
            JavaScriptSerializer js = new JavaScriptSerializer();
            js.MaxJsonLength = int.MaxValue;
            return js.Serialize(this);
        }

        /// <summary>
        /// Deserializes a JSON string into a DataContractBase object
        /// of type T.
        /// </summary>
        /// <param name="jsonstring">The JSON string to deserialize.</param>
        /// <typeparam name="T">Type returned by the deserialization.</typeparam>
        /// <returns>A new T created out of the JSON string.</returns>
        public static DataContractList<T> DeserializeJSON(string jsonstring)
        {
            JavaScriptSerializer js = new JavaScriptSerializer();
            js.MaxJsonLength = int.MaxValue;
            // This is static on the generic type, so callers name T on the class, as in
            // ActionList.DeserializeJSON.
            return js.Deserialize<DataContractList<T>>(jsonstring);
        }
    }
}
