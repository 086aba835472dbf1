/*
 * A Hashtable of headers whose keys match without regard to case. Adding a key that already exists
 * replaces the old entry instead of throwing.
 */
using System;
using System.Collections;

namespace Meldanix.MultipartForm
{
	/// <summary>
	/// Summary description for Headers.
	/// </summary>
	public class Headers : Hashtable
	{
		public Headers() :
            base(StringComparer.OrdinalIgnoreCase)
		{
		}

		public override void Add(object key, object value)
		{
			if(this[key] != null)
			{
				this.Remove(key);
			}

			base.Add (key, value);
		}
	}
}
