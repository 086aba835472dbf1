namespace Meldanix.Core.Wopi
{
	/// <summary>
	/// Lifetimes, in minutes, of the access tokens handed to the WOPI client.
	/// </summary>
	public static class WopiToken
	{
		/// <summary>
		/// A token for viewing a document.
		/// </summary>
		public const int ViewTimeOut = 60;

		/// <summary>
		/// A token for editing a document (edit and editnew), which lasts the editing session.
		/// </summary>
		public const int EditTimeOut = 600;
	}
}
