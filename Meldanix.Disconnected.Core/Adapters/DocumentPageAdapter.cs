/*
 * Exposes a disconnected page through the common page adapter contract. Each flag, the form
 * display type and the file extension are read straight from the wrapped page object, while the
 * revision state is fixed.
 */
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Forms;

namespace Meldanix.Disconnected.Core.Adapters
{
	internal class DocumentPageAdapter : DocumentPageAdapterBase<DocumentPageDataObject>
	{
		public DocumentPageAdapter(DocumentPageDataObject page) : base(page)
		{
		}

		/// <summary>
		/// Whether the adapter holds a page; without one there is no page data.
		/// </summary>
		public bool HasData
		{
			// The other members read DataObject without a null check, so callers can test this
			// first.
			get { return DataObject != null; }
		}

		public override bool IsLatestRevision
		{
			get
			{
				// Always reports the latest revision, without consulting any revision data.
				return true;
			}
		}

		public override bool IsHtml
		{
			get
			{
				return DataObject.IsHtml;
			}
		}

		public override bool IsVirtual
		{
			get
			{
				return DataObject.IsVirtual;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return DataObject.IsReadOnly;
			}
		}

		public override bool IsStaticHtml
		{
			get
			{
				return DataObject.IsStaticHtml;
			}
		}

		public override bool IsXml
		{
			get
			{
				return DataObject.IsXml;
			}
		}

		public override FormDisplayType FormDisplayType
		{
			get
			{
				return DataObject.FormDisplayType;
			}
		}

		public override string GetFileExtension()
		{
			return DataObject.FileExtension;
		}
	}
}
