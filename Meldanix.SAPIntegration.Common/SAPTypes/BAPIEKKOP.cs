using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
	/// <summary>
	/// This class was created based on the SAP data type of the same name.
	/// The purpose is to provide strong type support when making a call to 
	/// an SAP function module.  The attribute "BAPIInformationAttribute" is 
	/// used to correctly identify this class with the correct SAP data 
	/// type.
	/// </summary>
	[Serializable]
	[BAPIInformationAttribute( ABAPName = "BAPIEKKOP" )]
	public class BAPIEKKOP : ISAPType
	{
		/// <summary>
		/// Every field is a string, so a null one is left out of the XML instead of being sent
		/// empty.
		/// </summary>
		private string _Partnerdesc;
		private string _Langu;
		private string _Buspartno;
		private string _Delete_Ind;

		/// <summary>
		/// These elements use the explicit unqualified form used in the header and text records,
		/// so they carry no namespace.
		/// </summary>
		[XmlElement( "PARTNERDESC", Form = XmlSchemaForm.Unqualified )]
		public string Partnerdesc
		{
			get { return _Partnerdesc; }
			set { _Partnerdesc = value; }
		}

		[XmlElement( "LANGU", Form = XmlSchemaForm.Unqualified )]
		public string Langu
		{
			get { return _Langu; }
			set { _Langu = value; }
		}

		[XmlElement( "BUSPARTNO", Form = XmlSchemaForm.Unqualified )]
		public string Buspartno
		{
			get { return _Buspartno; }
			set { _Buspartno = value; }
		}

		[XmlElement( "DELETE_IND", Form = XmlSchemaForm.Unqualified )]
		public string Delete_Ind
		{
			get { return _Delete_Ind; }
			set { _Delete_Ind = value; }
		}
	}
}
