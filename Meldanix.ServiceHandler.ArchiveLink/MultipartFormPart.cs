namespace Meldanix.ServiceHandler.ArchiveLink
{
	/// <summary>
	/// This is the base class for multipart form post from the client.
	/// </summary>
	public class MultipartFormPart : MultipartBase
	{
		/// <summary>
		/// A single part of a form, holding its own headers and body bytes.
		/// </summary>
		public MultipartFormPart()
		{
		}//end ()
	}//end class MultipartFormPart
}//end namespace Meldanix.ServiceHandler.ArchiveLink
