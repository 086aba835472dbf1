using System.Web.Script.Serialization;

namespace Meldanix.Controls.Web.Workview.Contracts
{
    /// <summary>
    /// Abstract base class which provides JSON serialization/deserialization
    /// for strongly-typed data contracts for JS controller communication.
    /// </summary>
    [System.Serializable]
    public abstract class DataContractBase
    {
        /// <summary>
        /// Serializes this DataContractBase object into a JSON string.
        /// </summary>
        /// <returns>This class in JSON string format.</returns>
        public string ToJSON()
        {
            JavaScriptSerializer js = new JavaScriptSerializer();
            // This lifts the serializer's default length cap, which would otherwise throw on large
            // payloads. Output is then bounded only by memory and the int range.
            js.MaxJsonLength = int.MaxValue;
            return js.Serialize(this);
        }

        /// <summary>
        /// Deserializes a JSON string into a DataContractBase object
        /// of type T.
        /// </summary>
        /// <typeparam name="T">Type returned by the deserialization.</typeparam>
        /// <param name="jsonstring">The JSON string to deserialize.</param>
        /// <returns>A new T created out of the JSON string.</returns>
        public static T DeserializeJSON<T>(string jsonstring) where T : DataContractBase
        {
            JavaScriptSerializer js = new JavaScriptSerializer();
            js.MaxJsonLength = int.MaxValue;
            // Deserialization needs a public parameterless constructor on T. Read-only properties
            // in the JSON are ignored.
            return js.Deserialize<T>(jsonstring);
        }
    }
}
