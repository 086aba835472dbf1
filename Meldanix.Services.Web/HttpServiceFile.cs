using System.Runtime.Serialization;

namespace Meldanix.Services.Web {
	/// <summary>
	/// A file posted with a request through the WCF AdhocExecute operation.
	/// </summary>
	[DataContract]
	public sealed class HttpServiceFile {
		/// <summary>The form field the file was posted under.</summary>
		[DataMember]
		public string KeyName { get; set; }

		/// <summary>The file's name.</summary>
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public byte[] Bytes { get; set; }
	}
}
