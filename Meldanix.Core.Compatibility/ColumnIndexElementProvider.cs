using System;

using Meldanix;
using Meldanix.Public;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Element provider for ColumnIndex.
	/// </summary>
	class ColumnIndexElementProvider : ElementProvider
	{
		/// <summary>
		/// Collection Type supported.
		/// </summary>
		internal override string[] CollectionTypes { get { return _collections; } }

		/// <summary>
		/// Context Type supported.
		/// </summary>
		internal override string[] ContextTypes { get { return _contexts; } }

		/// <summary>
		/// Get a column index associated with an ID.
		/// </summary>
		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties) 
		{
			TelementList returnValue = MakeList<TelementList>(session, "ColumnIndex");
			
			// Only "document" is accepted, compared case-insensitively; any other context type
			// throws.
			if (contextType.ToLowerInvariant() == "document")
			{
				Meldanix.Core.Text.ColumnIndexList cils = Meldanix.Core.Text.ColumnIndex.GetColumnIndices(session, contextID);
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, cils, returnValue);
			}
			else
			{
				throw new InvalidOperationException("ContextType is not valid: " + contextType);
			}

			return returnValue; 
		}

		/// <summary>
		/// Get a column index associated with an object.
		/// </summary>
		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties) 
		{
			if (contextType.ToLowerInvariant() == "document")
			{
				Document document = Get<Document>(context);
				// Object calls are reduced to the document ID and handled by the ID overload.
				return GetElements<Telement, TelementList>(session, contextType, document.ID, properties);
			}
			else
			{
				throw new InvalidOperationException("ContextType is not valid: " + contextType);
			}
		}

		private static string[] _collections = new string[] { "columnIndex" };
		private static string[] _contexts = new string[] { "Document" };
	}
}
