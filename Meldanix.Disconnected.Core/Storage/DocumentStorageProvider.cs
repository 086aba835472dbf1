/*
 * Routes document storage requests to a storage handler chosen by the file type's display type.
 * Each public single-page method wraps its page in a one-element PageDataList and calls the
 * matching internal list overload. That overload creates a fresh handler and passes it the pages
 * and properties unchanged.
 */
using Meldanix.Core;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core.Storage
{
	internal sealed class DocumentStorageProvider
	{
		public Document StoreNewDocument(PageData pageData, DocumentStorageProperties properties)
		{
			var list = new PageDataList();
			list.Add(pageData);

			return StoreNewDocument(list, properties);
		}

		internal Document StoreNewDocument(PageDataList pageDataList, DocumentStorageProperties properties)
		{
			return FindStorageHandler(properties.FileType)
				.StoreNewDocument(pageDataList, properties);
		}

		public Document StoreDocumentOverwrite(PageData pageData, DocumentStorageProperties properties)
		{
			var list = new PageDataList();
			list.Add(pageData);

			return StoreDocumentOverwrite(list, properties);
		}

		internal Document StoreDocumentOverwrite(PageDataList pageDataList, DocumentStorageProperties properties)
		{
			return FindStorageHandler(properties.FileType)
				.StoreDocumentOverwrite(pageDataList, properties);
		}

		public Document StoreDocumentAppend(PageData pageData, DocumentStorageProperties properties)
		{
			var list = new PageDataList();
			list.Add(pageData);

			return StoreDocumentAppend(list, properties);
		}

		internal Document StoreDocumentAppend(PageDataList pageDataList, DocumentStorageProperties properties)
		{
			return FindStorageHandler(properties.FileType)
				.StoreDocumentAppend(pageDataList, properties);
		}

		/// <summary>
		/// HTML, WordMergeDoc, ElectronicForm and Web get the form handler, which reads keywords
		/// from posted form data. Document, External and every other display type get the default
		/// handler. Example: an ElectronicForm file type yields HtmlFormStorageHandler.
		/// </summary>
		private static DocumentStorageHandler FindStorageHandler(FileTypeDataObject fileType)
		{
			switch (fileType.DisplayType)
			{
				case DisplayType.Document:
				case DisplayType.External:
					return new DefaultStorageHandler();

				case DisplayType.HTML:
				case DisplayType.WordMergeDoc:
				case DisplayType.ElectronicForm:
				case DisplayType.Web:
					return new HtmlFormStorageHandler();

				default:
					return new DefaultStorageHandler();
			}
		}
	}
}
