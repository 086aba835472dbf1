using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Meldanix;
using Meldanix.Public;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Types;

namespace Meldanix.Core.Compatibility
{
	// The Core keyword types that KeywordType and the keyword records of a session give.
	using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

	/// <summary>
	///	Abstract base class for different types of element providers.
	/// </summary>
	public abstract class ElementProvider
	{
		/// <summary>
		/// Allows comparison by ID
		/// </summary>
		internal static ElementIDComparer IDComparer = new ElementIDComparer();
		/// <summary>
		/// Allows comparison by name
		/// </summary>
		internal static ElementNameComparer NameComparer = new ElementNameComparer();

		/// <summary>
		/// Collection type supported.
		/// </summary>
		internal abstract string[] CollectionTypes { get; }

		/// <summary>
		/// Context type supported.
		/// </summary>
		internal abstract string[] ContextTypes { get; }

		/// <summary>
		/// Compares IElements by ID instead of name
		/// </summary>
		internal class ElementIDComparer : IComparer
		{
			/// <summary>
			/// Compares two elements' IDs
			/// </summary>
			public int Compare(object x, object y) 
			{
				// Both arguments must be IElement with an "ID" property; any other object, or a
				// null, throws here instead of sorting last.
				IElement xx = x as IElement;
				IElement yy = y as IElement;
				// Convert.ToInt64 accepts boxed numbers or numeric strings, so IDs stored either
				// way compare numerically, e.g. "9" sorts before "10".
				long xInt = Convert.ToInt64(xx.Properties["ID"]);
				long yInt = Convert.ToInt64(yy.Properties["ID"]);
				return xInt.CompareTo(yInt);
			}
		}

		/// <summary>
		/// Compares IElements by name instead of ID
		/// </summary>
		internal class ElementNameComparer : IComparer 
		{ 
			/// <summary>
			/// Compares two elements' names
			/// </summary>
			public int Compare(object x, object y) 
			{ 
				IElement xx = x as IElement;
				IElement yy = y as IElement;
				// Convert.ToString turns a null name into an empty string, but a missing "Name"
				// entry or a non-element argument still throws.
				string xStr = Convert.ToString(xx.Properties["Name"]);
				string yStr = Convert.ToString(yy.Properties["Name"]);
				// String.CompareTo is culture-sensitive, so name order follows the current
				// culture.
				return xStr.CompareTo(yStr);
			} 
		}
		/// <summary>
		/// Static constructor to populate dictionaries of supported providers.
		/// </summary>
		static ElementProvider()
		{
			// Matches self-closing tags such as "<Keyword />"; the tag group keeps the trailing
			// whitespace, which MatchEval trims.
			_regex = new Regex("<(?<tag>\\w*\\s*)/>", RegexOptions.Compiled | RegexOptions.IgnoreCase);

			// Add supported providers.
			AddProvider(new AutoDisplayKeywordElementProvider());
			// Each provider is registered under every pairing of its collection and context types;
			// a pairing registered twice throws from Dictionary.Add and fails the whole static
			// constructor, leaving the type unusable.
			AddProvider(new DocumentElementProvider());
			AddProvider(new DocumentTypeElementProvider());
			AddProvider(new KeywordElementProvider());
			AddProvider(new KeywordTypeElementProvider());
			AddProvider(new KeysetElementProvider());
			AddProvider(new KeywordRecordAndTypeElementProvider());
			AddProvider(new KeywordRecordElementProvider());
			AddProvider(new KeywordRecordTypeElementProvider());
			AddProvider(new UserElementProvider());
			AddProvider(new UserGroupElementProvider());
			AddProvider(new VBScriptElementProvider());
			AddProvider(new SecurityKeywordElementProvider());
			AddProvider(new RevisionRenditionElementProvider());
			AddProvider(new CheckOutItemElementProvider());
			AddProvider(new CommonKeywordTypeElementProvider());
			AddProvider(new CommonKeywordGroupElementProvider());
			AddProvider(new CurrencyFormatElementProvider());
			AddProvider(new CustomQueryElementProvider());
			AddProvider(new DynamicInformationElementProvider());
			AddProvider(new ElectronicFormElementProvider());
			AddProvider(new EnvelopeElementProvider());
			AddProvider(new FileCabinetElementProvider());
			AddProvider(new FileTypeElementProvider());
			AddProvider(new FolderElementProvider());
			AddProvider(new FolderTemplateElementProvider());
			AddProvider(new FolderTypeElementProvider());
			AddProvider(new NoteElementProvider());
			AddProvider(new NoteTypeElementProvider());
			AddProvider(new PrintFormatElementProvider());
			AddProvider(new PrintQueueElementProvider());
			AddProvider(new ExternalSystemElementProvider());
			AddProvider(new DocumentTypeGroupElementProvider());
			AddProvider(new FontElementProvider());
			AddProvider(new UserMailInfoElementProvider());
			AddProvider(new ColumnIndexElementProvider());
			AddProvider(new CompositeDocumentElementProvider());
			AddProvider(new MarkupDataElementProvider());
		}

		/// <summary>
		/// Unbox an object, and throws an exception if it is null.
		/// </summary>
		/// <typeparam name="T">See name, fool!</typeparam>
		/// <param name="context">The object to cast.</param>
		/// <returns>The unboxed object.</returns>
		protected static T Get<T>(object context)
		{
			// Only the null case goes to the guard, which reports the expected type name; a
			// non-null object of the wrong type throws InvalidCastException on the cast below.
			if (context == null)
			{
				Meldanix.Types.Guard.VerifyArgumentNotNull(context, typeof(T).Name);
			}
			return (T)context;
		}

		/// <summary>
		/// Get an element provider from the given session
		/// </summary>
		protected ElementProvider()
		{
		}

		/// <summary>
		/// Protected method to make a correctly sized list.
		/// </summary>
		protected static TelementList MakeList<TelementList>(Session session, string type)
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			TelementList list = new TelementList();
			list.Initialize(session, type);
			return list;
		}

		/// <summary>
		/// Get all of the elements that meet criteria.
		/// </summary>
		/// <typeparam name="Telement">Of type Element.</typeparam>
		/// <typeparam name="TelementList">Of type ElementList.</typeparam>
		/// <param name="session">To interact with.</param>
		/// <param name="contextType">The type of context... updatewith(context) = returnValue.</param>
		/// <param name="contextID">For the element provider.</param>
		/// <param name="properties">The element provider properties or <see langword="null"/></param>
		/// <returns>ElementList of Element</returns>
		internal abstract TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new();

		/// <summary>
		/// Get all of the elements that meet criteria.
		/// </summary>
		/// <typeparam name="Telement">Of type Element.</typeparam>
		/// <typeparam name="TelementList">Of type ElementList.</typeparam>
		/// <param name="session">To interact with.</param>
		/// <param name="contextType">The type of context... updatewith(context) = returnValue.</param>
		/// <param name="context">For the element provider.</param>
		/// <param name="properties">The element provider properties or <see langword="null"/></param>
		/// <returns>ElementList of Element</returns>
		internal abstract TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList,new();

		/// <summary>
		/// Helper method to add a new provider to our Dictionary.
		/// </summary>
		private static void AddProvider(ElementProvider provider)
		{
			// A provider with empty collection or context arrays registers nothing and can never
			// be found.
			foreach (string collection in provider.CollectionTypes)
			{
				foreach (string context in provider.ContextTypes)
				{
					AddProvider(collection, context, provider);
				}
			}
		}

		/// <summary>
		/// Helper method to add a new provider to our Dictionary.
		/// </summary>
		private static void AddProvider(string collection, string context, ElementProvider provider)
		{
			Dictionary<string, ElementProvider> innerDict = null;
			
			// The outer key is the collection type and the inner key the context type, both
			// case-insensitive, so "Document" and "document" hit the same entry.
			if (!_providers.TryGetValue(collection, out innerDict))
			{
				innerDict = new Dictionary<string, ElementProvider>(StringComparer.InvariantCultureIgnoreCase);
				_providers.Add(collection, innerDict);
			}
			innerDict.Add(context, provider);
		}

		/// <summary>
		/// Helper method for Regex.
		/// </summary>
		private static string MatchEval(Match match)
		{
			// For "<Keyword />" the group holds "Keyword ", and the result is
			// "<Keyword></Keyword>".
			string tag = match.Groups["tag"].Value.Trim();
			return "<" + tag + "></" + tag + ">";
		}

		/// <summary>
		/// Helper method to create a XML structure from a given list.
		/// </summary>
		private static string createString<TelementList>(TelementList list)
			where TelementList : Meldanix.Public.ServiceObject
		{
			// Self-closing tags are expanded to explicit open and close pairs, so empty elements
			// always reach the compatibility interface in long form.
			var xmlString = Meldanix.Public.Utility.ServiceObjectToXml(list, SerializationContext.Empty);
			return _regex.Replace(xmlString, MatchEval);
		}

		/// <summary>
		/// Get the specific elements from the session. 
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="collectionType">What class of objects are returned. E.g. "keyword".</param>
		/// <param name="contextID">The ID of the object associated with the entity.</param>
		/// <param name="contextType">What class of object is the context itself. E.g. "Document".</param>
		/// <returns>A serialized XMLstring of the elements in the list.</returns>
		public static string GetElements<Telement, TelementList>(Session session, string collectionType, long contextID, string contextType)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			return GetElements<Telement, TelementList>(session, collectionType, contextID, contextType, null);
		}

		/// <summary>
		/// Get the specific elements from the session. 
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="collectionType">What class of objects are returned. E.g. "keyword".</param>
		/// <param name="contextID">The ID of the object associated with the entity.</param>
		/// <param name="contextType">What class of object is the context itself. E.g. "Document".</param>
		/// <param name="properties">The element provider properties or <see langword="null"/></param>
		/// <returns>A serialized XMLstring of the elements in the list.</returns>
		public static string GetElements<Telement, TelementList>(Session session, string collectionType, long contextID, string contextType, ElementProviderProperties properties)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			if ( properties != null && properties.Object != null)
			{
				// A supplied object wins over the contextID, which is then ignored completely.
				return GetElements<Telement, TelementList>(session, collectionType, properties.Object, contextType, properties);
			}
			return createString(getProvider(collectionType, contextType).GetElements<Telement, TelementList>(session, contextType, contextID, properties));
		}

		/// <summary>
		/// Get the specific elements from the session. 
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="collectionType">What class of objects are returned. E.g. "keyword".</param>
		/// <param name="context">The ID of the object associated with the entity.</param>
		/// <param name="contextType">What class of object is the context itself. E.g. "Document".</param>
		/// <returns>A serialized XMLstring of the elements in the list.</returns>
		public static string GetElements<Telement, TelementList>(Session session, string collectionType, object context, string contextType)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			return GetElements<Telement, TelementList>(session, collectionType, context, contextType, null);
		}

		/// <summary>
		/// Get the specific elements from the session. 
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="collectionType">What class of objects are returned. E.g. "keyword".</param>
		/// <param name="context">The ID of the object associated with the entity.</param>
		/// <param name="contextType">What class of object is the context itself. E.g. "Document".</param>
		/// <param name="properties">The element provider properties or <see langword="null"/></param>
		/// <returns>A serialized XMLstring of the elements in the list.</returns>
		public static string GetElements<Telement, TelementList>(Session session, string collectionType, object context, string contextType, ElementProviderProperties properties)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			return createString(getProvider(collectionType, contextType).GetElements<Telement, TelementList>(session, contextType, context, properties));
		}

		/// <summary>
		/// Helper method to find an element provider.
		/// </summary>
		private static ElementProvider getProvider(string collectionType, string contextType)
		{
			Dictionary<string, ElementProvider> innerDict = null;
			// An unknown collection and a known collection with an unknown context raise different
			// messages, so the caller can tell which name was wrong.
			if (!_providers.TryGetValue(collectionType, out innerDict))
			{
				throw new InvalidOperationException(string.Format("No ElementProvider for Collection of type '{0}' was not found.", collectionType));
			}

			ElementProvider returnValue = null;
			if (!innerDict.TryGetValue(contextType, out returnValue))
			{
				throw new InvalidOperationException(string.Format("ContextType '{1}' is invalid for CollectionType '{0}'.", collectionType, contextType));
			}

			return returnValue;
		}
		
		/// <summary>
		/// Format a xml structure from a collection of query display items.
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="items">The collection of query display items.</param>
		/// <returns>A serialized XML string of the elements in the list.</returns>
		public static string Format<Telement, TelementList>(Session session, IEnumerable<QueryDisplayItem> items)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			TelementList list = new TelementList();
			list.Initialize(session, "DisplayColumn");

			foreach (QueryDisplayItem item in items)
			{
				// Items whose Display flag is off are left out of the output entirely.
				if (!item.Display) { continue; }

				ElementProviderUtility<Telement, TelementList>.CreateElement(session, item, list);
			}

			// Parse the list items to a string and return them.
			return createString(list);
		}
		
		/// <summary>
		/// Format an xml structure from an already created TelementList.
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="list">The serialized xml string of the elements in the list.</param>
		/// <returns>An xml string of the elements in the list.</returns>
		public static string Format<Telement, TelementList>(Session session, TelementList list)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			return createString(list);
		}
		
		/// <summary>
		/// Format an xml structure from a collection of keywords.
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="results">The collection of keywords.</param>
		/// <returns>A serialized XML string of the elements in the list.</returns>
		public static string Format<Telement, TelementList>(Session session, IEnumerable<Meldanix.Common.Core.Keywords.Keyword> results)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			return Format<Telement, TelementList>(session, results, false);
		}
		
		/// <summary>
		/// Format an xml structure from a collection of keywords.
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="results">The collection of keywords.</param>
		/// <param name="localizeKeywordValue">Should the keyword value be localized.</param>
		/// <returns>A serialized XML string of the elements in the list.</returns>
		public static string Format<Telement, TelementList>(Session session, IEnumerable<Meldanix.Common.Core.Keywords.Keyword> results, bool localizeKeywordValue)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			TelementList list = new TelementList();
			list.Initialize(session, "Keyword");

			foreach (Meldanix.Common.Core.Keywords.Keyword result in results)
			{
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, result, list, localizeKeywordValue);
			}

			// Parse the list items to a string and return them.
			return createString(list);
		}
		
		/// <summary>
		/// Format an xml structure from a collection of keyword records.
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="results">The collection of keywords.</param>
		/// <returns>A serialized XML string of the elements in the list.</returns>
		public static string Format<Telement, TelementList>(Session session, IEnumerable<KeywordRecord> results)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			return Format<Telement, TelementList>(session, results, false, Meldanix.Keywords.ForceSecurityMask.Default);
		}

		/// <summary>
		/// Format an xml structure from a collection of keyword records.
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="results">The collection of keywords.</param>
		/// <param name="localizeKeywordValue">Should the keyword value be localized.</param>
		/// <returns>A serialized XML string of the elements in the list.</returns>
		public static string Format<Telement, TelementList>(Session session, IEnumerable<KeywordRecord> results, bool localizeKeywordValue)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			return Format<Telement, TelementList>(session, results, localizeKeywordValue, Meldanix.Keywords.ForceSecurityMask.Default);
		}

		/// <summary>
		/// Format an xml structure from a collection of keyword records.
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="results">The collection of keywords.</param>
		/// <param name="localizeKeywordValue">Should the keyword value be localized.</param>
		/// <param name="securityMaskOption">Option for dealing with security masked keywords.</param>
		/// <param name="forceAdd">Add the masked keywords.</param>
		/// <param name="includeHidden">whether to include hidden keyword records</param>
		/// <param name="docType">The document type to be used in calculating if a keyword record is hidden, or null if not present</param>
		/// <returns>A serialized XML string of the elements in the list.</returns>
		public static string Format<Telement, TelementList>(Session session, IEnumerable<KeywordRecord> results, bool localizeKeywordValue, Meldanix.Keywords.ForceSecurityMask securityMaskOption, bool forceAdd = true, bool includeHidden = true, DocumentType docType = null)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			TelementList list = new TelementList();
			list.Initialize(session, "KeywordRecord");

			foreach (KeywordRecord keywordRecord in results)
			{
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, keywordRecord, list, localizeKeywordValue, securityMaskOption, forceAdd, includeHidden, docType);
			}

			// Parse the list items to a string and return them.
			return createString(list);
		}
		
		/// <summary>
		/// Format an xml structure from a collection of documents.
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="results">The collection of documents.</param>
		/// <returns>A serialized XML string of the elements in the list.</returns>
		public static string Format<Telement, TelementList>(Session session, IEnumerable<Document> results)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			TelementList list = new TelementList();
			list.Initialize(session, "Document");

			foreach (Document result in results)
			{
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, result, list);
			}

			// Parse the list items to a string and return them.
			return createString(list);
		}
		
		/// <summary>
		/// Format an xml structure from a collection of folders.
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="results">The collection of folders.</param>
		/// <returns>A serialized XML string of the elements in the list.</returns>
		public static string Format<Telement, TelementList>(Session session, IEnumerable<Folder> results)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			TelementList list = new TelementList();
			list.Initialize(session, "Folder");

			foreach (Folder result in results)
			{
				ElementProviderUtility<Telement, TelementList>.CreateElement(session, result, list, "Folder");
			}

			// Parse the list items to a string and return them.
			return createString(list);
		}
		
		/// <summary>
		/// Format an xml structure from a collection of keyword records.
		/// </summary>
		/// <typeparam name="Telement">Describing an element.</typeparam>
		/// <typeparam name="TelementList">Describing an element list.</typeparam>
		/// <param name="session">The session to get information from.</param>
		/// <param name="results">The collection of keyword records.</param>
		/// <param name="includeHidden">Whether documents containing hidden keys are included</param>
		/// <param name="docType">Optional - the DocType associated with the document</param>
		/// <returns>A serialized XML string of the elements in the list.</returns>
		public static string Format<Telement, TelementList>(Session session, IEnumerable<KeysetData> results, bool includeHidden = true, DocumentType docType = null)
			where Telement : class, ICompatibleElement, new()
			where TelementList : Meldanix.Public.ServiceObject, ICompatibleElementList, new()
		{
			TelementList list = new TelementList();
			list.Initialize(session, "");

			foreach (KeysetData result in results)
			{
				Telement kwrElem = new Telement();
				kwrElem.Initialize(session, "KeysetElementCollection");
				list.Add(kwrElem);

				TelementList kwList = new TelementList();
				kwList.Initialize(session, "Keyword");

				foreach (KeysetValue keywordRecord in result.KeysetValues)
				{
					// With includeHidden false docType must be non-null, since it is dereferenced
					// for every keyword value.
					if (includeHidden || !docType.IsKeywordTypeHiddenForSession(session, keywordRecord.KeywordType))
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, keywordRecord, kwList);
					}
				}
				// The nested keyword list is attached even when every value was filtered out, so
				// each keyset still yields an element.
				kwrElem.Properties.Add("KeywordElementCollection", kwList);
			}
			// Parse the list items to a string and return them.
			return createString(list);
		}

		private static Regex _regex;
		private static Dictionary<string, Dictionary<string, ElementProvider>> _providers = new Dictionary<string, Dictionary<string, ElementProvider>>(StringComparer.InvariantCultureIgnoreCase);
	}
}
