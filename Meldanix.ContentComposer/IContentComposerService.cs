using System.Collections.Generic;

namespace Meldanix.ContentComposer
{
	/// <summary>
	/// The Content Composer (MWS) server's interface. Every call returns true only when the
	/// server accepted it.
	/// </summary>
	public interface IContentComposerService
	{
		/// <summary>
		/// Base address of the server, with no trailing slash.
		/// </summary>
		string Url { get; set; }

		bool Ping();

		bool GetSystems( string token, out IEnumerable<IMWSSystem> systems );

		bool GetAllBundles( string token, string systemOID, out IEnumerable<IMWSFolder> bundles );

		bool CreateCommunication( string token, string systemOID, string bundleName, string type, string title, string xml, out string communicationId );

		bool StartCommunication( string token, string communicationId, StartCommand command, out IEnumerable<IMWSObject> documents, out IMWSObject bundle );

		bool DownloadDocument( string token, string communicationId, string fileName, out byte[] documentBytes );

		bool UploadDocument( string token, string communicationId, string fileName, byte[] documentBytes );

		bool CloseCommunication( string token, string communicationId, CommunicationStatus status );

		bool DeleteCommunication( string token, string communicationId );
	}
}
