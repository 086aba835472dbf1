using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Meldanix.Services.Web {
	/// <summary>
	/// One HTTP header of a request or response carried through the WCF AdhocExecute operation.
	/// </summary>
	[DataContract]
	public sealed class HttpServiceHeader {
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Value { get; set; }

		/// <summary>
		/// One header for each value of each name in the collection.
		/// </summary>
		public static HttpServiceHeader[] FromNameValueCollection(NameValueCollection headers) {
			List<HttpServiceHeader> result = new List<HttpServiceHeader>();
			if (headers != null) {
				foreach (string name in headers.AllKeys) {
					string[] values = headers.GetValues(name);
					if (values == null) {
						continue;
					}
					foreach (string value in values) {
						result.Add(new HttpServiceHeader { Name = name, Value = value });
					}
				}
			}
			return result.ToArray();
		}
	}
}
