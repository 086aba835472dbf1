/*
 * Rebuilds a query from saved XML and runs it, returning the results as generic elements. LoadXML
 * walks a QueryToken document in order. The QueryItem element picks which GenericQuery subclass to
 * create. The later QueryCategories, QueryConstraints, QueryKeywords and QuerySortItems sections
 * feed that query through its AddCategoryItem, LoadConstraint, AddKeyword, AddKeywordRecord and
 * LoadSortItemFromXML methods, and a QueryHistoryItem replaces the query with one taken from the
 * session's history. Each section loader advances the shared XmlReader up to its own closing tag,
 * so the outer loop resumes after that section. Execute, ExecuteCount and ExecuteExternalTextQuery
 * then run whatever query the last load left in place.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

using Meldanix;
using Meldanix.Keywords;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using Meldanix.Types;
using Meldanix.Core.Text;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Telement and TelementList are the element and list types that results are produced as. Both
	/// must be reference types with a public parameterless constructor.
	/// </summary>
	public class ElementQuery<Telement,TelementList>
		where Telement : class, ICompatibleElement, new()
		where TelementList : class, ICompatibleElementList, new()
	{
		private Session _session;
		private GenericQuery<Telement, TelementList> _query;
		private bool _isFolderDocumentsQuery;
		private KeyQueryType _keywordQueryType = KeyQueryType.Equality;

		/// <summary>
		/// Constructor default for a new query
		/// </summary>
		public ElementQuery(Session session)
		{
            Guard.VerifyArgumentNotNull(session, "Session");
			_session = session;
		}

		internal ElementQuery(Session session, GenericQuery<Telement, TelementList> query)
		{
			// Takes a query that is already built and skips the session guard.
			// ElementQueryUtility.Convert uses it to wrap an existing DocumentQuery.
			_session = session;
			_query = query;
		}

		internal GenericQuery<Telement, TelementList> Query
		{
			get
			{
				// Null until LoadXML reads a QueryItem or a usable QueryHistoryItem, unless the
				// internal constructor supplied a query.
				return _query;
			}
		}

		/// <summary>
		/// Loads the query information via xml stored from a previous query
		/// </summary>
		/// <param name="xml">Xml that previously was save from a query</param>
		public void LoadXML(string xml)
		{
			// clean out any existing _query
			_query = null;
			// Resetting here means a second LoadXML call starts from Equality even if the previous
			// XML was a folder query. The folder-documents flag is not cleared here; it is cleared
			// when its constraints section is read.
			_keywordQueryType = KeyQueryType.Equality;

			// Null or empty XML returns at once and leaves Query null.
			if (string.IsNullOrEmpty(xml))
				return;

            using ( XmlTextReader xReader = new XmlTextReader(new StringReader(xml)) )
            {
                // A DOCTYPE in the saved XML is skipped instead of being processed.
                xReader.DtdProcessing = DtdProcessing.Ignore;

                // The first node read must be the QueryToken start tag itself. A leading XML
                // declaration or whitespace node would have a different LocalName and trip the
                // check below.
                xReader.Read();

                // An empty <QueryToken/> ends the load with Query still null.
                if ( xReader.IsEmptyElement )
                    return;

                //verify start is a QueryToken
                if ( ! string.Equals(xReader.LocalName, "QueryToken", StringComparison.OrdinalIgnoreCase) )
                    throw new System.InvalidOperationException("xml node is not of type QueryToken, it is type: " + xReader.LocalName);

                // Section loaders leave the reader on their closing tag, so the next Read here
                // moves past the whole section. Element names that processXMLElement does not
                // recognise, such as QueryToken itself, fall through without effect.
                do
                {
                    switch ( xReader.NodeType )
                    {
                        case XmlNodeType.Element:
                            processXMLElement(xReader);
                            break;
                        case XmlNodeType.EndElement:
                            //done
                            break;
                        default:
                            break;
                    }
                }
                while ( xReader.Read() );
            }
		}

		private void processXMLElement(XmlReader reader)
		{
			// IsStartElement moves to content and compares the element name case-sensitively,
			// while the NAME values below are matched case-insensitively.
			if ( reader.IsStartElement("QueryItem") )
			{
				// A QueryItem without a NAME attribute is skipped, which leaves any earlier query
				// in place.
				if ( !reader.MoveToAttribute("NAME") )
					return;

				// QueryItem must come before the other sections, because they call into _query.
				// The five document-like kinds all create a DocumentGenericQuery. For example,
				// NAME="Folder" creates a FolderGenericQuery and switches keyword matching to
				// Contains for every QueryKeyword and QueryRecord read later.
				switch(reader.Value.ToLowerInvariant())
				{
					case "document":
					case "note":
					case "workflowqueuedocuments":
					case "envelopedocuments":
					case "documentcrossreference":
						_query = new DocumentGenericQuery<Telement, TelementList>(_session);
						break;
					case "folderdocuments":
						// The flag routes the next QueryConstraints section to the folder loader.
						_isFolderDocumentsQuery = true;
						_query = new DocumentGenericQuery<Telement, TelementList>(_session);
						break;
					case "folder":
						_query = new FolderGenericQuery<Telement, TelementList>(_session);
						_keywordQueryType = KeyQueryType.Contains;
						break;
					case "keyword":
						_query = new KeywordGenericQuery<Telement, TelementList>(_session);
						break;
					case "batch":
						_query = new BatchGenericQuery<Telement, TelementList>(_session);
						break;
					case "externaltext":
						_query = new ExternalTextGenericQuery<Telement, TelementList>(_session);
						break;
					case "queryhistory":
						_query = new QueryHistoryGenericQuery<Telement, TelementList>(_session);
						break;
					default:
						throw new InvalidOperationException("Invalid QueryItem: " + reader.Value);
				}
			}
			else if ( reader.IsStartElement("QueryCategories") )
			{
				loadCategoriesFromXML(reader);
			}
			else if ( reader.IsStartElement("QueryConstraints") )
			{
				//FolderDocumentsQueryItem has foldertype constraint
				if ( !_isFolderDocumentsQuery )
					loadQueryConstraintsFromXML(reader);
				else
					loadQueryConstraintsFromXMLForFolder(reader);
			}
			else if ( reader.IsStartElement("QueryKeywords") )
			{
				loadQueryKeywordsFromXML(reader);
			}
			else if ( reader.IsStartElement("QuerySortItems") )
			{
				loadQuerySortItemsFromXML(reader);
			}
			else if ( reader.IsStartElement("QueryHistoryItem") )
			{
				// A QueryHistoryItem replaces the query with one taken from history, discarding
				// whatever QueryItem chose.
				loadQueryHistoryItemFromXML(reader);
			}
		}

		private void loadCategoriesFromXML(XmlReader reader)
		{
			// <QueryCategories/> adds nothing. Otherwise the loop reads node by node until the
			// matching QueryCategories end tag.
			if ( reader.IsEmptyElement )
				return;

			do
			{
				// Each QueryObject inside a QueryCategory becomes one AddCategoryItem call with
				// the category's NAME. For example, <QueryCategory
				// NAME="DocumentType"><QueryObject ID="42" NAME="Invoice"/></QueryCategory> yields
				// AddCategoryItem("DocumentType", 42, "Invoice").
				if ( reader.IsStartElement("QueryCategory") )
				{
					string categoryName = reader.GetAttribute("NAME");
					// An empty <QueryCategory/> skips the inner loop, so the Read at the bottom
					// moves straight to the next category.
					bool isEmptyCategory = reader.IsEmptyElement;
					if ( !isEmptyCategory )
						reader.Read();

					while ( !isEmptyCategory && ( reader.NodeType != XmlNodeType.EndElement ||
						!string.Equals(reader.LocalName, "QueryCategory", StringComparison.OrdinalIgnoreCase) ) )
					{
						if ( reader.IsStartElement("QueryObject") )
						{
							string idString = reader.GetAttribute("ID");
							string name = reader.GetAttribute("NAME");
							long? id = null;

							// A missing or empty ID passes null, so the query falls back to the
							// name. A non-numeric ID makes Convert.ToInt64 throw FormatException.
							if ( !string.IsNullOrEmpty(idString) )
								id = Convert.ToInt64(idString);

							_query.AddCategoryItem(categoryName, id, name);
						}
						reader.Read();
					}
				}
				reader.Read();
			}
			while ( reader.NodeType != XmlNodeType.EndElement ||
				!string.Equals(reader.LocalName, "QueryCategories", StringComparison.OrdinalIgnoreCase) );
		}

		private void loadQueryConstraintsFromXMLForFolder(XmlReader reader)
		{
			// Clearing the flag first means only this one constraints section gets the folder
			// handling.
			_isFolderDocumentsQuery = false; //reset for next loadXML call

			if ( reader.IsEmptyElement )
				return;

			// ReadString in the body leaves the reader on the QueryConstraint end tag, and the
			// Read at the bottom then moves to the next sibling. The loop stops at the
			// QueryConstraints end tag.
			do
			{
				if ( reader.IsStartElement("QueryConstraint") )
				{
					//get name attribute
					string attribName = reader.GetAttribute("NAME");

					//get entire element string ... for paryial text, this contains enitity encoded null ('\ff')
					string attribValue = reader.ReadString();

					//any named constraint with a value is loaded as the folderid
					if ( !string.IsNullOrEmpty(attribName) && !string.IsNullOrEmpty(attribValue) )
					{
						// The constraint's NAME is not checked, so several valued constraints each
						// call LoadConstraint with "folderid" in turn.
						_query.LoadConstraint("folderid", attribValue);
					}
				}
				//Next node
				reader.Read();
			}
			while ( reader.NodeType != XmlNodeType.EndElement ||
					!string.Equals(reader.LocalName, "QueryConstraints", StringComparison.OrdinalIgnoreCase) );
		}

		private void loadQueryConstraintsFromXML(XmlReader reader)
		{
			if ( reader.IsEmptyElement )
				return;

			do
			{
				if ( reader.IsStartElement("QueryConstraint") )
				{
					//get name attribute
					string attribName = reader.GetAttribute("NAME");

					//get entire element string ... for paryial text, this contains enitity encoded null ('\ff')
					string attribValue = reader.ReadString();

					//for each of the valid constraint types
					//VALUE => username || userid || datefrom || dateto || lastmodified || partialtext ||
					//			foldername || foldertypename || foldertype || folderid ||
					//			mimetype || fileformat ||
					//			crossrefstate ||
					//			foldersearch || documenttitle || createdby ||
					//			sepcurrentlyownedby
					if ( ( !string.IsNullOrEmpty(attribName) && !string.IsNullOrEmpty(attribValue) ) || string.Compare(attribName, "NoteText", true, CultureInfo.InvariantCulture) == 0 )
					{
						// Empty values are dropped, except for NoteText (matched
						// case-insensitively), which is passed even when empty. For example,
						// <QueryConstraint NAME="NoteText"/> calls LoadConstraint("NoteText", "").
						_query.LoadConstraint(attribName,attribValue);
					}
				}
				//Next node
				reader.Read();
			}
			while ( reader.NodeType != XmlNodeType.EndElement || string.Compare(reader.LocalName, "QueryConstraints", true, CultureInfo.InvariantCulture) != 0 );
		}

		private void loadQueryKeywordsFromXML(XmlReader reader)
		{
			if ( reader.IsEmptyElement )
				return;

			do
			{
				// A standalone QueryKeyword goes straight into the query. A keyword whose type
				// cannot be found comes back null and is dropped.
				if ( reader.IsStartElement("QueryKeyword") )
				{
					QueryKeyword qk = getQueryKeywordFromXMLElement(reader);
					if ( qk != null )
						_query.AddKeyword(qk);
				}
				else if ( reader.IsStartElement("QueryRecord") )
				{
					// A QueryRecord groups keywords. ID is preferred over NAME, and a non-numeric
					// ID or a missing pair leaves no record. Each record carries the keyword match
					// type current at load time.
					QueryRecord qr = null;
					string attribString = reader.GetAttribute("ID");
					if ( string.IsNullOrEmpty(attribString) )
					{
						attribString = reader.GetAttribute("NAME");
						if ( !string.IsNullOrEmpty(attribString) )
							qr = new QueryRecord(_session, attribString, _keywordQueryType);
					}
					else
					{
						long recordID = 0;
						if ( long.TryParse(attribString, out recordID) )
							qr = new QueryRecord(_session, recordID, _keywordQueryType);
					}

					if ( qr != null )
					{
						// CONNECTOR is matched case-insensitively against AND, OR and TO. Any
						// other value leaves the record's default relation.
						string relation = reader.GetAttribute("CONNECTOR");
						if ( !string.IsNullOrEmpty(relation) )
						{
							if ( string.Compare(relation, "AND", true, CultureInfo.InvariantCulture) == 0 )
								qr.Relation = KeywordRelation.And;
							else if ( string.Compare(relation, "OR", true, CultureInfo.InvariantCulture) == 0 )
								qr.Relation = KeywordRelation.Or;
							else if ( string.Compare(relation, "TO", true, CultureInfo.InvariantCulture) == 0 )
								qr.Relation = KeywordRelation.To;
						}

						// Moves past the QueryRecord start tag and collects the nested
						// QueryKeyword elements until the QueryRecord end tag.
						reader.Read();
						while ( reader.NodeType != XmlNodeType.EndElement ||
							string.Compare(reader.LocalName, "QueryRecord", true, CultureInfo.InvariantCulture) != 0 )
						{
							if ( reader.IsStartElement("QueryKeyword") )
							{
								QueryKeyword qk = getQueryKeywordFromXMLElement(reader);
								if ( qk != null )
									qr.AddKeyword(qk);
							}
							reader.Read();
						}

						// A record in which no keyword resolved is not added to the query.
						if ( qr.Keywords.Count > 0 )
							_query.AddKeywordRecord(qr);
					}
				}
				reader.Read();
			}
			while ( reader.NodeType != XmlNodeType.EndElement ||
				string.Compare(reader.LocalName, "QueryKeywords", true, CultureInfo.InvariantCulture) != 0 );
		}

		private QueryKeyword getQueryKeywordFromXMLElement(XmlReader reader)
		{
			// A missing or unrecognised OPERATOR keeps Equal. The symbols are compared exactly, so
			// for example ">=" gives GreaterOrEqual.
			KeywordOperator oper = KeywordOperator.Equal;
			string operString = reader.GetAttribute("OPERATOR");
			if ( !string.IsNullOrEmpty(operString) )
			{
				if ( string.Compare(operString, "=") == 0 )
					oper = KeywordOperator.Equal;
				else if ( string.Compare(operString, ">") == 0 )
					oper = KeywordOperator.Greater;
				else if ( string.Compare(operString, ">=") == 0 )
					oper = KeywordOperator.GreaterOrEqual;
				else if ( string.Compare(operString, "<") == 0 )
					oper = KeywordOperator.Less;
				else if ( string.Compare(operString, "<=") == 0 )
					oper = KeywordOperator.LessOrEqual;
				else if ( string.Compare(operString, "<>") == 0 )
					oper = KeywordOperator.NotEqual;
				else if ( string.Compare(operString, "\" \"") == 0 )
					oper = KeywordOperator.Empty;
			}

			// A missing or unrecognised CONNECTOR keeps And.
			KeywordRelation relation = KeywordRelation.And;
			string relationString = reader.GetAttribute("CONNECTOR");
			if ( !string.IsNullOrEmpty(relationString) )
			{
				if ( string.Compare(relationString, "AND", true, CultureInfo.InvariantCulture) == 0 )
					relation = KeywordRelation.And;
				else if ( string.Compare(relationString, "OR", true, CultureInfo.InvariantCulture) == 0 )
					relation = KeywordRelation.Or;
				else if ( string.Compare(relationString, "TO", true, CultureInfo.InvariantCulture) == 0 )
					relation = KeywordRelation.To;
			}

			// The keyword type is looked up among the session data source's types, by ID first and
			// otherwise by NAME. An unparseable ID or no match makes the method return null.
			KeywordType kt = null;
			string attribValue = reader.GetAttribute("ID");
			if ( string.IsNullOrEmpty(attribValue) )
			{
				attribValue = reader.GetAttribute("NAME");
				if ( !string.IsNullOrEmpty(attribValue) )
					kt = KeywordType.GetKeywordTypes(_session.DataSourceName).Find(attribValue);
			}
			else
			{
				long keywordId = 0;
				if ( long.TryParse(attribValue, out keywordId) )
					kt = KeywordType.GetKeywordTypes(_session.DataSourceName).Find(keywordId);
			}

			if ( kt != null )
			{
				// Trace: <QueryKeyword ID="105" OPERATOR="&gt;=" CONNECTOR="or">100</QueryKeyword>
				// resolves type 105, with operator GreaterOrEqual and relation Or, and then takes
				// the value "100" from the text node that follows.
				Meldanix.Common.Core.Keywords.Keyword keyword = kt.CreateKeyword(_session);

				//Try for CurrencyType
				if ( kt.DataType == KeywordDataType.Currency )
				{
					// Only currency keywords read CURRENCYFORMAT, which is taken as a numeric
					// format ID. A non-numeric value makes Convert.ToInt64 throw.
					string currencyFormat = reader.GetAttribute("CURRENCYFORMAT");

					if ( !string.IsNullOrEmpty(currencyFormat) )
						keyword.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)_session.CurrencyFormatProvider.GetCurrencyFormatByID(Convert.ToInt64(currencyFormat));
				}
				//move passed XML attributes
				reader.Read();

				//Check for value
				if ( !( reader.NodeType == XmlNodeType.EndElement && string.Compare(reader.LocalName, "KeywordRelation", true, CultureInfo.InvariantCulture) == 0 ) )
					keyword.SetLocalizedString(reader.Value);

				// The reader is left on the node after the start tag, usually the value text, and
				// the caller's next Read continues from there.
				return new QueryKeyword(_session, keyword, oper, relation, _keywordQueryType);
			}

			return null;
		}

		private void loadQuerySortItemsFromXML(XmlReader reader)
		{
			// An empty <QuerySortItems/> adds nothing. Each QuerySortItem is handed to the query
			// with the reader positioned on it.
			if ( reader.IsEmptyElement )
				return;

			do
			{
				if ( reader.IsStartElement("QuerySortItem") )
				{
					_query.LoadSortItemFromXML(reader);
				}
				reader.Read();
			}
			while ( reader.NodeType != XmlNodeType.EndElement ||
				string.Compare(reader.LocalName, "QuerySortItems", true, CultureInfo.InvariantCulture) != 0 );
		}

		private void loadQueryHistoryItemFromXML(XmlReader reader)
		{
			// The text content must be an integer, or ReadContentAsInt throws.
			reader.Read(); //move to value

			int queryHistoryID = reader.ReadContentAsInt();
			if ( queryHistoryID >= 0)
			{
				DocumentQueryList list = QueryHistory.GetDocumentQueryHistory(_session);
				// The ID is an index into the history list. A negative or out-of-range index keeps
				// the current query; for example, with three entries ID 2 loads the last one and
				// ID 3 changes nothing.
				if ( list.Count > queryHistoryID )
				{
					_query = new DocumentGenericQuery<Telement, TelementList>(list[queryHistoryID]);
				}
			}
		}

		public ElementResults<Telement, TelementList> Execute()
		{
			// Needs a query loaded by LoadXML or given to the internal constructor.
			return new ElementResults<Telement, TelementList>(_query.Execute());
		}

		public long ExecuteCount()
		{
			return _query.ExecuteCount();
		}

		public Meldanix.Core.Text.ExternalTextQueryResults ExecuteExternalTextQuery(TextSearchProperties props)
		{
			// Only a DocumentGenericQuery can be used here. Its DocumentQuery is run, and those
			// results are combined with the text search properties.
			DocumentGenericQuery<Telement, TelementList> docQuery = _query as DocumentGenericQuery<Telement, TelementList>;

			if (docQuery == null)
				throw new InvalidOperationException("Only Document Query supports this operation");

			return new Meldanix.Core.Text.ExternalTextQueryResults(this._session, docQuery.DocumentQuery.Execute(), props);
		}
	}
}
