/*
 * Looks up the links between WorkView objects and documents, passing most calls straight to the
 * object-document data access once the arguments are checked. The session overload of
 * GetDocumentsFor does more: it collects the linked document numbers and fetches those documents
 * in one query created for the session. It then attaches each document that came back to its link
 * and returns only those links.
 */
using System;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// ObjectDocumentProvider factory class.
	/// </summary>
	internal class ObjectDocumentProvider : IObjectDocumentProvider
	{
		private readonly IDataAccessFacade _dataAccessFacade;
		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly IProviderAccess _providerAccess;
		private readonly Meldanix.Providers.IDocumentQueryProvider _documentQueryProvider;

		/// <summary>
		/// ObjectDocumentProvider Factory.
		/// </summary>
		/// <param name="dataAccessFacade">The dataAccessFacade for retrieving underlying data access implementation.</param>
		/// <param name="dataObjectHelper">The data object helper.</param>
		/// <param name="providerAccess">The provider access.</param>
		/// <param name="documentQueryProvider">The document query provider for retrieving underlying document objects.</param>
		public ObjectDocumentProvider(IDataAccessFacade dataAccessFacade, IDataObjectHelper dataObjectHelper, IProviderAccess providerAccess, Meldanix.Providers.IDocumentQueryProvider documentQueryProvider)
		{
			// Ensure we have a valid ObjectDocumentDataAccess instance.
			Guard.VerifyArgumentNotNull(dataAccessFacade, "dataAccessFacade");
			Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
			Guard.VerifyArgumentNotNull(providerAccess, "providerAccess");
			Guard.VerifyArgumentNotNull(documentQueryProvider, "documentQueryProvider");
			_dataAccessFacade = dataAccessFacade;
			_dataObjectHelper = dataObjectHelper;
			_providerAccess = providerAccess;
			_documentQueryProvider = documentQueryProvider;
		}

		/// <summary>
		/// Read from the facade on each access, so every call uses whatever data access instance
		/// the facade holds at that moment.
		/// </summary>
		private IObjectDocumentDataAccess ObjectDocumentDataAccess
		{
			get { return _dataAccessFacade.ObjectDocumentDataAccess; }
		}

		public Meldanix.ICoreObjectList<IObjectDocument> GetDocuments(String dataSourceName, long documentId, long classId)
		{
			// Arguments are checked before the data access is reached, so a bad name or ID fails
			// here rather than inside the query.
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentGreaterThanZero(documentId, "documentId");
			Guard.VerifyArgumentGreaterThanZero(classId, "classId");

			return this.ObjectDocumentDataAccess.GetDocuments(dataSourceName, documentId, classId);
		}

		public Meldanix.ICoreObjectList<IObjectDocument> GetDocuments(String dataSourceName, long documentId)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentGreaterThanZero(documentId, "documentId");

			return this.ObjectDocumentDataAccess.GetDocuments(dataSourceName, documentId);
		}

		public Meldanix.ICoreObjectList<IObjectDocument> GetDocuments(String dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return this.ObjectDocumentDataAccess.GetDocuments(dataSourceName);
		}

		public Meldanix.ICoreObjectList<IObjectDocument> GetDocumentsFor(String dataSourceName, long objectId)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentGreaterThanZero(objectId, "objectId");
			return this.ObjectDocumentDataAccess.GetDocumentsFor(dataSourceName, objectId);
		}

		public Meldanix.ICoreObjectList<IObjectDocument> GetDocumentsFor(Meldanix.ISession session, long objectId)
		{
			var retVal = new CoreObjectList<IObjectDocument>();
			// A zero or negative objectId is not an error here. No lookup runs and an empty list
			// comes back, whereas the string overload puts the ID through its guard.
			if (objectId > 0)
			{
				var lst = GetDocumentsFor(session.DataSourceName, objectId);
				if (lst.Count > 0)
				{
					// The query is built only when at least one link exists, so an empty ID list
					// is never sent.
					var docQuery = this._documentQueryProvider.Create(session);

					var idList = from o in lst
					             select o.ItemNum;
					// Several links can point at the same document, and Distinct makes each
					// document fetched once; for example, item numbers 5, 5 and 9 become the ID
					// list 5 and 9.
					idList = idList.Distinct<long>();

					docQuery.AddIDList(idList);

					// The results are disposed when this block ends, after every link has been
					// matched against them.
					using (var docResults = docQuery.Execute())
					{
						var docs = new CoreObjectList<Meldanix.IDocument>(docResults);
						// Links keep the order of lst, and a link whose item number is missing
						// from the results is dropped. Continuing the example, if only document 5
						// comes back, both links to 5 receive it and are returned, and the link to
						// 9 is left out.
						foreach (var item in lst)
						{
							var doc = docs.Find(item.ItemNum);
							if (doc != null)
							{
								item.SetDocument(doc);
								retVal.Add(item);
							}
						}
					}
				}
			}
			return retVal;
		}
	}
}
