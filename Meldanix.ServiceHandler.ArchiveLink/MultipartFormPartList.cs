using System;
using System.Collections;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// Summary description for MultipartFormPartList.
	/// </summary>
	public class MultipartFormPartList : ArrayList
	{
		public new MultipartFormPart this[int index] 
		{
			get {	return (MultipartFormPart)base[index]; }
		}//end this[]


		/// <summary>
		/// Finds the first part whose "X-compId" header text exactly matches compId, using ordinal,
		/// case-sensitive comparison. It returns null when none matches.
		/// </summary>
		public new MultipartFormPart this[string compId] 
		{
			get 
			{	
				foreach(MultipartFormPart part in this) 
				{
					if(part.Headers.Contains("X-compId") 
						   && part.Headers["X-compId"].ToString().CompareTo(compId) == 0) 
					{
						return part;
					}//end if
				}//end foreach
				
				//Fall through
				return null;
			}//end get
		}//end this[]

	}//end class MultipartFormPartList
}//end namespace Meldanix.ServiceHandler.ArchiveLink
