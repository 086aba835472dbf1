/*
 * Wraps one mapping of file extension to file type and MIME type behind an interface, and passes
 * each of its three properties straight through to the wrapped object on every read.
 */
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.ContentComposer.Core.Wrappers
{
	/// <summary>
	/// A read-only view. The constructor rejects null, so no getter needs a null check.
	/// </summary>
	public class CoreAbsExtensionToFileTypeMimeType : ICoreAbsExtensionToFileTypeMimeType
	{
		/// <summary>
		/// Set only in the constructor, so the wrapper always reads the one mapping it was built
		/// with.
		/// </summary>
		private ExtensionToFileTypeMimeType _extensionToFileTypeMimeType;

		public CoreAbsExtensionToFileTypeMimeType(ExtensionToFileTypeMimeType extensionToFileTypeMimeType)
		{
			Guard.VerifyArgumentNotNull(extensionToFileTypeMimeType, "extensionToFileTypeMimeType");

			_extensionToFileTypeMimeType = extensionToFileTypeMimeType;
		}

		public string Extension
		{
			get { return _extensionToFileTypeMimeType.Extension; }
		}

		public long FileTypeID
		{
			get { return _extensionToFileTypeMimeType.FileTypeID; }
		}

		public string MimeType
		{
			get { return _extensionToFileTypeMimeType.MimeType; }
		}
	}
}
