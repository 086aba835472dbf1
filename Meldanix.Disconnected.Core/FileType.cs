/*
 * Wraps a FileTypeDataObject row as an IFileType. The properties that read the row do so on each
 * access rather than copying values at construction, so later changes to the row show through.
 */
using Meldanix.Common;

namespace Meldanix.Disconnected.Core
{
	internal sealed class FileType : IFileType
	{
		private FileTypeDataObject _dataObject = null;

		public FileType(FileTypeDataObject dataObject)
		{
			// The guard rejects a null row, which lets every later property read use _dataObject
			// without its own null check.
			Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
			_dataObject = dataObject;
		}

		public string CommandLine
		{
			get { return _dataObject.Commandline; }
		}

		public DisplayType DisplayType
		{
			// Casts the stored DisplayTypeID number straight to the enum; it does not use the
			// row's string-based DisplayType mapping.
			get { return (DisplayType)_dataObject.DisplayTypeID; }
		}

		public string Extension
		{
			get { return _dataObject.Extension; }
		}

		public FileTypes FileTypeID
		{
			// FileTypeID and ID both come from LocalID; FileTypeID is that same number cast to
			// FileTypes.
			get { return (FileTypes)_dataObject.LocalID; }
		}

		public long ID
		{
			get { return _dataObject.LocalID; }
		}

		public bool UseExternalViewer
		{
			get { return false; }
		}

		public string MIMEType
		{
			get { throw new System.NotImplementedException(); }
		}

		public string Name
		{
			get { return _dataObject.Name; }
		}

		public string NameLocalized
		{
			get { throw new System.NotImplementedException(); }
		}

		public string GetMimeTypeExtension(string dataSourceName)
		{
			throw new System.NotImplementedException();
		}
	}
}
