/*
 * Holds the content of a template fragment as a list of composite nodes and fills its placeholders
 * with data. The constructor records the parent document, and that assignment also extracts the
 * document's images and main part. Compose walks PlaceholderNodeList and looks up each node's
 * PlaceholderData by local ID. It sends the data to a handler chosen by content kind, then
 * RebuildFragment regenerates the node list from OriginalSource. RebuildFragment also runs partway
 * through Compose when repeating placeholders were expanded, and in that case it refreshes the
 * placeholder nodes. A fragment is composed once, except a scoped repeater: each call attaches its
 * scope to the data and composes it again.
 */
#region Using Directives

using Meldanix.Common.Diagnostics;
using Meldanix.DocumentComposition.Core.Exceptions;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Shared;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

using static Meldanix.DocumentComposition.Core.Modules.Module;
using SectionProperties = DocumentFormat.OpenXml.Wordprocessing.SectionProperties;
using TableCell = DocumentFormat.OpenXml.Wordprocessing.TableCell;
using TableCellProperties = DocumentFormat.OpenXml.Wordprocessing.TableCellProperties;
using Column = DocumentFormat.OpenXml.Wordprocessing.Column;
using static Meldanix.DocumentComposition.Core.Composer.OpenXMLTools;
using DocumentFormat.OpenXml.ExtendedProperties;
using Microsoft.Extensions.Logging;
using Meldanix.DocumentComposition.Composer;
using Meldanix.DocumentComposition.Core.ComponentHelpers;

#endregion // Using Directives

namespace Meldanix.DocumentComposition.Core.Composer
{
	/// <summary>
	/// Derives from List&lt;CompositeNode&gt;, so Count, Clear and Add act directly on the
	/// fragment's content, and RebuildFragment swaps the whole list in place.
	/// </summary>
	public class Fragment : List<CompositeNode>
	{
		private WordprocessingDocument _parentDocument;
		/// <summary>
		/// Set after the first Compose of a non-repeater; together with an empty list it makes
		/// later Compose calls return early.
		/// </summary>
		private bool _composed;


		internal Fragment(WordprocessingDocument parentDocument, Styles documentStyles, Numbering documentNumbering, bool rebuild, bool collapseEmptyPlaceholders)
		{
			CollapseEmptyPlaceholders = collapseEmptyPlaceholders;
			ParentWordprocessingDocument = parentDocument;
			ParentDocumentStyles = documentStyles;
			ParentDocumentNumbering = documentNumbering;
			IsRebuild = rebuild;
		}

		/// <summary>
		/// Gives -1 when the fragment is empty.
		/// </summary>
		public int LastIndex
		{
			get { return Count - 1; }
		}

		/// <summary>
		/// Element the fragment is regenerated from in RebuildFragment, which takes the table-row
		/// path when this is a table row.
		/// </summary>
		public OpenXmlElement OriginalSource
		{
			get;
			set;
		}

		public WordprocessingDocument ParentWordprocessingDocument
		{
			get
			{
				return _parentDocument;
			}
			// Assigning the document also runs ProcessParentDocument, so ImageParts and
			// DocumentPart are filled as soon as the constructor sets it.
			private set
			{
				_parentDocument = value;
				ProcessParentDocument();
			}
		}

		public Styles ParentDocumentStyles
		{
			get;
			set;
		}

		public Numbering ParentDocumentNumbering
		{
			get;
			set;
		}


		public List<ImagePart> ImageParts
		{
			get;
			private set;
		}

		public OpenXmlPart DocumentPart
		{
			get;
			private set;
		}

		public PlaceholderNodeList PlaceholderNodeList
		{
			get;
			set;
		}

		public PlaceholderDataList PlaceholderDataList
		{
			get;
			set;
		}

		public RepeatingPlaceholderData ScopedRepeaterPlaceholderData
		{
			get;
			set;
		}

		/// <summary>
		/// A non-null scope makes Compose run even when already composed or empty, attach the scope
		/// to each placeholder's data, and never set _composed.
		/// </summary>
		public bool IsFragmentScopedRepeater
		{
			get { return ScopedRepeaterPlaceholderData != null; }
		}

		public bool IsRebuild
		{
			get;
			set;
		}

		/// <summary>
		/// When true, empty text or image values remove their placeholder instead of inserting
		/// nothing, with table cells handled so a cell remains.
		/// </summary>
		public bool CollapseEmptyPlaceholders
		{
			get;
			set;
		}

		/// <summary>
		/// Lookup used only for FragmentData content controls that have no PlaceholderData, indexed
		/// by the content control tag's Key.
		/// </summary>
		public AbstractFragmentDatasources.ILookup Datasource
		{
			get;
			internal set;
		}

		/// <summary>
		/// False for an empty fragment and for one made of exactly two nodes, a BookmarkStart
		/// followed by a BookmarkEnd, that wrap nothing.
		/// </summary>
		public bool HasContents
		{
			get
			{
				var firstNode = this.FirstOrDefault();
				var lastNode = this.LastOrDefault();

				return Count > 0
						&& !(
								Count == 2
								&& firstNode != null
								&& firstNode.DocumentNode != null
								&& firstNode.DocumentNode is BookmarkStart
								&& lastNode != null
								&& lastNode.DocumentNode != null
								&& lastNode.DocumentNode is BookmarkEnd);
			}
		}

		/// <summary>
		/// Adds a node constructed with true that carries the given paragraph properties and
		/// indentation.
		/// </summary>
		public void AddLineBreak(ParagraphProperties paragraphProperties, Indentation indentation)
		{
			Add(new CompositeNode(true) { ParagraphProperties = paragraphProperties, ParagraphIndentNode = indentation });
		}

		public void Compose(Styles styleXml, Numbering numberingXml, OpenXmlPart documentPart, bool parentPlaceholderIsExclusiveEdit, bool testing, Comments comments)
		{
			// Non-repeaters that are already composed or empty stop here; scoped repeaters go on
			// so each instance can be composed again.
			if (_composed || Count <= 0)
			{
				if (!IsFragmentScopedRepeater)
				{
					return;
				}
			}

			// When repeating placeholders were expanded, the fragment is rebuilt with refreshed
			// placeholder nodes so the loop below sees the new ones.
			if (OpenXMLTools.InsertRepeatingPlaceholders(PlaceholderDataList, PlaceholderNodeList, ScopedRepeaterPlaceholderData))
			{
				RebuildFragment(true);
			}

			foreach (PlaceholderNode placeholderNode in PlaceholderNodeList)
			{
				var placeholderData = PlaceholderDataList.FindPlaceholderByLocalID(placeholderNode.ID);

				// Each placeholder's data receives the repeater scope, and condition data is reset
				// so it is evaluated again for this instance.
				if (IsFragmentScopedRepeater && placeholderData != null)
				{
					placeholderData.ScopedRepeaterPlaceholderData = ScopedRepeaterPlaceholderData;

					(placeholderData as ConditionPlaceholderData)?.Reset();
				}

				if (placeholderData != null)
				{
					// Form field insertion needs all three: form fields allowed on the main
					// template, an exclusive-edit field, and a parent placeholder that is not
					// itself exclusive edit.
					placeholderNode.IsInsertAsFormField = PlaceholderDataList.IsAllowFormFieldsOnMainTemplate &&
						placeholderData.Field.TemplateFieldFormat.IsExclusiveEdit &&
						!parentPlaceholderIsExclusiveEdit;
					// A required placeholder without a value throws only on a fragment already
					// marked composed.
					if (_composed && placeholderData.Required && !placeholderData.HasValue)
					{
						throw new RequiredPlaceholderHasNoValueException(placeholderData);
					}

					// The repeating-table content control itself gets no handler; its table is
					// consumed through the matching instance node below.
					if (!placeholderNode.IsRepeatingTableContentControl())
					{
						// The order of checks sets priority: repeating table instance, table,
						// base64 image, plain text (barcode or text), then formatted text. Data
						// matching none is left untouched.
						if (placeholderNode.IsRepeatingTableInstance())
						{
							// The content control with the same ID supplies the table; when none
							// exists, both tableNode and autoGenPlaceholder are null.
							var autoGenPlaceholder = PlaceholderNodeList.FirstOrDefault(p => p.ID == placeholderNode.ID && p.IsRepeatingTableContentControl());

							var tableNode = autoGenPlaceholder?.OpenXmlNode.GetFirstChild<SdtContentBlock>()?.GetFirstChild<Table>();

							ProcessRepeatingTable(placeholderNode, tableNode, autoGenPlaceholder);
						}
						else if (placeholderData.IsTable)
						{
							ProcessTable(placeholderNode, placeholderData);
						}
						else if (placeholderData.IsBase64Image)
						{
							ProcessBase64Image(placeholderNode, placeholderData, documentPart, testing);
						}
						else if (placeholderData.PlaceholderContents == PlaceholderContents.PlainText)
						{
							if (placeholderData.IsBarcode)
							{
								Utility.ProcessBarcode(placeholderNode, placeholderData, documentPart, testing, null);
							}
							else
							{
								ProcessPlainText(placeholderNode, GetPlainText(placeholderData), testing);
							}
						}
						else if (placeholderData.PlaceholderContents == PlaceholderContents.FormattedText)
						{
							ProcessFormattedText(placeholderNode, placeholderData, styleXml, numberingXml, testing);
						}

						// In testing mode each handled placeholder also gets a diagnostic comment.
						if (testing)
						{
							Utility.ProcessComment(comments, placeholderData);
						}
					}

				}
				else
				{
					// Without PlaceholderData only FragmentData content controls are filled, with
					// text from Datasource; other nodes are left as they are.
					if (placeholderNode.ContentControlType == Common.Core.DocumentComposition.ContentControlType.FragmentData)
					{
						ProcessPlainText(placeholderNode, GetPlainTextFromFragmentData(placeholderNode), testing);
					}
				}
			}

			// Once all placeholders are handled, the data list is registered for indexing and the
			// nodes are regenerated from OriginalSource.
			Module.AddPlaceholdersToIndexingList(PlaceholderDataList);
			RebuildFragment();

			if (!IsFragmentScopedRepeater)
			{
				_composed = true;
			}
		}

		/// <summary>
		/// Builds a new fragment from OriginalSource using the style and numbering maps of the
		/// current first node, or null maps when the list is empty. On success it copies the nodes
		/// and ImageParts into this fragment and returns true.
		/// </summary>
		public bool RebuildFragment(bool refreshPlaceholderNodes = false)
		{
			var rowStyleMap = Count > 0 ? this[0].StylePartNodes : null;
			var rowNumberingMap = Count > 0 ? this[0].NumberingPartNodes : null;
			Fragment rebuiltFragment;

			var hyperlinkPartRelationships = ParentWordprocessingDocument.MainDocumentPart.HyperlinkRelationships;

			try
			{
				if (OriginalSource.IsTableRow())
				{
					rebuiltFragment = OpenXMLTools.CreateRepeatingTableRowFragment(OriginalSource, rowStyleMap, rowNumberingMap, PlaceholderDataList, ParentWordprocessingDocument, true, false);
				}
				else
				{
					rebuiltFragment = OpenXMLTools.CreateFragment(
						OriginalSource,
						rowStyleMap,
						rowNumberingMap,
						PlaceholderDataList,
						ParentWordprocessingDocument,
						hyperlinkPartRelationships,
						rebuild: true,
						false);
				}
			}
			catch
			{
				// Any build failure is reported as false; the current nodes, images and
				// placeholder list stay as they were.
				return false;
			}

			Clear();

			foreach (CompositeNode node in rebuiltFragment)
			{
				Add(node);
			}

			this.ImageParts = rebuiltFragment.ImageParts;

			// Placeholder nodes are re-read from the rebuilt nodes when asked, and always for
			// scoped repeaters, whose nodes change per instance.
			if (refreshPlaceholderNodes || IsFragmentScopedRepeater)
			{
				this.PlaceholderNodeList = OpenXMLTools.GetPlaceholderNodes(rebuiltFragment);
			}

			return true;
		}

		private void ProcessParentDocument()
		{
			this.ImageParts = OpenXMLTools.ExtractImages(ParentWordprocessingDocument);
			this.DocumentPart = ParentWordprocessingDocument.MainDocumentPart;
		}

		/// <summary>
		/// Three cases: an empty SdtCell with collapsing on is swapped for a plain cell, any other
		/// empty non-table-cell placeholder with collapsing on is deleted, and everything else gets
		/// the text inserted.
		/// </summary>
		private void ProcessPlainText(PlaceholderNode placeholderNode, string text, bool testing)
		{
			if (this.CollapseEmptyPlaceholders && string.IsNullOrEmpty(text) && placeholderNode.OpenXmlNode is SdtCell)
			{
				// The first TableCell inside the content control is reused with every Text set to
				// the empty value; without one, a new cell holding an empty paragraph is used.
				if (!placeholderNode.OpenXmlNode.Descendants<TableCell>().TryGetFirstItem(out var tableCell))
				{
					tableCell = new TableCell();
					tableCell.AppendChild(new Paragraph());
				}
				else
				{
					var texts = tableCell.Descendants<Text>();

					foreach (Text t in texts)
					{
						t.Text = text;
					}
				}

				// A copy of the cell is appended to the placeholder's parent before the content
				// control is deleted, so a cell remains there.
				placeholderNode.Parent.AppendChild(tableCell.Clone() as TableCell);
				DeletePlaceholder(placeholderNode);
			}
			else if (CollapseEmptyPlaceholders && string.IsNullOrEmpty(text) && !placeholderNode.IsTableCell)
			{
				DeletePlaceholder(placeholderNode);
			}
			else
			{
				// Reached for non-empty text, when collapsing is off, or for an empty table-cell
				// placeholder that is not an SdtCell.
				InsertPlainText(placeholderNode, text, testing);
			}
		}

		/// <summary>
		/// Throws ArgumentException for data that is not plain text. A missing required value
		/// propagates, any other error from Value gives string.Empty, and a non-string value gives
		/// null.
		/// </summary>
		private static string GetPlainText(PlaceholderData placeholderData)
		{
			if (placeholderData.PlaceholderContents != PlaceholderContents.PlainText)
			{
				throw new ArgumentException("The placeholderData does not contain plain text.");
			}

			string text = string.Empty;

			try
			{
				text = placeholderData.Value as string;
			}
			catch (RequiredPlaceholderHasNoValueException)
			{
				throw;
			}
			catch (Exception) { }

			return text;
		}

		/// <summary>
		/// A datasource value that is not a string becomes null here.
		/// </summary>
		private string GetPlainTextFromFragmentData(PlaceholderNode node)
		{
			return GetFormattedTextFromFragmentData(node) as string;
		}

		/// <summary>
		/// Returns string.Empty when there is no datasource, which is only logged at trace level,
		/// or when the tag has no key; otherwise it returns whatever Datasource gives for the key.
		/// </summary>
		private object GetFormattedTextFromFragmentData(PlaceholderNode node)
		{
			object value = string.Empty;

			if (Datasource == null)
			{
				Logger.ILogger.LogWithProfile(LogLevel.Trace,
					"Document Composition",
					"Attempting to expand a fragment data object with no data source. This is probably a configuration error.");
			}
			else
			{
				var tag = Utility.CreateContentControlTag(node.OpenXmlNode);

				if (tag.Key.IsNotNullOrEmpty())
				{
					value = Datasource[tag.Key];
				}
			}

			return value;
		}

		/// <summary>
		/// MatchDestinationStyle inserts the content as plain text so the destination's styles
		/// apply; otherwise the source formatting is inserted.
		/// </summary>
		private void ProcessFormattedText(PlaceholderNode placeholderNode, PlaceholderData placeholderData, Styles styleXml, Numbering numberingXml, bool testing)
		{
			if (placeholderData.MatchDestinationStyle)
			{
				OpenXMLTools.InsertFragmentAsPlainText(placeholderNode, styleXml, numberingXml, placeholderData, DocumentPart, testing);
			}
			else
			{
				OpenXMLTools.InsertFormattedText(placeholderNode, styleXml, numberingXml, placeholderData, DocumentPart, testing);
			}
		}

		/// <summary>
		/// Condition data goes to InsertNewTable, all other table data to InsertTable.
		/// </summary>
		private void ProcessTable(PlaceholderNode placeholderNode, PlaceholderData placeholderData)
		{
			if (placeholderData is ConditionPlaceholderData)
			{
				OpenXMLTools.InsertNewTable(placeholderNode, placeholderData);
			}
			else
			{
				OpenXMLTools.InsertTable(placeholderNode, placeholderData);
			}
		}

		private void ProcessRepeatingTable(PlaceholderNode placeholderNode, Table tableNode, PlaceholderNode autoGenPlaceholder)
		{
			OpenXMLTools.InsertRepeatingTable(placeholderNode, tableNode);

			OpenXMLTools.DeletePlaceholder(autoGenPlaceholder);

		}

		/// <summary>
		/// Unlike GetPlainText, any error reading Value is logged with the placeholder name and
		/// rethrown.
		/// </summary>
		private void ProcessBase64Image(PlaceholderNode placeholderNode, PlaceholderData placeholderData, OpenXmlPart documentPart, bool testing)
		{
			string value = string.Empty;

			try
			{
				value = placeholderData.Value as string;
			}
			catch (RequiredPlaceholderHasNoValueException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", "There was an error while retrieving image data for placeholder: {PlaceholderName}", placeholderData.Name);
				Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", ex, null);
				throw;
			}

			// With collapsing on and no image data, a table cell gets empty text so the cell
			// stays, and any other placeholder is deleted.
			if (CollapseEmptyPlaceholders && value.IsNullOrEmpty())
			{
				if (placeholderNode.IsTableCell)
				{
					InsertPlainText(placeholderNode, string.Empty, testing);
				}
				else
				{
					DeletePlaceholder(placeholderNode);
				}
			}
			else
			{
				InsertBase64Image(placeholderNode, value, documentPart);
			}
		}
	}
}
