using System;
using System.Web.Script.Serialization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// The base class for all datacontracts used in View Services
	/// </summary>
	[Serializable]
	public abstract class DataContractBase
    {
		/// <summary>
		/// Generates a JSON representation of this instance
		/// </summary>
		/// <returns></returns>
		public string ToJSON()
		{
			// The default length limit would make large responses throw. This raises it to the
			// maximum.
			JavaScriptSerializer serializer = new JavaScriptSerializer();
			serializer.MaxJsonLength = Int32.MaxValue;
			return serializer.Serialize(this);
		}

		/// <summary>
		/// deserializes a JSON representation of T and into an object
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="jsonstring"></param>
		/// <returns></returns>
		public static T DeserializeJSON<T>(string jsonstring) where T : DataContractBase
		{
			// Deserializes into T. The result is null when jsonstring is "null".
			JavaScriptSerializer serializer = new JavaScriptSerializer();
			serializer.MaxJsonLength = Int32.MaxValue;
			return serializer.Deserialize<T>(jsonstring);
		}
	}
}
