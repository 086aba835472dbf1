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
	[BAPIInformationAttribute( ABAPName = "BAPIEKKOTX" )]
	public class BAPIEKKOTX : ISAPType
	{
		/// <summary>
		/// Each field maps to one element of a single text row; long texts are carried as several
		/// rows.
		/// </summary>
		private string _Po_Number;
		private string _Text_Id;
		private string _Text_Form;
		private string _Text_Line;

		/// <summary>
		/// The PO number is repeated on each text row, so every row of one document should carry
		/// the same value.
		/// </summary>
		[XmlElement( "PO_NUMBER", Form = XmlSchemaForm.Unqualified )]
		public string Po_Number
		{
			get { return _Po_Number; }
			set { _Po_Number = value; }
		}

		[XmlElement( "TEXT_ID", Form = XmlSchemaForm.Unqualified )]
		public string Text_Id
		{
			get { return _Text_Id; }
			set { _Text_Id = value; }
		}

		[XmlElement( "TEXT_FORM", Form = XmlSchemaForm.Unqualified )]
		public string Text_Form
		{
			get { return _Text_Form; }
			set { _Text_Form = value; }
		}

		/// <summary>
		/// Holds one line only; the text is not split or length-checked here.
		/// </summary>
		[XmlElement( "TEXT_LINE", Form = XmlSchemaForm.Unqualified )]
		public string Text_Line
		{
			get { return _Text_Line; }
			set { _Text_Line = value; }
		}
	}
}
