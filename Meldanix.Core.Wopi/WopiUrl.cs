namespace Meldanix.Core.Wopi
{
	/// <summary>
	/// Formats of the URLs WopiModule hands out. A stored document's file is named
	/// {document}_{revision}_{rendition}.{extension}, a temporary file temp_{cache item}.{extension}.
	/// </summary>
	public static class WopiUrl
	{
		/// <summary>
		/// The host page of a legacy WOPI server, beside its service page.
		/// </summary>
		public const string DefaultHostPage = "WopiHost.aspx";

		/// <summary>
		/// {0} host page, {1} URL-encoded Office action URL.
		/// </summary>
		public const string HostPage = "{0}?url={1}";

		/// <summary>
		/// The WOPI source of a stored document: {0} WOPI server, {1} document, {2} revision,
		/// {3} rendition, {4} extension.
		/// </summary>
		public const string SourceFormat = "{0}/wopi/files/{1}_{2}_{3}.{4}";

		/// <summary>
		/// The WOPI source of a temporary file: {0} WOPI server, {1} cache item, {2} extension.
		/// </summary>
		public const string TemporarySourceFormat = "{0}/wopi/files/temp_{1}.{2}";

		/// <summary>
		/// The Office action URL: {0} action URL up to its parameters, {1} locale, {2} WOPI source,
		/// {3} user, {4} access token, {5} operation flags.
		/// </summary>
		public const string HostFormat = "{0}ui={1}&rs={1}&WOPISrc={2}&user={3}&access_token={4}&flags={5}";

		/// <summary>
		/// The Office action URL without user and token: {0} action URL up to its parameters,
		/// {1} locale, {2} WOPI source.
		/// </summary>
		public const string HostNoTokenFormat = "{0}ui={1}&rs={1}&WOPISrc={2}";

		/// <summary>
		/// A stored document's content: {0} WOPI server, {1} document, {2} revision, {3} rendition,
		/// {4} extension, {5} user, {6} access token, {7} operation flags, {8} customer.
		/// </summary>
		public const string DownloadFormat = "{0}/wopi/files/{1}_{2}_{3}.{4}/contents?user={5}&access_token={6}&flags={7}&customer={8}";

		/// <summary>
		/// A temporary file's content: {0} WOPI server, {1} cache item, {2} extension, {3} user,
		/// {4} access token, {5} operation flags, {6} customer.
		/// </summary>
		public const string TemporaryDownloadFormat = "{0}/wopi/files/temp_{1}.{2}/contents?user={3}&access_token={4}&flags={5}&customer={6}";

		/// <summary>
		/// The application server's WOPI host page for a stored document: {0} application server
		/// origin, {1} document, {2} revision, {3} rendition, {4} extension, {5} user,
		/// {6} access token, {7} operation flags.
		/// </summary>
		public const string WopiAPISource = "{0}/wopi/host/{1}_{2}_{3}.{4}?user={5}&access_token={6}&flags={7}";

		/// <summary>
		/// As WopiAPISource, for a stand-alone Office Online Server, with {8} customer.
		/// </summary>
		public const string WopiAPISourceOOS = WopiAPISource + "&customer={8}";

		/// <summary>
		/// The application server's WOPI host page for a temporary file: {0} application server
		/// origin, {1} cache item, {2} extension, {3} user, {4} access token, {5} operation flags.
		/// </summary>
		public const string WopiAPITemporarySource = "{0}/wopi/host/temp_{1}.{2}?user={3}&access_token={4}&flags={5}";

		/// <summary>
		/// As WopiAPITemporarySource, for a stand-alone Office Online Server, with {6} customer.
		/// </summary>
		public const string WopiAPITemporarySourceOOS = WopiAPITemporarySource + "&customer={6}";

		/// <summary>
		/// A resource of a file: {0} application server origin, {1} file, {2} extension,
		/// {3} access token, {4} resource.
		/// </summary>
		public const string WopiAPIResource = "{0}/wopi/files/{1}.{2}/resources/{4}?access_token={3}";

		/// <summary>
		/// The comments of a file: {0} application server origin, {1} file, {2} extension,
		/// {3} access token.
		/// </summary>
		public const string WopiAPIComment = "{0}/wopi/files/{1}.{2}/comments?access_token={3}";
	}
}
