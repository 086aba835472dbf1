using System;
using Meldanix.Core.XML.FormatProvider;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// 	The Xml Index value data object.
	/// </summary>
	public class XmlIndexValue
	{
		#region Private Variables

		private Int64 _typeNum;
		/// <summary>
		/// Holds the XPath while formats are loaded; the name suggests it may later hold the
		/// extracted value.
		/// </summary>
		private Object _value;

		#endregion

		#region Public Properties

		/// <summary>
		/// 	Gets and sets the ID of the value being recorded.
		/// </summary>
		public Int64 ID
		{
			get { return _typeNum; }
			set { _typeNum = value; }
		}

		/// <summary>
		/// 	Gets and sets the value of the xml index data.
		/// </summary>
		public Object Value
		{
			get	{ return _value; }
			set	{ _value = value; }
		}

		#endregion
	}
}
