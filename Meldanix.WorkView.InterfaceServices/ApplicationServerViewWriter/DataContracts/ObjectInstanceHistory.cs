using System;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// DataContract used to expose information about an ObjectInstance change for history pane
	/// </summary>
	public class ObjectInstanceHistory : DataContractBase
	{
		///<summary>
		///Unique Identifier for ObjectInstance object
		///</summary>
		public String ID { get; set; }

		///<summary>
		///Date when changes were saved. Format yyyyMMddHHmmss
		///</summary>
		public String TransactionDate { get; set; }

		///<summary>
		///Full name of the user making the change
		///</summary>
		public String UserName { get; set; }

		///<summary>
		///Name of the Attribute that was changed
		///</summary>
		public String AttributeName { get; set; }

		///<summary>
		///Unique Identifier for the Attribute that was changed
		///</summary>
		public String AttributeID { get; set; }

		///<summary>
		///Attribute value before the change was made
		///</summary>
		public String StartValue { get; set; }

		///<summary>
		///Attribute value after the change was made
		///</summary>
		public String EndValue { get; set; }
	}
}
