using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// List of DataContractObjects used as the backing store for WorkView application server responses
	/// </summary>
	/// <typeparam name="T"></typeparam>
	[Serializable]
	public class DataContractList<T> : List<T> where T : DataContractBase
	{
		/// <summary>
		/// Generates a JSON representation of this datacontractlist
		/// </summary>
		/// <returns></returns>
		public string ToJSON()
		{
			// Serializes as a plain JSON array of the items.
			JavaScriptSerializer serializer = new JavaScriptSerializer();
			serializer.MaxJsonLength = Int32.MaxValue;
			return serializer.Serialize(this);
		}

		/// <summary>
		/// Builds a datacontract version of a T list from JSON
		/// </summary>
		/// <param name="jsonstring"></param>
		/// <returns></returns>
		public static DataContractList<T> DeserializeJSON(string jsonstring)
		{
			// Same length limit as serialization, so any list this class writes can be read back.
			JavaScriptSerializer serializer = new JavaScriptSerializer();
			serializer.MaxJsonLength = Int32.MaxValue;
			return serializer.Deserialize<DataContractList<T>>(jsonstring);
		}
	}
}
