using System.Collections;

namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// Summary description for MultipartFormPartUploadList.
	/// </summary>
	public class MultipartFormPartUploadList : ArrayList
	{
		public new MultipartFormPartUpload this[int index] 
		{
			get { return  (MultipartFormPartUpload)base[index]; }
		}//end this[]


		/// <summary>
		/// The same lookup as MultipartFormPartList, but over upload parts.
		/// </summary>
		public new MultipartFormPartUpload this[string compId] 
		{
			get 
			{	
				foreach(MultipartFormPartUpload part in this) 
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
	}//end class
}//end namespace Meldanix.ServiceHandler.ArchiveLink
