/*
 * Adapts a DocumentStorageProperties object to ICoreAbsDocumentStorageProperties. Document type,
 * file type and document date read and write through to it, while keyword records are held in a
 * separate property of their own.
 */
using Meldanix.Core;
using Meldanix.Keywords;

namespace Meldanix.ContentComposer.Core.Wrappers
{
	public class CoreAbsDocumentStorageProperties : ICoreAbsDocumentStorageProperties
	{
		private readonly DocumentStorageProperties _props;

		public CoreAbsDocumentStorageProperties()
		{
			_props = new DocumentStorageProperties();
		}

		public IDocumentType DocumentType
		{
			get => _props.DocumentProperties.DocumentType;
			// The setter casts the interface back to the concrete DocumentType, so a value from
			// any other IDocumentType implementation fails with InvalidCastException. FileType
			// below works the same way.
			set => _props.DocumentProperties.DocumentType = (DocumentType)value;
		}
		public IFileType FileType
		{
			get => _props.SystemProperties.FileType;
			set => _props.SystemProperties.FileType = (FileType)value;
		}

		public System.DateTime? DocumentDate
		{
			get => _props.SystemProperties.DocumentDate;
			set => _props.SystemProperties.DocumentDate = value;
		}

		public Meldanix.ICoreObjectList< IKeywordRecord > KeywordRecords { get; set; }
	}
}
