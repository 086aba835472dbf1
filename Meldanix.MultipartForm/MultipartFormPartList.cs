/*
 * An ArrayList of form parts, indexed by position or looked up by the "X-compId" header.
 */
using System;

namespace Meldanix.MultipartForm
{
	/// <summary>
	/// Summary description for MultipartFormPartList.
	/// </summary>
	public class MultipartFormPartList : System.Collections.ArrayList
	{
		public new MultipartFormPart this[int index]
		{
			get
			{
				return (MultipartFormPart)base[index];
			}
		}

		public MultipartFormPart this[string compId]
		{
			get
			{
                foreach (MultipartFormPart item in this)
				{
					if(item.Headers.Contains("X-compId"))
					{
						// Compares the header's text exactly. The first match is returned, and
						// null means no part matched.
						if(item.Headers["X-compId"].ToString().CompareTo(compId) == 0)
						{
							return item;
						}
					}
				}

				return null;
			}
		}
	}
}
