namespace Meldanix.Controls.Web.Workview.Contracts
{
	/// <summary>
	/// Strongly-typed contract for AttributeValue JS model
	/// </summary>
	public class AttributeValue : DataContractBase
	{
		/// <summary>
		/// Overridden constructor which sets the tag
		/// </summary>
		/// <param name="dottedAddress"></param>
		/// <param name="value"></param>
		public AttributeValue(string dottedAddress, string value)
		{
			// Neither argument is checked, so nulls pass through and serialize as null.
			DottedAddress = dottedAddress;
			Value = value;
		}

		/// <summary>
		/// The parameterless constructor is what JavaScriptSerializer needs to rebuild this type
		/// from JSON.
		/// </summary>
		public AttributeValue() { }

		public string DottedAddress { get; set; }
		public string Value { get; set; }
	}
}
