using System;
using Meldanix.Public;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// This class exists to support those corner cases where displayobject contains display coordinates
	/// as a child of its coordinate param. The display coordinate class isn't somethign we want to be publicly 
	/// exposed as it is somehwat specialized functionality so we build it as a construct so it isn't needed for serialization outside of this code
	/// </summary>
	public class DisplayCoordinates : DataContractBase
	{
		/// <summary>
		/// Every property reads and writes straight through to the wrapped element's property bag.
		/// Nothing is copied.
		/// </summary>
		readonly IElement _element;

		/// <summary>
		/// There is no parameterless constructor, so JSON deserialization into this type is not
		/// possible.
		/// </summary>
		public DisplayCoordinates(Meldanix.Public.IElement element)
		{
			this._element = element;
		}

		public Int64 XPOS
		{
			// Convert.ToInt64 of a missing entry (null) gives 0. A non-numeric string throws
			// FormatException.
			get { return System.Convert.ToInt64(((System.Collections.IDictionary)this._element.Properties)["xpos"]); }
			set { ((System.Collections.IDictionary)this._element.Properties)["xpos"] = value; }
		}

		public Int64 YPOS
		{
			get { return System.Convert.ToInt64(((System.Collections.IDictionary)this._element.Properties)["ypos"]); }
			set { ((System.Collections.IDictionary)this._element.Properties)["ypos"] = value; }
		}

		public Int64 Width
		{
			get { return System.Convert.ToInt64(((System.Collections.IDictionary)this._element.Properties)["width"]); }
			set { ((System.Collections.IDictionary)this._element.Properties)["width"] = value; }
		}

		public Int64 Height
		{
			get { return System.Convert.ToInt64(((System.Collections.IDictionary)this._element.Properties)["height"]); }
			set { ((System.Collections.IDictionary)this._element.Properties)["height"] = value; }
		}
	}
}
