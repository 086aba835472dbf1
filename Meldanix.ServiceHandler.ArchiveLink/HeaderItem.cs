using System.Collections.Specialized;
using System.Text;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// Summary description for HeaderItem.
	/// </summary>
	public class HeaderItem : NameValueCollection
	{
		#region Local Fields
		/// <summary>
		/// The value tokens of the header are stored as keys, and any "=value" part is stored as
		/// the value. For example, "form-data; name=x" gives the keys "form-data" and "name".
		/// </summary>
		private NameValueCollection _values;
		private string _name;
		#endregion Local Fields

		#region Constructors
		public HeaderItem()
		{
			_values = new NameValueCollection();
			_name = null;
		}//end ()


		/// <summary>
		/// The single value is stored as a key with an empty value, so ToString gives back just
		/// that value.
		/// </summary>
		public HeaderItem( string name, string val )
		{
			_values = new NameValueCollection();
			_name = name;
			_values.Add(val, "");
		}//end ()
		#endregion Constructors

		#region Properties
		public string Name 
		{
			get { return _name; }
			set { _name = value; }
		}//end Name


		public NameValueCollection Values 
		{
			get { return _values; }
		}//end Values
		#endregion Properties

		#region Overrides
		/// <summary>
		/// Rebuilds the value as "key[=value];key..." with no spaces. ContentLength parses this
		/// output, so the plain value must stay the only key.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(Values.Keys.Count * 4);
			
			foreach(string key in Values.Keys) 
			{
				if(sb.Length > 0) 
				{
					sb.Append(";");
				}//end if

				sb.Append(key);

				if(Values[key].Length > 0) 
				{
					sb.AppendFormat("={0}", Values[key]);
				}//end if
			}//end foreach

			return sb.ToString();
		}//end ToString()
		#endregion Overrides
	}//end class

}//end namespace Meldanix.ServiceHandler.ArchiveLink
