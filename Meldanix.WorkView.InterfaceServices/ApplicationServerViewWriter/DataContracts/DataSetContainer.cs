using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// A simple structure that houses a dataset and several objects properties.
	/// </summary>
	public struct DataSetContainer
	{
		/// <summary>
		/// Maps each dataset name to its rows, each row being a dictionary from column to value.
		/// </summary>
		public Dictionary<String, List<Dictionary<String, String>>> Sets;
		/// <summary>
		/// Maps each object key to its property dictionary.
		/// </summary>
		public Dictionary<String, Dictionary<String, String>> Properties;

		public DataSetContainer(Dictionary<String, List<Dictionary<string, string>>> datasets,
			Dictionary<String, Dictionary<String, String>> props)
		{
			this.Sets = datasets;
			this.Properties = props;
		}
	}
}
