using System;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// Simple Datacontract used to transport an object's id and class identifier
	/// </summary>
	public class ObjectDataContract  : DataContractBase
	{
		///<summary>
		///Object Class ID
		///</summary>
		public String ClassID;

		///<summary>
		///Object ID
		///</summary>
		public String ObjectID;

		/// <summary>
		/// Error message to be passed when result is to fail
		/// </summary>
		public String ErrorMessage;
	}
}
