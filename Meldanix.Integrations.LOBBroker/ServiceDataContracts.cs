using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Meldanix.Integrations.LOBBroker
{
	/// <summary>
	/// Maintains descriptive data about a LOB Broker operation
	/// </summary>
	[DataContract()]
	public class LOBBrokerRelayWebOperation_v15
	{
		//Name of the Operation
		[DataMember()]
		public string Name { get; set; }

		//Does this operation use an input argument? Some operations do not.
		[DataMember()]
		public bool UsesInputArg { get; set; }

		//Does this operation use a canonical schema (i.e., like AP Invoice or Vendor Master) as the input?
		[DataMember()]
		public bool UsesCanonicalSchemaInputArg { get; set; }

		//Does this operation use an ANYOBJECT for a return value?
		[DataMember()]
		public bool UsesAnyObjectOutputArg { get; set; }

		//The parameters used or expected by this operation. Note that this list is matched
		//to the parameters available and no substitutions are made. If more than one parameter
		//@QUERYPARAM is used, an exception will be raised.
		[DataMember()]
		public List<string> ParamsUsed{ get; set; }

		//The .NET type of the input parameter (for access by controller)
		[DataMember()]
		public string InputArgType{ get; set; }

		//The .NET type of the output parameter (for access by controller)
		[DataMember()]
		public string OutputArgType{ get; set; }
	}

	/// <summary>
	/// An exception sent back from the service. Note since it extends
	/// the normal custom exception in the service it does not need
	/// a callback for the actual exception.
	/// </summary>
	[DataContract()]
	public class LOBBrokerRelayWebException_v15
	{
		[DataMember()]
		public string Message { get; set; }
	}
}
