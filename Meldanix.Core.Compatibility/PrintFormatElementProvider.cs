/*
 * Lists print formats for a document, a document type, or without context. The ID overload loads
 * the document or document type by ID, guards it and delegates; "none" and empty pass null. For a
 * document or document type the object overload adds only the type's default print format, so the
 * list holds at most one element. Without context it lists every print format of the session, and
 * an unknown context name gives an empty list.
 */
using System;
using Meldanix.Common;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Provides an ElementProvider implementation to retrieve <see cref="PrintFormat"/> objects. 
	/// </summary>
	internal class PrintFormatElementProvider : ElementProvider
	{
		private static string[] _collections = { "printFormat" };
		/// <summary>
		/// Mixed case is harmless because both overloads match on the lowercased context name.
		/// </summary>
		private static string[] _contexts = { "Document", "documentType", "none", "" };

		internal override string[] CollectionTypes
		{
			get { return _collections; }
		}

		internal override string[] ContextTypes
		{
			get { return _contexts; }
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			switch (contextType.ToLowerInvariant())
			{
				case "document":
					{
						Document document = Document.FromID(session, contextID);
						Guard.VerifyArgumentNotNull(document, "No Document for ID: " + contextID.ToString());
						return GetElements<Telement, TelementList>(session, contextType, document, properties);
					}
				case "documenttype":
					{
						DocumentType docType = DocumentType.GetDocumentTypes(session).Find(contextID);
						Guard.VerifyArgumentNotNull(docType, "No Document Type for ID: " + contextID.ToString());
						return GetElements<Telement, TelementList>(session, contextType, docType, properties);
					}
				case "none":
				case "":
					return GetElements<Telement, TelementList>(session, contextType, null, properties);
				default:
					// Unknown context names return an empty "PrintFormat" list.
					return MakeList<TelementList>(session, "PrintFormat");
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
		{
			// Created up front so that every path, including an unknown context, returns an
			// initialised list.
			TelementList elements = MakeList<TelementList>(session, "PrintFormat");
			switch (contextType.ToLowerInvariant())
			{
				case "document":
					{
						Document document = Get<Document>(context);
						// A document uses its document type's default print format; when that is
						// null the list stays empty instead of failing.
						PrintFormat printFormat = document.DocumentType.DefaultPrintFormat;
						if (printFormat != null)
						{
							ElementProviderUtility<Telement, TelementList>.CreateElement(session, printFormat, elements);
						}
						break;
					}
				case "documenttype":
					{
						DocumentType docType = Get<DocumentType>(context);
						PrintFormat printFormat = docType.DefaultPrintFormat;
						if (printFormat != null)
						{
							ElementProviderUtility<Telement, TelementList>.CreateElement(session, printFormat, elements);
						}
						break;
					}
				case "none":
				case "":
					// Without a context, every print format returned for the session is listed,
					// not just defaults.
					foreach (PrintFormat printFormat in PrintFormat.GetPrintFormats(session))
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, printFormat, elements);
					}
					break;
			}
			return elements;
		}
	}
}
