using System;
using System.Collections;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// A case-insensitive table, so lookups such as "CONTENT-LENGTH" match headers whatever their
	/// casing.
	/// </summary>
	public class Headers : Hashtable
	{
		#region Constructor
		public Headers() : base(System.StringComparer.OrdinalIgnoreCase) 
		{ }
		#endregion Constructor
     
		#region Methods
		/// <summary>
		/// Overrides the Add method from the Hashtable base class.  
		/// This will
		/// allow the dictionary to reset a property's value should 
		/// the key already exist.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public override void Add(object key, object value)
		{
			//Does the key already exist?
			if(this[key] != null) 
			{
				// Removing before adding makes a duplicate key replace the old entry instead of
				// throwing, as Hashtable.Add otherwise would.
				Remove(key);
			}//end if

			//Otherwise, call the base Add method.
			base.Add(key, value);
		}//end Add()
		#endregion Methods
	}//end class
}//end namespace Meldanix.ServiceHandler.ArchiveLink
