/*
 * Turns report template text into a tree of blocks and resolves values while that tree executes.
 * Load scans the text for "<<...>>" macros. Text between macros becomes plain-text children. Each
 * macro is classified by getMacroType and built by CreateTemplateBlock, and block-oriented macros
 * are loaded recursively up to their matching <<end>>. At run time Execute runs the children in
 * order against a source object; they read values through ResolveMetadataValue, look up variables
 * up the parent chain to the shared ReportProcessor, and format results with
 * FormatToSpecification. Filter helpers build and run filter queries, including grouped count/sum
 * SQL for charts.
 */
using System;
using System.IO;
using System.Web;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Configuration;

using Meldanix;
using Meldanix.Localization;
using Meldanix.Data;
using Meldanix.WorkView;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Core.Data;


using Meldanix.WorkView.Core.FilterQuery;

using Meldanix.Data.Legacy;

using DateTime = System.DateTime;


namespace Meldanix.WorkView.Core.ReportProcessor
{
	/// <summary>
	/// Base node of the parsed template tree. It holds the ordered child blocks, a local variable
	/// scope and the macro text that produced it, plus scanning state used only while Load runs;
	/// subclasses chosen in CreateTemplateBlock supply their own Execute or parsing behaviour.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	internal class TemplateBlock
	{
		/// <summary>
		/// Keys are compared with InvariantCultureIgnoreCase, so "#Total" and "#total" reach the
		/// same entry, and AddVariable throws on a second variable whose name differs only in case.
		/// </summary>
		protected Dictionary<string, Variable> _variables = new Dictionary<string, Variable>( StringComparer.InvariantCultureIgnoreCase );
		/// <summary>
		/// Uses the default ordinal comparer, unlike _variables.
		/// </summary>
		protected Dictionary<string, AggregateVariable> _aggregates = new Dictionary<string, AggregateVariable>();
		/// <summary>
		/// Text after the macro's colon, trimmed by the three-argument constructor;
		/// parseForParameters and parseWhereClause read it.
		/// </summary>
		protected string _blockDetail = null;
		/// <summary>
		/// Full macro text between "&lt;&lt;" and "&gt;&gt;" with line breaks and tabs turned into
		/// spaces; Load assigns it after the block is created.
		/// </summary>
		protected string _macro = null;
		protected TemplateBlock _parent = null;
		/// <summary>
		/// Created lazily by addComponent. Load always adds at least the trailing plain-text block,
		/// so it is non-null once Load has run on this block.
		/// </summary>
		protected TemplateBlockList _components = null;
		/// <summary>
		/// Shared with every descendant: each child constructor copies it from its parent, so the
		/// whole tree uses one processor.
		/// </summary>
		protected ReportProcessor _rptProcessor = null;
		/// <summary>
		/// GetFilter caches the filter it resolves here, so later GetFilter calls on the same block
		/// return that filter whatever name they pass.
		/// </summary>
		protected object _loopObject = null;
		/// <summary>
		/// Set by executeFilter in count-only mode and read through GetIterationCount by blocks
		/// whose MaintainsDataCount is true.
		/// </summary>
		protected Int64 _iterationCount = 0;

        /// <summary>
        /// Lower-cased macro name before the colon, filled by parseForParameters.
        /// </summary>
        protected string _settingName = null;
        /// <summary>
        /// First quote-aware comma part of _blockDetail after parseForParameters; the whole trimmed
        /// detail until that split happens.
        /// </summary>
        protected string _settingValue = null;
        /// <summary>
        /// All quote-aware comma parts of _blockDetail; stays null when parseForParameters sees an
        /// empty detail.
        /// </summary>
        protected string[] _valueParts = null;
        private readonly IMacroStringManagerFactory _macroStringManagerFactory;

		//scanning machinery
		private string _dataMarkers = "@#%~(";	//preceding chars that indicates specific parse scheme
		/// <summary>
		/// Template text being scanned by Load; findMatchingEndTag and getMacroText index into it,
		/// so it must be set before they run.
		/// </summary>
		private string _sourceTemplate = null;
		/// <summary>
		/// Scan cursor into _sourceTemplate, always just past the last consumed macro or comment;
		/// reportMissMatch quotes it in its message.
		/// </summary>
		private Int32 _ixCurr = 0;
		/// <summary>
		/// Only stores the factory; the public constructors chain here and then set Type, parent
		/// and processor.
		/// </summary>
		private TemplateBlock(IMacroStringManagerFactory macroStringManagerFactory)
		{
			_macroStringManagerFactory = macroStringManagerFactory;
		}

		/// <summary>
		/// Used for plain text and for named blocks. The processor is inherited only when a parent
		/// is given; without one _rptProcessor stays null.
		/// </summary>
		internal TemplateBlock(IMacroStringManagerFactory macroStringManagerFactory, TemplateBlock parent = null, string text = "")
			: this(macroStringManagerFactory)
		{
			this.PlainText = text;
			this.Type = MacroType.PlainText;
			_parent = parent;
			if (parent != null)
			{
				_rptProcessor = parent._rptProcessor;
			}

			this.MaintainsDataCount = false;
		}

		/// <summary>
		/// Root constructor: a MainTemplate block that owns the processor reference every
		/// descendant inherits.
		/// </summary>
		internal TemplateBlock( IMacroStringManagerFactory macroStringManagerFactory, ReportProcessor processor )
			: this(macroStringManagerFactory)
		{
			this.Type = MacroType.MainTemplate;
			_rptProcessor = processor;
			this.MaintainsDataCount = false;
		}

		internal ReportProcessor ReportProcessor
		{
			get { return _rptProcessor; }
		}

		/// <summary>
		/// Returns the processor's current output buffer, so every block in the tree appends to the
		/// same StringBuilder in execution order.
		/// </summary>
		protected StringBuilder sbCurrent
		{
			get
			{
				return _rptProcessor.sbCurrent;
			}
		}

		/// <summary>
		/// Reads parent._macroStringManagerFactory in the constructor chain, so parent must not be
		/// null; the block detail is trimmed before it is stored.
		/// </summary>
		internal TemplateBlock(TemplateBlock parent, MacroType type, string blockDetail)
			: this(parent._macroStringManagerFactory)
		{
			this.Type = type;
			_blockDetail = blockDetail.Trim();
			_parent = parent;
			if (parent != null)
			{
				_rptProcessor = parent._rptProcessor;
			}

			this.MaintainsDataCount = false;
		}

		protected internal Dictionary<string, Variable> Variables
		{
			get { return _variables; }
		}

		internal string PlainText { get; set; }

		protected internal MacroType Type
		{
			get; protected set;
		}

		internal IfBlock CurrentIfBlock { get; set; }

		protected Int64 IterationCount
		{
			get { return _iterationCount; }
		}
		internal TemplateBlock Parent
		{
			get { return _parent; }
		}

		/// <summary>
		/// False after every constructor here; a block that sets it becomes the source of "#_count"
		/// for its descendants.
		/// </summary>
		internal bool MaintainsDataCount { get; set; }

		/// <summary>
		/// Walks up from this block to the nearest block with MaintainsDataCount set and returns
		/// its count. For example, a placeholder inside a counting filter block gets that filter's
		/// count; if no ancestor counts, the result is 0.
		/// </summary>
		protected Int64 GetIterationCount()
		{
			if (this.MaintainsDataCount)
			{
				return this.IterationCount;
			}
			else if (this.Parent != null)
			{
				return this.Parent.GetIterationCount();
			}

			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Default behaviour simply runs the children in order against the same source object;
		/// subclasses override it to iterate, test conditions or emit output.
		/// </summary>
		protected internal virtual void Execute( object sourceObject )
		{
			executeComponents( sourceObject );
		}

	    internal string BlockDetail
		{
			get { return _blockDetail; }
		}

		internal string SettingName
		{
			get { return _settingName; }
		}

        internal string[] ValueParts
        {
            get { return _valueParts; }
        }

		/// <summary>
		/// Returns only direct children of the given type, in order, and leaves _components
		/// unchanged.
		/// </summary>
		protected internal TemplateBlockList GetComponentsOfType( MacroType type )
		{
			TemplateBlockList ret = new TemplateBlockList();
			foreach( TemplateBlock comp in _components )
			{
				if( comp.Type == type )
				{
					ret.Add( comp );
				}
			}

			return ret;
		}
		/// <summary>
		/// Collects matches first and removes them in a second pass, because removing from
		/// _components while enumerating it would invalidate the enumerator.
		/// </summary>
		protected internal virtual TemplateBlockList ExtractComponentsOfType( MacroType type )
		{
			TemplateBlockList ret = new TemplateBlockList();
			foreach( TemplateBlock comp in _components )
			{
				if( comp.Type == type )
				{
					ret.Add( comp );
				}
			}

			foreach( TemplateBlock comp in ret )
			{
				_components.Remove( comp );
			}

			return ret;
		}

		/// <summary>
		/// A Totals child is preferred; Footer children are extracted only when no Totals child
		/// exists, so a block with both keeps its Footer in place.
		/// </summary>
		protected internal TemplateBlockList ExtractTotalOrFooterBlock()
		{
			TemplateBlockList ret = this.ExtractComponentsOfType( MacroType.Totals );
			if( ret.Count == 0 )
			{
				ret = this.ExtractComponentsOfType( MacroType.Footer );
			}

			return ret;
		}

		/// <summary>
		/// A block that never had children (_components null) executes as a no-op.
		/// </summary>
		protected void executeComponents( object sourceObject )
		{
			if( _components != null )
			{
				_components.Execute( sourceObject );
			}
		}


		/// <summary>
		/// Dictionary.Add throws on a duplicate name, and the comparison ignores case.
		/// </summary>
		internal void AddVariable( Variable var )
		{
			_variables.Add( var.Name, var );
		}

		/// <summary>
		/// Aggregates go into the same _variables map, so GetVariable finds them by name, and
		/// ResolveMetadataValue recognises them by their runtime type.
		/// </summary>
		internal void AddAggregate(AggregateVariable var )
		{
			_variables.Add(var.Name, var);
		}

       
		/// <summary>
		/// Names starting with '_' are processor-wide globals, created on first request, so they
		/// never come back null. Otherwise "name[index]" reads an element of an array variable, and
		/// a plain name is looked up locally, then up the parent chain, then in the processor. An
		/// empty name throws on the first-character check.
		/// </summary>
		internal Variable GetVariable( object sourceObject, string name, bool searchParent = true )
		{
			Variable ret = null;
			if (name[0] == '_')
			{
				ret = _rptProcessor.GetGlobalVariable(name);
				if (ret == null)
				{
					ret = _rptProcessor.AddVariable( new Variable( name ) );
				}
				return ret;
			}
            int ix = name.IndexOf('[');
			// Example: "scores[#i]" gives base "scores" and index text "#i"; if #i resolves to 2,
			// element 2 of the Variable[] held by "scores" is returned. A '[' at position 0 does
			// not count as array access.
			if( ix > 0 ) //this indicates variable-array element access
			{
                string idxString = name.Substring(0, ix).ToLower();
                string idx = getBetween(name, '[', ']');
                Int64 arrIdx = Convert.ToInt64(ResolveMetadataValue(sourceObject, idx));
                // If the base name is not local, ret stays null and the search continues in the
                // parent with the full bracketed name, where the element access is tried again.
                if (_variables.TryGetValue(idxString, out ret))
                {
                    Variable[] array = ret.Value as Variable[];
                    return array[arrIdx];
                }
			}
			else
			{
                _variables.TryGetValue(name, out ret);
			}

			if( ret == null )
			{
				if (searchParent)
				{
					if (_parent == null)
					{
						// Only the root asks the processor, and it passes false so the processor
						// lookup does not search any further.
						ret = _rptProcessor.GetVariable(name, false);
					}
					else
					{
						ret = _parent.GetVariable(sourceObject, name);
					}
				}
			}

			return ret;
		}

		#region Macro compiler
		/// <summary>
		/// Compiles the text into child blocks. Plain text and macros alternate as children; a
		/// block-oriented macro takes the text up to its matching &lt;&lt;end&gt;&gt; and loads it
		/// recursively into the new block. ELSE children are then paired with the IF before them.
		/// The value returned is the last "&lt;&lt;" search result, which is -1 when the scan
		/// finishes normally.
		/// </summary>
		internal virtual long Load(string sourceTemplate)
		{
			_sourceTemplate = sourceTemplate;
			_ixCurr = 0;

			Int32 ixStart = sourceTemplate.IndexOf( "<<", _ixCurr );
			while( ixStart != -1 )
			{
				//move forward to first macro
				if( ixStart > _ixCurr )
				{
					string plainText = sourceTemplate.Substring( _ixCurr, ixStart - _ixCurr );
					PlainTextBlock newBlock = new PlainTextBlock( this, plainText );
					addComponent( newBlock );
				}

				//Test for "comment" embedded within Macro tags: <<!-- o-comment text goes here -->>
				if( ( _sourceTemplate.Length > ixStart + 4 ) && ( _sourceTemplate[ixStart + 2] == '!' ) && ( _sourceTemplate[ixStart + 3] == '-' ) && ( _sourceTemplate[ixStart + 4] == '-' ) )
				{
					_ixCurr = _sourceTemplate.IndexOf( "-->>", _ixCurr + 4 );		//test for closing
					if( _ixCurr == -1 )
					{
						throw new Exception( "Missing closing comment tag \"-->\"." );
					}

					//move index forward to next macro character sequence and continue
					_ixCurr = _ixCurr + 4;
					ixStart = _sourceTemplate.IndexOf( "<<", _ixCurr );
				}
				else
				{
					//parse out macro
					string macro = "";
					// getMacroText returns the index just past ">>", which becomes the new scan
					// position.
					_ixCurr = getMacroText( ref macro, ixStart );

					//parse out macro text, handling quoted strings etc
					string macroBase = "";
					// macroBase receives the trailer after the colon. For data placeholders
					// getMacroType rewrites it to include the marker-stripped name, for example
					// "@name:year" becomes "name:year".
					MacroType type = getMacroType( macro, ref macroBase );

					// The arguments go in crosswise on purpose: the trailer variable fills
					// CreateTemplateBlock's blockParameters and the full macro text fills its
					// macroBase parameter.
					TemplateBlock block = CreateTemplateBlock( this, type, macroBase, macro );
					block._macro = macro;

					//iterate named blocks are loaded with all of their sub-blocks and placed where the call to Execute
					if( ( type == MacroType.ExecuteNamedBlock ) && ( block.Type == MacroType.CreateNamedBlock ) )
					{
						foreach( TemplateBlock inlineInsert in block._components )
						{
							addComponent( inlineInsert );
						}
					}
					else
					{
						addComponent( block );
					}

					// Block-oriented macros own the text up to their matching <<end>>, so the scan
					// jumps past that whole body instead of reading it as siblings.
					if( macroIsBlockOriented( type ) )
					{
						ixStart = findMatchingEndTag( _ixCurr );
						// findMatchingEndTag returns the index just past "<<end>>", and 7 is that
						// tag's length. Example: a body "x" starting at 10 ends at 18, so
						// Substring(10, 18 - 10 - 7) is "x". The end macro must read exactly "end"
						// in any case with no spaces, which keeps it seven characters.
						string macroBlockString = sourceTemplate.Substring( _ixCurr, ixStart - _ixCurr - 7 );
						block.Load(macroBlockString);
						_ixCurr = ixStart;
					}

					ixStart = sourceTemplate.IndexOf("<<", _ixCurr);
				}
			}

			// The remainder after the last macro is always added, even when empty, which
			// guarantees at least one child.
			string lastString = sourceTemplate.Substring( _ixCurr );
			PlainTextBlock finalBlock = new PlainTextBlock( this, lastString );
			addComponent( finalBlock );

			bool hadElse = false;

			IfBlock ifTracker = null;
			// Pairs each ELSE with the closest preceding IF. Whitespace-only text between them is
			// skipped, so an IF, a newline and an ELSE still pair. Any other block in between
			// resets the tracker, so an ELSE after text "x" throws. Each IF takes at most one
			// ELSE.
			foreach( TemplateBlock block in _components )
			{
				//For IF-ELSE structures, this logic pairs the IF with the block of type ELSE immediately following it, discarding the ELSE from the
				//list of "normal" components

				if( block is IfBlock )
				{
					ifTracker = block as IfBlock;
				}
				else if( block.Type == MacroType.Else )
				{
					hadElse = true;
					if( ifTracker != null )
					{
						ifTracker.ElseBlock = block;
					}
					else
					{
						throw new Exception( "Misplaced ELSE block - matching IF not found?" );
					}
					ifTracker = null;
				}
                else if ((block is PlainTextBlock) && (block as PlainTextBlock).PlainText.Trim().Length == 0)
               {
                    //ignore plain text blocks
               }
                else
                {
					ifTracker = null;
				}
			}

			if( hadElse )
			{
				// After pairing, the ELSE blocks leave the normal child list, so they run only
				// through their IfBlock and not as ordinary siblings.
				this.ExtractComponentsOfType( MacroType.Else );
			}
			return ixStart;
		}
		#endregion


		/// <summary>
		/// Maps a macro type to the class that implements it. Types with no case here, such as
		/// Header, Footer, Totals and Else, become plain TemplateBlocks carrying that type, which
		/// their parents later find with GetComponentsOfType or ExtractComponentsOfType.
		/// </summary>
		private TemplateBlock CreateTemplateBlock(TemplateBlock parent, MacroType type, string blockParameters, string macroBase)
		{
             switch (type)
            {
				case MacroType.Setting:
					return new Setting(parent, macroBase, blockParameters);
				case MacroType.SimpleAction:
					return new SimpleAction(parent, macroBase, blockParameters);
				case MacroType.Filter:
					return new FilterBlock(parent, blockParameters);
				case MacroType.ControlBreak:
					return new ControlBreakBlock(parent, blockParameters);
				case MacroType.DataPlaceholder:
					return new DataPlaceholder(parent, macroBase, blockParameters);
				case MacroType.RelatedObjects:
				case MacroType.DependentObjects:
					return new DependentObjectBlock(parent, blockParameters);
				case MacroType.FormattedFilter:
					return new FormattedFilterBlock(parent, blockParameters);
				case MacroType.ObjectList:
					return new ObjectListBlock(parent, blockParameters);
				case MacroType.RelatedObject:
					return new RelatedObjectBlock(parent, blockParameters);
				case MacroType.If:
					return new IfBlock(parent, blockParameters);
				case MacroType.Variables:
					return new Variables(parent, blockParameters);
				case MacroType.Aggregate:
					return new Aggregates(parent, blockParameters);
				case MacroType.Assignment:
					return new Assignment(parent, blockParameters);
				case MacroType.FilterAsChart:
					return new FilterAsChartBlock(parent, blockParameters);
				case MacroType.Chart:
					return new ChartBlock(parent, blockParameters, MacroType.Chart);
				case MacroType.ChartSetting:
					return new ChartSetting(parent, macroBase, blockParameters);
				case MacroType.IterateNameValueMap:
					return new IterateNameValueMapBlock(parent, macroBase, blockParameters);
				case MacroType.IterateNameValueMapMatrix:
					return new IterateNameValueMapMatrixBlock(parent, macroBase, blockParameters);
				case MacroType.EntityQuery:
					return new EntityQueryBlock(parent, blockParameters);
				case MacroType.SQLQuery:
					return new SQLQueryBlock(parent, blockParameters);
				case MacroType.Marker:
					return new ReplacementMarker(parent, blockParameters);
				case MacroType.ReplaceMarker:
					return new ReplaceMarker(parent, macroBase, blockParameters);
				case MacroType.CreateFilter:
					return new CreateFilterBlock(parent, macroBase, blockParameters);
				case MacroType.CreateFilterSettings:
					return new CreateFilterSetting(parent, macroBase, blockParameters); 
				case MacroType.FilterSettings:
					return new FilterSetting(parent, macroBase, blockParameters);
				case MacroType.XMLDocument:
					return new XMLDocumentBlock(parent, blockParameters);
				case MacroType.IterateXMLNodes:
					return new IterateXMLNodesBlock(parent, blockParameters);
				case MacroType.PageSettings:
					return new PageSetting(parent, macroBase, blockParameters);
				case MacroType.PageBreakBlock:
					return new PageBreakBlock(parent, blockParameters);
				case MacroType.SurpentineColumnsBlock:
					return new SurpentineColumnSettings(parent, macroBase, blockParameters);
				case MacroType.CreateNamedBlock:
					// Built with the plain-text constructor, with the name as PlainText, then
					// retyped. It is registered with the processor by name while parsing, so it is
					// registered only once the scan has reached its definition; Load fills in its
					// body afterwards because CreateNamedBlock is block-oriented.
					TemplateBlock createNamedBlock = new TemplateBlock(_macroStringManagerFactory, parent, blockParameters);
					createNamedBlock.Type = MacroType.CreateNamedBlock;
					parent._rptProcessor.AddNamedTemplateBlock( blockParameters, createNamedBlock );
					return createNamedBlock;
				case MacroType.Prompts:
					return new PromptsBlock(parent, blockParameters, MacroType.Prompts);
				case MacroType.PromptSetting:
					return new PromptSetting(parent, macroBase, blockParameters);
				case MacroType.ExecuteNamedBlock:
					// Returns the existing registered instance rather than a new block; Load then
					// overwrites that shared instance's _macro with the calling macro's text.
					return parent._rptProcessor.GetTemplateByName(blockParameters);
				case MacroType.StartEmailAttachment:
					return new StartEmailAttachment(parent, macroBase, blockParameters);
				case MacroType.AttachDocumentByID:
					return new AttachDocumentByID(parent, macroBase, blockParameters);
				case MacroType.IterateDocumentFolder:
					return new IterateDocumentFolder(parent, macroBase, blockParameters);
				case MacroType.IteratePortfolioRelation:
					return new IteratePortfolioRelation(parent, macroBase, blockParameters);
				case MacroType.IterateObjectHistory:
					return new IterateObjectHistory(parent, macroBase, blockParameters);
				case MacroType.IterateEventLog:
					return new IterateEventLog(parent, macroBase, blockParameters);
				case MacroType.IterateStringParts:
					return new IterateStringParts(parent, macroBase, blockParameters);
				case MacroType.IterateDocumentQuery:
					return new DocumentQuery(parent, blockParameters);
				case MacroType.DocumentQuerySettings:
					return new DocumentQuerySetting(parent, macroBase, blockParameters);
				case MacroType.At:
					return new AtBlock(parent, macroBase, blockParameters);
				case MacroType.IterateKeywordValues:
					return new IterateKeywordValues(parent, macroBase, blockParameters);
				case MacroType.IterateKeywordRecords:
					return new IterateKeywordRecords(parent, macroBase, blockParameters);
				case MacroType.IterateDocumentTypeAssociation:
					return new IterateDocumentTypeAssociation(parent, blockParameters);
				case MacroType.InsertFormattedTemplate:
					return new InsertFormattedTemplate(parent, macroBase, blockParameters);
				case MacroType.UPop:
					return new UPopBlock(parent, macroBase, blockParameters);
				case MacroType.InsertImage:
					return new InsertImage(parent, macroBase, blockParameters);
				case MacroType.Switch:
					return new SwitchBlock(parent, macroBase, blockParameters);
				case MacroType.Case:
					return new CaseBlock(parent, blockParameters);
				case MacroType.Default:
					return new DefaultBlock(parent, blockParameters);
				case MacroType.AttachAllDocumentsInFolder:
					return new AttachAllDocumentsInFolder(parent, macroBase, blockParameters);
				case MacroType.BarCode:
					return new BarCode(parent, macroBase, blockParameters);
				case MacroType.BarCodeSetting:
					return new BarCodeSetting(parent, macroBase, blockParameters);
				case MacroType.DoWhile:
					return new DoWhileBlock(parent, blockParameters);
				case MacroType.Loop:
					return new LoopBlock(parent, blockParameters);
				default:
					return new TemplateBlock(parent, type, blockParameters);
			}
		}

		/// <summary>
		/// Counts nesting from 1. Each block-oriented macro adds one and each "end" removes one,
		/// and the index after the "end" that would bring it to 0 is returned. Example: after an IF
		/// opener, "&lt;&lt;if:a&gt;&gt;x&lt;&lt;end&gt;&gt;&lt;&lt;end&gt;&gt;" goes to 2, back to
		/// 1, and returns after the second end. getMacroType runs on every nested macro here, so
		/// its side effects and unknown-macro errors also happen during this scan.
		/// </summary>
		private Int32 findMatchingEndTag(Int32 start)
		{
			Int32 nesting = 1;

			Int32 ixStart = _sourceTemplate.IndexOf( "<<", start );
			while( ixStart != -1 )
			{
				//Test for "comment" embedded within Macro tags: <<!-- o-comment text goes here -->> 
				if( ( _sourceTemplate.Length > ixStart + 4 ) && ( _sourceTemplate[ixStart + 2] == '!' ) && ( _sourceTemplate[ixStart + 3] == '-' ) && ( _sourceTemplate[ixStart + 4] == '-' ) )
				{
					ixStart = _sourceTemplate.IndexOf( "-->>", ixStart + 4 );		//test for closing
					if( ixStart == -1 )
					{
						throw new Exception( "Missing closing comment tag \"-->\"." );
					}

					//move index forward to next macro character sequence and continue
					ixStart = ixStart + 4;
					ixStart = _sourceTemplate.IndexOf( "<<", ixStart );
				}
				else
				{
					string macro = "";
					Int32 macroEnd = this.getMacroText( ref macro, ixStart );

					if (macro.ToLower() == "end")
					{
						if (nesting == 1)
						{
							return macroEnd;
						}
						nesting--;
					}
					else
					{
						//are we entering another block - increase our nesting
						string macroBase = "";
						MacroType type = getMacroType( macro, ref macroBase );

						if (macroIsBlockOriented(type))
						{
							nesting++;
						}
					}

					ixStart = _sourceTemplate.IndexOf("<<", macroEnd);
				}
			}

			// Running out of "<<" before the matching end throws, so -1 is never actually
			// returned.
			reportMissMatchEnd();
			return -1;
		}

		private void addComponent(TemplateBlock block)
		{
			if (_components == null)
			{
				_components = new TemplateBlockList();
			}

			_components.Add(block);
		}


		/// <summary>
		/// When "&gt;&gt;" is missing, reportMissMatch throws before the Substring runs. Carriage
		/// returns, line feeds and tabs become spaces, so a macro split over lines parses like a
		/// single line.
		/// </summary>
		private Int32 getMacroText(ref string macro, Int32 start)
		{
			Int32 end = this._sourceTemplate.IndexOf(">>", start);
			if (end == -1)
			{
				reportMissMatch();
			}
			macro = this._sourceTemplate.Substring(start + 2, end - start - 2);
			macro = macro.Replace("\r", " ");
			macro = macro.Replace("\n", " ");
			macro = macro.Replace("\t", " ");
			return end + 2;
		}
		//Returns an 'end' if this is the end of the block
		private MacroType getMacroType(string macro, ref string trailer)
		{
			string macroBase;

			Int32 trailIx = macro.IndexOf(':');
			if (trailIx != -1)
			{
				macroBase = macro.Substring(0, trailIx);
				trailer = macro.Substring(trailIx + 1).Trim();
			}
			else
			{
				macroBase = macro;
				trailer = "";
			}

			//To allow quoting within the settings portion of the macro, all text within quotes needs to be extracted before
			//lower-casing the rest of the string that comprises the "base" portion of the macro (the part just before the ":")
			macroBase = this.QuoteSensitiveToLower(macroBase);

			MacroType ret = MacroType.Unknown;
			if (!Enum.TryParse(macroBase, true, out ret))
			{
				switch (macroBase)
				{
					case "rp-2.0":
						ret = MacroType.Setting;
						break;
					case ("application"):
						// Sets the processor's Application as a side effect while parsing. Because
						// nested macros are also classified by findMatchingEndTag, this can run
						// more than once for the same macro.
						IApplication app = _rptProcessor.ProviderAccess.ApplicationProvider.FromName(Session.DataSourceName, trailer);
						if (app == null)
						{
							throw new Exception("Invalid Application specified: " + trailer);
						}
						_rptProcessor.Application = app;
						break;
					case "saveasdocumenttype":
					case "reviseasdocumenttype":
					case "attachtoobject":
					case "savedocumentidto":
					case "truncatetext":
					case "maximumresults":
					case "condensewhitespace":
					case "revisabledocumenttypename":
					case "documenttypename":
					case "savedocidto":
					case "keywordvalue":
					case "datemathunits":
					case "savetoimage":
                    case "addsqlparameter":
                    case "useequationprocessor":
                        ret = MacroType.Setting;
						break;

					//When multiple options are available, the macroBase is checked when a more unified approach is 
					//adequate to determine setting type, the final return statement below may be altered 
					//to differentiate the meaning of settings with the same name
					case ("break"):
						ret = MacroType.ControlBreak;
						break;
					case ("set"):
						ret = MacroType.Assignment;
						break;

					case "createnamevaluemap":
					case "addtonamevaluemap":
					case "clearnamevaluemap":
					case "getvaluefrommap":
					case "objecttoxml":
						ret = MacroType.SimpleAction;
						break;

					case "charttype":
					case "chartwidth":
					case "chartheight":
					case "groupbyattribute":
					case "chartgroupbyattribute":
					case "chartdata":
					case "minimumbucketsize":
					case "showcounton":
					case "showpercentageon":
					case "showgroupnameon":
					case "catchallbucketname":
					case "charttitle":
					case "legendheading":
					case "datasort":
					case ("datasource"):
					case "suppress":
					case "blanklegendtext":
					case "valueformat":
					case "percentageformat":
					case "setchartproperty":
					case "displayin3d":
					case "explodehighest":
					case "explodelowest":
					case "explode":
					case "pointwidth":
					case "axislabelformat":
					case "backgroundcolor":
					case "bordercolor":
					case "borderskinstyle":
					case "axistitle":
					case "suppressendlabel":
					case "axisrange":
						ret = MacroType.ChartSetting;
						break;

					case ("columns"):
					case ("where"):
					case ("openparenthesis"):
					case ("closeparenthesis"):
					case ("and"):
					case ("or"):
					case ("sort"):
					case ("forcount"):
					case ("maxresults"):
						// this.Type is the block whose Load is parsing, so the same keyword
						// becomes CreateFilterSettings only directly inside a CreateFilter block.
						if (this.Type == MacroType.CreateFilter)
						{
							ret = MacroType.CreateFilterSettings;
						}
						else
						{
							ret = MacroType.FilterSettings;
						}
						break;

					case ("height"):
					case ("barwidth"):
					case ("showtext"):
					case ("barcodetype"):
					case ("rotate"):
						ret = MacroType.BarCodeSetting;
						break;

					case ("csvfileformat"):
					case ("upoplinks"):
					case ("addconstraint"):
					case ("constraintoparent"):
						ret = MacroType.FilterSettings;
						break;

					case ("textprompt"):
					case ("datasetprompt"):
					case ("dateprompt"):
					case ("checkboxprompt"):
					case ("labelprompt"):
					case ("buttonsetprompt"):
						ret = MacroType.PromptSetting;
						break;
					case ("at"):
						ret = MacroType.At;
						break;
					case ("positionunits"):
					case ("positionoffset"):
					case ("textheight"):
					case ("savepos"):
					case ("printpositionadd"):
					case ("printspacerequired"):
					case ("pagebreakstring"):
					case ("printedpagelength"):
					case ("printkeeptogetherstart"):
					case ("printkeeptogethercomplete"):
					case ("printpositionnewcolumn"):
					case ("printpagebreak"):
						ret = MacroType.PageSettings;
						break;
					case ("printedpagebreak"):
						ret = MacroType.PageBreakBlock;
						break;
					case ("surpentinecolumns"):
						ret = MacroType.SurpentineColumnsBlock;
						break;
					case ("startemailattachment"):
						ret = MacroType.StartEmailAttachment;
						break;
					case ("attachdocumentbyid"):
						ret = MacroType.AttachDocumentByID;
						break;
					case ("attachaalldocumentsinfolder"):
						ret = MacroType.AttachAllDocumentsInFolder;
						break;
					case ("documentquery"):
						ret = MacroType.IterateDocumentQuery;
						break;
					case ("documenttype"):
					case "executeforcount":
						ret = MacroType.DocumentQuerySettings;
						break;
					case ("keyword"):
						// As with the filter keywords, the meaning depends on the enclosing block:
						// inside a document query block "keyword" is a query setting, elsewhere a
						// general Setting.
						if (this.Type == MacroType.IterateDocumentQuery)
						{
							ret = MacroType.DocumentQuerySettings;
						}
						else
						{
							ret = MacroType.Setting;
						}
						break;
					default:
						// Any base starting with one of _dataMarkers is a DataPlaceholder. Only
						// the first marker ('@') is stripped, and the trailer is rebuilt from the
						// base: "@name" gives "name", "#total" stays "#total", and "@name:year"
						// gives "name:year".
						char chkForDataMark = macroBase[0];
						Int32 dataIx = _dataMarkers.IndexOf(chkForDataMark);
						if (dataIx != -1)
						{
							ret = MacroType.DataPlaceholder;
							if (dataIx == 0)	//remove the first char so the new data marker works
							{
								macroBase = macroBase.Substring(1);
							}

							if (trailer.Length > 0)
							{
								trailer = macroBase + ":" + trailer;
							}
							else
							{
								trailer = macroBase;
							}
						}
						else
						{
							reportUnknownMacro(macro);
						}
						break;
				}
			}
			return ret;
		}


		//List of block types that are blocked oriented requiring <<end>> tag
		private bool macroIsBlockOriented(MacroType type)
		{
			switch (type)
			{
				case (MacroType.Filter):
				case (MacroType.ControlBreak):
				case (MacroType.Header):
				case (MacroType.Footer):
				case (MacroType.Totals):
				case (MacroType.Else):
				case (MacroType.If):
				case (MacroType.FormattedFilter):
				case (MacroType.RelatedObject):
				case (MacroType.RelatedObjects):
				case (MacroType.DependentObjects):
				case (MacroType.ObjectList):
				case (MacroType.Chart):
				case (MacroType.FilterAsChart):
				case (MacroType.IterateNameValueMap):
				case (MacroType.IterateNameValueMapMatrix):
				case MacroType.EntityQuery:
				case MacroType.SQLQuery:
				case (MacroType.XMLDocument):
				case (MacroType.IterateXMLNodes):
				case (MacroType.CreateFilter):
				case (MacroType.PageBreakBlock):
				case (MacroType.SurpentineColumnsBlock):
				case (MacroType.CreateNamedBlock):
				case (MacroType.DoWhile):
				case (MacroType.Loop):
				case (MacroType.IterateDocumentFolder):
				case (MacroType.IterateObjectHistory):
				case (MacroType.IterateEventLog):
				case (MacroType.IteratePortfolioRelation):
				case (MacroType.IterateStringParts):
				case MacroType.IterateDocumentQuery:
				case MacroType.IterateKeywordValues:
				case MacroType.IterateKeywordRecords:
				case MacroType.IterateDocumentTypeAssociation:
				case MacroType.At:
				case MacroType.UPop:
				case MacroType.Switch:
				case MacroType.Case:
				case MacroType.Default:
				case MacroType.BarCode:

					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// Writes an indented tree of block types and details, with one tab per level below the
		/// first. Without a writer it opens a file at a fixed path, writes the whole tree there and
		/// returns; recursive calls pass the open writer down.
		/// </summary>
		internal void dump(StreamWriter sw = null, Int32 level = 1)
		{
			if (sw == null)
			{
				using (sw = new StreamWriter(@"E:\parsedtemplate.txt"))
				{
					for (Int32 i = 1; i < level; i++)
					{
						sw.Write("\t");
					}

					sw.WriteLine("Type: " + Type.ToString() + " (" + _blockDetail + ")");

					if (_components != null)
					{
						foreach (TemplateBlock block in _components)
						{
							block.dump(sw, level + 1);
						}
					}
					return;
				}
			}

			for (Int32 i = 1; i < level; i++)
			{
				sw.Write("\t");
			}

			sw.WriteLine("Type: " + Type.ToString() + " (" + _blockDetail + ")");

			if (_components != null)
			{
				foreach (TemplateBlock block in _components)
				{
					block.dump(sw, level + 1);
				}
			}
		}

		private void appendAttribute(StringBuilder sb, string macro, IObject obj)
		{
		}

		/// <summary>
		/// Strips one leading match character and reports whether it was there; source must not be
		/// empty.
		/// </summary>
		protected bool testAndRemove( ref string source, char match )
		{
			if( source[0] == match )
			{
				source = source.Substring( 1 );
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Example: "items[2]" returns "2" and leaves macro as "items". It uses the first '[' and
		/// the last ']', and leaves macro untouched when '[' is the first character.
		/// </summary>
		protected string getRemoveBracketString( ref string macro )
		{
			string ret = "";

			Int32 ix = macro.IndexOf( '[' );
			if( ix > 0 )
			{
				Int32 ix2 = macro.LastIndexOf( ']' );
				if( ix2 > 0 )
				{
					ret = macro.Substring( ix + 1, ix2 - ix - 1 );
					macro = macro.Substring( 0, ix );
				}
			}

			return ret;
		}


		/// <summary>
		/// Runs only when the format contains '%'; for example "%2m/%2d/%4y" becomes "MM/dd/yyyy".
		/// "%w" and "%j" are replaced by the report date's weekday number and day of year padded
		/// with spaces, so a Tuesday gives " 2 ".
		/// </summary>
		string convertLegacyDateFormat( string format )
		{
			string ret = format;
			if( format.IndexOf( '%' ) >= 0 )
			{
				ret = ret.Replace( "%2d", "dd" );
				ret = ret.Replace( "%2m", "MM" );
				ret = ret.Replace( "%4y", "yyyy" );
				ret = ret.Replace( "%2y", "yy" );
				ret = ret.Replace( "%p", "tt" );

				ret = ret.Replace( "%m", "M" );		//m is month in legacy format, not minute - *** after ALL other m* replacements ***

				ret = ret.Replace( "%y", "yy" );

				ret = ret.Replace( "%M", "mm" );
				ret = ret.Replace( "%S", "ss" );
				ret = ret.Replace( "%b", "MMM" );
				ret = ret.Replace( "%B", "MMMM" );
				ret = ret.Replace( "%a", "ddd" );
				ret = ret.Replace( "%A", "dddd" );

				ret = ret.Replace("%w", string.Format(" {0} ", (Int32)_rptProcessor.ReportDateTime.DayOfWeek));
				ret = ret.Replace("%j", string.Format(" {0} ", _rptProcessor.ReportDateTime.DayOfYear.ToString()));
			}

			return ret;
		}

		/// <summary>
		/// Takes the text between the first start character and the last end character; for example
		/// "%{key}" gives "key". A start character at position 0 yields "", as does a missing end
		/// character.
		/// </summary>
		protected string getBetween( string macro, char startBracket, char endBracket )
		{
			string ret = "";

			Int32 ix = macro.IndexOf( startBracket );
			if( ix > 0 )
			{
				Int32 ix2 = macro.LastIndexOf( endBracket );
				if( ix2 > 0 )
				{
					ret = macro.Substring( ix + 1, ix2 - ix - 1 );
				}
			}

			return ret;
		}

		protected ISession Session
		{
			get { return _rptProcessor.Session; }
		}

		/// <summary>
		/// The character after the marker chooses the value: "%D" gives the resolved date cut at
		/// its first space, and "%Dt" or "%DT" keeps the time part. "%V" plus a key, or "%{key}",
		/// reads the workflow property bag. The object link case needs a non-null obj. S, T and
		/// unmatched characters append nothing.
		/// </summary>
		private void appendSystemData( StringBuilder sb, string macro, IObject obj )
		{
			switch( macro[1] )
			{
				case ('D'):
				case ('d'):     //Current Date
					string val = _rptProcessor.wvUtility.ResolveStringValue(Session, macro);
					if( macro.Length < 3 || ( macro[2] != 't' && macro[2] != 'T' ) )	//%Dt or %DT provides time formatting with date
					{
						Int32 ix = val.IndexOf( ' ' );			//otherwise truncate time portion of date value
						if( ix > 0 )
						{
							val = val.Substring( 0, ix );
						}
					}
					sb.Append( val );
					break;
				case ('U'):
				case ('u'): //Current UserLogin
					sb.Append( Session.User.Name );
					break;
				case ('R'):
				case ('r'): //Current User Real Name (Last, First)
					sb.Append( Session.User.RealName );
					break;
				case ('O'):
				case ('o'): //For relativeURL to WebView
					sb.Append(_rptProcessor.getObjPopBaseURL());
					sb.AppendFormat("/Workview/ObjectPop.aspx?objectId={0}&classID={1}", obj.ID, obj.ClassID);
					break;
				case ('V'):
				case ('v'): //document property bag access by key
					string key = macro.Substring(2);
					sb.Append(WorkViewUtility.GetPropertyAsString(_rptProcessor.SourceWFPropertyBag, key));
					break;
				case ('{'):	//forcing the use of '{' to identify the name of the value reduces string reformatting overhead
					string name = getBetween(macro, '{', '}');
					if ( name.IsNotNullOrEmpty() )
					{
						sb.Append(WorkViewUtility.GetPropertyAsString(_rptProcessor.SourceWFPropertyBag, name));
					}
					break;
				case ('S'): //Unresolved
				case ('s'): //Swap Url
				case ('T'):
				case ('t'):
					break;
			}
		}

		/// <summary>
		/// A leading '+' is stripped and ignored, and a following '~' turns off the constraint to
		/// the parent object, so "+~name" works. A named dynamic query takes priority over a stored
		/// filter. The settings blocks run after the query is assigned to the ref parameter and
		/// before constraints and SQL generation. A block's IFilterRuntime ConstrainToParent value
		/// overrides the '~' flag.
		/// </summary>
		protected IQueryResults executeFilter( string macro, IObject obj, ref IFilterQuery filterQuery, TemplateBlockList filterSettings, bool? constrainToParent)
		{
			string filter = macro.Substring(0);
			testAndRemove(ref filter, '+');
			bool constrain = !testAndRemove(ref filter, '~');
			if (constrain && obj == null)
			{
				constrain = false;
			}

			Int64 objClassID = 0, objID = 0;
			if (obj != null)
			{
				objClassID = obj.ClassID;
				objID = obj.ID;
			}

			if (_rptProcessor.DynamicQueryExists(filter))
			{
				filterQuery = _rptProcessor.CreateDynamicFilterQuery(filter, obj);
			}
			else
			{
				IFilter fil = this.GetFilter(filter);

				filterQuery = _rptProcessor.ServiceAccess.FilterQueryService.CreateFilterQuery(
					new CreateFilterQueryProps(_rptProcessor.Session, fil, objClassID, objID));
			}

			filterSettings.Execute(obj);

			IFilterRuntime runtime = this as IFilterRuntime;
			if (runtime != null)
			{
				if (runtime.ConstrainToParent.HasValue)
				{
					constrain = runtime.ConstrainToParent.Value;
				}
			}

			if (constrain)
			{
				// An explicit constraint needs a real object, and objID stays 0 when obj is null.
				if (objID == 0)
				{
					throw new Exception("ConstrainToParent is set ON: requires a valid WorkView object context.");
				}

				filterQuery.ConstrainToRelatedObject(objClassID, objID);
			}

			filterQuery.GenerateSQL();

			// In count-only mode the row count goes into _iterationCount for "#_count", and an
			// empty result list is returned instead of rows.
			if (runtime.ForCountOnly)
			{
				_iterationCount = filterQuery.ExecuteForCount();
				return new QueryResults(_rptProcessor.DataObjectHelper, Session, filterQuery.Filter, filterQuery.Filter.Class,
					new GenericDataObjectList(), filterQuery);
			}
			return filterQuery.Execute(runtime.MaxResults);
		}

		/// <summary>
		/// Reuses the filter's generated SQL. It keeps the FROM tail, maps the one or two group-by
		/// attribute names onto the filter's select columns, and rebuilds the query as grouped SQL.
		/// Two groups named Status and Owner give SELECT c1 "Status", c2 "Owner", COUNT(c1)
		/// "_count" [, SUM(a) "acc"] FROM ... GROUP BY c1,c2 ORDER BY c1,c2, which is then read
		/// into one ReportableItem per group.
		/// </summary>
		protected ReportableItemList executeFilterForSummary( string macro, IObject obj, TemplateBlockList filterSettings, string groupBy, string accumulate, ref IFilterQuery filterQuery )
		{
			string filter = macro.Substring(0);
			
			bool constrain = !testAndRemove(ref filter, '~');
			if (constrain == true && obj == null)
			{
				constrain = false;
			}
				
			Int64 objClassID = 0, objID = 0;
			if (obj != null)
			{
				objClassID = obj.ClassID;
				objID = obj.ID;
			}

			// An empty accumulator or one starting with '#' means counting only, with no SUM
			// column.
			bool hasCounter = (accumulate.IsNullOrEmpty() || accumulate[0] == '#');
			IDataObjectHelper doHelper = _rptProcessor.DataObjectHelper;

			if (_rptProcessor.DynamicQueryExists(filter))
			{
				filterQuery = _rptProcessor.CreateDynamicFilterQuery(filter, obj);
			}
			else
			{
				IFilter filterObj = this.GetFilter(filter);

				filterQuery = _rptProcessor.ServiceAccess.FilterQueryService.CreateFilterQuery(
					new CreateFilterQueryProps(_rptProcessor.Session, filterObj, objClassID, objID));
			}

			filterSettings.Execute(obj);

			if (constrain )
			{
				filterQuery.ConstrainToRelatedObject(objClassID, objID);
			}

			string sql = filterQuery.GenerateSQL();

			SQLString ss = new SQLString( doHelper, sql );
			SQLString.SelectColumnList cols = ss.SelectColumns;

			// Starts one character before the first "FROM", a case-sensitive match, so the
			// preceding space is kept when the tail is appended to the new SELECT list.
			Int32 totIx = sql.IndexOf("FROM");
			string tot = sql.Substring(totIx - 1);

			Int32 matchIx = 0;
			char[] sept = { ',' };
			string[] groups = groupBy.Split(sept);		//use attr names here - cannot use data addr
            if (groups.Length > 2)
			{
				throw new Exception("Group by for charts limited to 1 or 2 components: " + groupBy + " lists too many attribues");
			}

			string[] sqlGroups = new string[groups.Length];

			foreach( string group in groups )
			{
                // Attribute names become numeric dotted addresses with an "attr" prefix, matched
                // first against the main table alias and then by data address; no match throws.
                string useGroup = WorkViewUtility.ConvertToNumericDottedAddress(_rptProcessor.ProviderAccess, Session.DataSourceName, filterQuery.Filter.Class, group);
				useGroup = "attr" + useGroup;
				SQLString.SelectColumn col = cols.Find( ss.MainTableAlias, useGroup );
				if( col == null )
				{
					col = cols.FindByDataAddress( useGroup );
				}

				if( col == null )
				{
					throw new Exception( "FilterAsChart: Did not match group by of \"" + group + "\" in filter's view attribute list" );
				}

				sqlGroups[matchIx] = col.ColumnName;
				matchIx++;
			}

			string accumColumnName = "";
			if( ! hasCounter )
			{
                string useAccum = WorkViewUtility.ConvertToNumericDottedAddress(_rptProcessor.ProviderAccess, Session.DataSourceName, filterQuery.Filter.Class, accumulate);
                useAccum = "attr" + useAccum;
				SQLString.SelectColumn accumCol = cols.Find( ss.MainTableAlias, useAccum );
				if( accumCol == null )
				{
					accumCol = cols.FindByDataAddress( useAccum );
				}

				if( accumCol == null )
				{
					throw new Exception( "FilterAsChart: Did not match accumulator field of \"" + accumulate + "\" in filter's view attribute list" );
				}

				accumColumnName = accumCol.ColumnName;
			}

			sql = "SELECT ";
			matchIx = 0;
			foreach( string group in groups )
			{
				sql = sql + sqlGroups[matchIx] + " \"" + groups[matchIx] + "\", ";
				matchIx++;
			}
			// The COUNT always uses the first group column.
			sql = sql + "COUNT(" + sqlGroups[0] + ") \"_count\"";

			if( !hasCounter )
			{
				sql = sql + ", SUM(" + accumColumnName + ") \"" + accumulate + "\"";
			}
			// The filter's ORDER BY is cut off so GROUP BY can follow the WHERE part, and it is
			// replaced with an ordering on the group columns.
			Int32 rIx = tot.IndexOf( "ORDER BY" );
			if( rIx > 0 )
			{
				tot = tot.Substring( 0, rIx );
			}

			matchIx = 0;
			tot = tot + " GROUP BY ";
			foreach( string group in sqlGroups )
			{
				if( matchIx > 0 )
				{
					tot = tot + ",";
				}
				tot = tot + group;
				matchIx++;
			}

			matchIx = 0;
			tot = tot + " ORDER BY ";
			foreach( string group in sqlGroups )
			{
				if( matchIx > 0 )
				{
					tot = tot + ",";
				}
				tot = tot + group;
				matchIx++;
			}

			sql += tot;

			ReportableItemList rilist = new ReportableItemList( "results" );
			ReportableItem ri = null;

			GenericDataAccess gda = new GenericDataAccess( Session.DataSourceName );
			using( var dr = gda.NewDataOperation().ExecuteReader(new CompiledOperation( sql )) )
			{
				while( dr.Read() )
				{
					ri = new ReportableItem( "result" );

					matchIx = 0;
					foreach( string group in groups )
					{
						ri[group] = dr.IsDBNull( matchIx ) ? "" : dr.GetValue( matchIx ).ToString().Trim();
						matchIx++;
					}

					// Column layout: group values at 0..n-1, the count at n and the sum at n+1.
					// With two groups the count is column 2 and the sum is column 3.
					Int32 accums = sqlGroups.Length;
					long count = 0;
					if (!dr.IsDBNull(accums))
					{
						object value = dr.GetValue(accums);
						if (value != null && (long.TryParse(value.ToString(), out count)) == false)
						{
							throw new Exception($"Failed to parse group count as a number ({value}).");
						}
					}
					ri["_count"] = count;

					if( !hasCounter )
					{
						if( dr.IsDBNull( sqlGroups.Length + 1 ) )
						{
							ri[accumulate] = 0.0M;
						}
						else
						{
							object val = dr.GetValue( sqlGroups.Length + 1 );
							ri[accumulate] = Convert.ToDecimal( val );
						}
					}

					rilist.Add( ri );
				}
			}

			return rilist;
		}

		// get key and value parts from "key where value" case
		protected void parseWhereClause(string macro, ref string dataAddress, ref string op, ref string value)
		{
            if(_valueParts.Length >= 3)
            {
                dataAddress = _valueParts[0];
                op = _valueParts[1];
                value = _valueParts[2];
                return;
            }

			var found = false;
			string[] parts = macro.Split(' ');
			for (var no = 0; no < parts.Length; no++)
			{
				parts[no] = parts[no].Trim();
			}

			// handle the " is " case; we'll eat the 'is' and pretend it doesn't exist
			if (parts.Length > 1 && parts[1].ToLower() == "is")
			{
				var newParts = new string[parts.Length - 1];
				var ip = 0;
				var no = 0;
				for (ip = 0; ip < parts.Length; ip++)
				{
					if (ip != 1)
					{
						newParts[no++] = parts[ip];
					}
				}
				parts = newParts;
			}

            //process key is/= null
			if (parts.Length == 2 && parts[1].ToLower() == "null")
			{
				dataAddress	= parts[0];
				op = parts[1];
				value = "";
				found = true;
			}
            //process key is/= not null
            else if (parts.Length == 3)
			{
				// process key is/= not null case
				if (parts[2].ToLower() == "null" && parts[1].ToLower() == "not")
				{
					dataAddress = parts[0];
					op = "NOT NULL";
					value = "";
				}
				else
				{
					dataAddress = parts[0];
					op = parts[1];
					value = parts[2];
				}
				found = true;
			}

            //process other - old WV comparison operators used as a second condition
            if (!found)
			{
				string operatorChars = "=!<>";
                macro = macro.Trim();
                Int32 opIx = -1;
                Int32 endIx = 0;
                for (Int32 z = 0; z < _blockDetail.Length; z++)
                {
                    if (operatorChars.IndexOf(_blockDetail[z]) != -1)
                    {
                        opIx = z;
                        endIx = z + 1;
                        if (operatorChars.IndexOf(_blockDetail[endIx]) != -1)
                        {
                            endIx++;
                        }
                        break;
                    }
                }

                //The content of the iterating filter condition
                dataAddress = _blockDetail.Substring(0, opIx).Trim();

                // The operator between the data address and the value
                op = _blockDetail.Substring(opIx, endIx - opIx).Trim();

                //The value
                value = _blockDetail.Substring(endIx).Trim();
			}
		}

		/// <summary>
		/// Resolution order: the cached _loopObject, then a numeric ID, the current application's
		/// filters, all filters of the data source, an "App.Filter" name, and finally the first
		/// partial-name match. The result is cached even when null, and a null result throws.
		/// </summary>
		public IFilter GetFilter( string macro )
		{
			IFilter ret = _loopObject as IFilter;
			if( ret == null )
			{
				IFilterProvider fProv = _rptProcessor.ProviderAccess.FilterProvider;
				Int64 fltID = 0;
				if( Int64.TryParse( macro, out fltID ) )
				{
					ret = fProv.FromID( Session, fltID );
				}
				else
				{
					IApplication subApp = _rptProcessor.Application;
					if( subApp != null )
					{
						ret = subApp.Filters.Find( macro );
					}
					if( ret == null )
					{
						ret = fProv.GetFilters( Session.DataSourceName ).Find( macro );
					}

					if( ret == null )
					{
						Int32 filterAppNameIx = macro.IndexOf( '.' );
						if( filterAppNameIx != -1 )
						{
							string appName = macro.Substring( 0, filterAppNameIx ).Trim();
							IApplication app = _rptProcessor.ProviderAccess.ApplicationProvider.FromName( Session, appName );
							if( app != null )
							{
								ret = app.Filters.Find( macro.Substring( filterAppNameIx + 1 ) );
							}
						}
					}

					//last ditch effort
					if( ret == null )
					{
						_rptProcessor.ServiceAccess.FilterService.GetFiltersFromPartialName( fProv.GetFilters( Session.DataSourceName ), macro ).TryGetFirstItem( out ret );
					}
				}
				_loopObject = ret;
			}

			if( ret == null )
				throw new Exception( "Unable to identify requested filter: " + macro );

			return ret;
		}

		private void reportMissMatch()
		{
			throw new Exception("End marker not found for start marker at offset: " + _ixCurr.ToString());
		}
		private void reportMissMatchEnd()
		{
			throw new Exception( "Mis-Matched block tags - missing <<End>> tag" );
		}

		private void reportUnknownMacro( string macro )
		{
			throw new Exception( "Unknown macro encountered: " + macro );
		}
		protected string getModifier( string metaName, ref string modifier )
		{
			Int32 ix = metaName.IndexOf( ',' );
			if( ix != -1 )
			{
				modifier = metaName.Substring( ix + 1 ).Trim();
				metaName = metaName.Substring( 0, ix ).Trim();
			}
			return metaName;
		}

		/// <summary>
		/// Turns a value reference into a value, choosing by first character: "true" or "false", an
		/// inline equation when asked for, a quoted literal, a '#' variable, a '%' or '~' system
		/// macro, an '@' attribute, a numeric constant, or otherwise an attribute name. A ",
		/// modifier" suffix formats the result to a string; asString turns null into "".
		/// </summary>
		protected object ResolveMetadataValue(object sourceObject, string metaName, bool asString = false, bool checkForInlineEquation = false)
		{
			string modifier = "";

			char chkType = char.ToLower(metaName[0]);
			if (chkType == 't' && String.Compare(metaName, "true", true) == 0)
			{
				return true;
			}
			else if (chkType == 'f' && String.Compare(metaName, "false", true) == 0)
			{
				return false;
			}

			object ret = null;

			if( checkForInlineEquation && ReportProcessor.IsExpression(metaName) )
			{
				metaName = getModifier(metaName, ref modifier);
				// An expression written as "# 1+2" loses its "# " prefix before evaluation.
				if( metaName[1] == ' '  && ( metaName[0] == '#' ) )
				{
					metaName = metaName.Substring( 2 );
				}
				ret = performInlineEquation( metaName, sourceObject );
			}
			else
			{
				switch (metaName[0])
				{
					case '"':
						ret = metaName.Substring(1, metaName.Length - 2);    //Quoted string
						break;
					case '#':              //variable array access (array is same variable name without '[]')
						metaName = getModifier(metaName, ref modifier);
						// "#_" names try the built-in values first; if getInternalVariableValue
						// does not handle the name, it is looked up as an ordinary variable.
						if (metaName[1] == '_') //_Count variable or someday something else-error handling without exception
						{
							if (getInternalVariableValue(metaName.ToLower(), ref ret, ref modifier) == true)
							{
								break;
							}
						}

						//variables
						Variable var = this.GetVariable(sourceObject, metaName.Substring(1).ToLower());
						if (var == null)
							throw new Exception("Variable not found: " + metaName.Substring(1));
						ret = var.Value;

						if (var is AggregateVariable)
						{
							AggregateVariable av = var as AggregateVariable;
							// Average aggregates divide the stored total by the iteration count,
							// with 0 treated as 1: a total of 30 over 4 iterations gives 7.5.
							if (av.AggregateType == AggregateType.Average)
							{
								Int64 num = this.GetIterationCount();
								if (num == 0) { num = 1; }
								ret = Convert.ToDecimal(av.Value) / num;
							}
						}
						break;
					case '%':
                    case '~':
						//internal values or system values - FilterQuery tokens such as %FLSQL are evaluated using the 
						//..FilterQuery._macroStringManager; these, however, are dealt with externally by..
						//...the ReportProcessor's e-mail and print functions - see FilterQuery.ResolveMacros
						string macroResult;
						if (sourceObject is IObject)
						{
							macroResult = _macroStringManagerFactory.CreateMacroStringManager(sourceObject as IObject).ResolveMacros(metaName);
						}
						else
						{
							macroResult = _macroStringManagerFactory.CreateMacroStringManager(Session).ResolveMacros(metaName);
						}
						ret = macroResult;
						// When the macro manager returns just "%" plus the same letter, the macro
						// was not resolved there, so appendSystemData builds it; "%u", for
						// example, becomes the user's login name.
						if (chkType == '%' && macroResult.Length == 2 && macroResult[0] == '%' && macroResult[1] == metaName[1])
                        {
							//only 'Data' macros that failed the filter query macro manager will match the working macro
							StringBuilder sb = new StringBuilder();
							this.appendSystemData(sb, metaName, sourceObject as IObject);
							ret = sb.ToString();
						}
						break;
					case '@':      //Meta workview data attributes
						metaName = getModifier(metaName, ref modifier);
						ret = _rptProcessor.GetValue(sourceObject, metaName.Substring(1));
						break;
					case '-':
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						//see if constant
						bool converted = false;
						// "12" becomes Int64 12 and "-3.5" becomes decimal -3.5. Text that parses
						// as neither, such as "1e5", falls through and is looked up as an
						// attribute name.
						if (metaName.IndexOf('.') == -1)
						{
							Int64 cnst64;
							if (Int64.TryParse(metaName, out cnst64))
							{
								converted = true;
								ret = cnst64;
							}
						}
						else
						{
							decimal cnstdec;
							if (decimal.TryParse(metaName, out cnstdec))
							{
								converted = true;
								ret = cnstdec;
							}
						}
						if (converted)
						{
							break;
						}

						metaName = getModifier(metaName, ref modifier);
						ret = this.getValue(sourceObject, metaName);
						break;
					default:
						metaName = getModifier(metaName, ref modifier);
						ret = this.getValue(sourceObject, metaName);
						break;
				}
			}

			// Any modifier forces a string result, even when asString is false. For example
			// "#_count" with its default "{0.##}" formats 12 as "12".
			if (ret != null)
			{
				if (!String.IsNullOrEmpty(modifier))
				{
					return FormatToSpecification(ret.ToString(), modifier, true).ToString();
				}
			}

			if (asString)
			{
				if (ret != null)
				{
					return ret.ToString();
				}
				return "";
			}
			else
			{
				return ret;
			}
		}

		private object performInlineEquation( string equation, object currentSourceObject )
		{
			return Assignment.PerformEquation( equation, currentSourceObject, this );
		}

		/// <summary>
		/// Returns true when the name was handled. Other "#_name" values are read as the system
		/// property "name", lower-cased by the caller, and count only when non-empty, so an empty
		/// property lets ResolveMetadataValue fall back to a variable of the same name.
		/// </summary>
		private bool getInternalVariableValue(string metaName, ref object val, ref string modifier)
		{
			switch( metaName )
			{
				case ("#_count"):
					val = this.GetIterationCount();
					if( String.IsNullOrEmpty(modifier) )
					{
						// Applied only when the caller gave no modifier; FormatToSpecification
						// strips the braces and formats with "0.##", so whole counts print without
						// decimals.
						modifier = "{0.##}";
					}
					break;
				case ("#_pagenumber"):
					val = _rptProcessor.CurrentPageNumber;
					if( String.IsNullOrEmpty(modifier) )
					{
						modifier = "{0.}";
					}
					break;
				case ("#_printposition"):
					val = _rptProcessor.PrintPosition;
					if( String.IsNullOrEmpty( modifier ) )
					{
						modifier = "{0.}";
					}
					break;
				case ("#_foremail"):
					val = _rptProcessor.ForEmail;
					break;
				case ("#_databasetype"):
					DatabaseProvider dbDC = global::Meldanix.Data.Database.OnBaseDatabase.GetDatabaseProvider( this.Session.DataSourceName );
					val = dbDC.ToString();
					break;
                case ("#_guid"):
                    val = Guid.NewGuid().ToString();
                    break;
                default:
					if( metaName.Length > 2 && metaName[1] == '_' )
					{
						string dbVal = _rptProcessor.ProviderAccess.SystemPropertyProvider.GetSystemProperty( Session.DataSourceName, metaName.Substring( 2 ) );
						val = dbVal;

						return ( dbVal.Length > 0 );
					}
					else
					{
						return false;
					}
			}
			return true;
		}

		/// <summary>
		/// The setting name comes from the macro text before its colon, and the value from
		/// _blockDetail. For example a detail of "a,b", 3 gives _valueParts ["\"a,b\"", "3"] and
		/// _settingValue "\"a,b\"", with the quotes kept.
		/// </summary>
		protected void parseForParameters(string macro)
		{
			Int32 ix = macro.IndexOf( ":" );
			if( ix == -1 )
			{
				_settingName = macro.ToLower();
			}
			else
			{
				_settingName = macro.Substring( 0, ix ).ToLower();
			}

			_settingValue = _blockDetail.Trim();
            if (_settingValue.IsNotNullOrEmpty() )
            {
               _valueParts = QuoteSensitiveCommaSplit(_settingValue, true);

                _settingValue = _valueParts[0];
            }
		}

		// Operates like a standard ToLower(), but will not ToLower() any text found between quotes
		public string QuoteSensitiveToLower( string source )
		{
			if( source.IsNullOrEmpty() )
			{
				return source;
			}

			StringBuilder retVal = new StringBuilder( source.Length );
			bool inQuote = false;
			Char lastChar = ' ';

			foreach( Char c in source )
			{
				if( inQuote && lastChar == '\\' )
				{
					retVal[retVal.Length - 1] = c;
					lastChar = ' ';
					continue;
				}

				if( c == '"' )
				{
					inQuote = !inQuote;
				}

				lastChar = c;
				retVal.Append( inQuote ? c : char.ToLower( c ) );
			}

			return retVal.ToString();
		}
		/// <summary>
		/// Comma splitter that will not separate text within quotes into individual strings
		/// </summary>
		public static string[] QuoteSensitiveCommaSplit(string source, bool trim = true)
		{
			List<string> retVal = new List<string>();
			int start = 0;
			bool isQuoted = false;

			for (int i = 0; i < source.Length; i++)
			{
				switch (source[i])
				{
					case '"':
						isQuoted = !isQuoted;
						break;
					case '\\':
						i++;
						break;
					case ',':
						if (!isQuoted)
						{
							string item = i == start ? "" : source.Substring(start, i - start);
							retVal.Add(trim ? item.Trim() : item);
							start = i + 1;
						}
						break;
				}
			}
			if (start < source.Length)
			{
				var item = source.Substring(start, source.Length - start);
				retVal.Add(trim ? item.Trim() : item);
			}

			return retVal.ToArray();
		}

		protected string getValue( object sourceObject, string metaName )
		{
			return _rptProcessor.GetValue( sourceObject, metaName );
		}

		/// <summary>
		/// First reduces the operands to a signed difference ret according to type, then tests ret
		/// against op. Unparsable ints or decimals count as 0. Booleans give 0 when equal and leave
		/// -1 otherwise, and unknown types also leave -1. Strings use wildcard matching for "=="
		/// and "!=" but a plain case-insensitive compare for "=" and ordering. An unknown op
		/// returns false.
		/// </summary>
		public static bool CompareValues( string left, string op, string right, string type = "string" )
		{
			decimal ret = -1;

			switch( type )
			{
				case ("int"):
					//literal chk - this should effectively handle hex, octal, or any number styles
					Int64 l = 0, r = 0;
					Int64.TryParse( left, out l );
					Int64.TryParse( right, out r );

					// Numeric types compare by value: "10" against "9" as int gives 1, so ">" is
					// true, whereas as strings "10" sorts before "9".
					ret = l - r;
					break;
				case ("bool"):
					if( WorkViewUtility.StandardizeBooleanLiteral( left ) == WorkViewUtility.StandardizeBooleanLiteral( right ) )
					{
						ret = 0;
					}
					break;
				case ("decimal"):
				case ("double"):
				case ("float"):
				case ("currency"):
					decimal dl = 0, dr = 0;
					decimal.TryParse( left, out dl );
					decimal.TryParse( right, out dr );

					ret = dl - dr;
					break;
				case ("date"):
				case ("datetime"):
					throw new NotSupportedException("Date comparison is not supported.");
				case ("string"):
					if (op == "==" || op == "!=")
					{
						ret = WorkViewUtility.StringCompareToWildcard(left, right);
					}
					else
					{
						ret = string.Compare(left, right, true);
					}
					break;
			}

			bool retVal = false;
			switch( op )
			{
				case ("=="):
				case ("="):
					retVal = ( ret == 0 );
					break;
				case ("!="):
				case ("<>"):
					retVal = ( ret != 0 );
					break;
				case ("<"):
					retVal = ( ret < 0 );
					break;
				case ("<="):
					retVal = ( ret <= 0 );
					break;

				case (">"):
					retVal = ( ret > 0 );
					break;
				case (">="):
					retVal = ( ret >= 0 );
					break;
				// The null tests look only at the left operand and ignore type and right.
				case ("IS NULL"):
					retVal = left.IsNullOrEmpty();
					break;
				case ("IS NOT NULL"):
					retVal = left.IsNotNullOrEmpty();
					break;
			}
			return retVal;
		}
		// returns a string for strings, an integer for numeric data types
		internal object FormatToSpecification( string sourceData, string specification, bool asString = false )
		{
			DataModifierFunction mode;

			object retVal = null;

			if (specification[0] == '"')
			{
				mode = DataModifierFunction.LiteralFormat;
				//Strings quoted - use the inner content ignoring the quote flags
				specification = specification.Substring(1, specification.Length - 2);
			}
			else if (specification[0] == '{')
			{
				mode = DataModifierFunction.LiteralFormat;
				//Braces - this is also the standard NET format syntax
				specification = specification.Substring(1, specification.Length - 2);
			}
			else if (specification == "attributeencode")
			{
				mode = DataModifierFunction.AttributeEncode;
            }
            else if (specification == "elementencode")
            {
                mode = DataModifierFunction.ElementEncode;
            }
			else if( !Enum.TryParse( specification, true, out mode ) )
			{
                mode = DataModifierFunction.LiteralFormat;
			}

			switch( mode )
			{
				case DataModifierFunction.Year:
					if( sourceData.IsNullOrEmpty() )
					{
						return -1;
					}
					DateTime dtYear = makeDate(sourceData);
					retVal = dtYear.Year;
					break;
				case DataModifierFunction.FiscalYear:
					if (sourceData.IsNullOrEmpty())
					{
						return -1;
					}
					DateTime dtFiscalYear = makeDate(sourceData);
					retVal = dtFiscalYear.Year;
					DateTime fiscalYearEnd = _rptProcessor.GetEndOfFiscalYear(dtFiscalYear.Year);
					// The fiscal year moves to the next year when the date falls after the
					// processor's fiscal year end for its calendar year.
					if (dtFiscalYear > fiscalYearEnd)
					{
						retVal = dtFiscalYear.Year + 1;
					}
					break;
				case DataModifierFunction.Quarter:
					if( sourceData.IsNullOrEmpty() )
					{
						return -1;
					}
					DateTime dtQtr = makeDate( sourceData );
					// Month 5 gives (5 - 1) / 3 + 1 = 2 through integer division; for halves,
					// month 7 gives 6 / 6 + 1 = 2.
					retVal = ( dtQtr.Month - 1 ) / 3 + 1;
					break;
				case DataModifierFunction.Half:
					if( sourceData.IsNullOrEmpty() )
					{
						return -1;
					}
					DateTime dtHalf = makeDate( sourceData );
					retVal = ( dtHalf.Month - 1 ) / 6 + 1;
					break;
				case DataModifierFunction.FiscalQuarter:
					if (sourceData.IsNullOrEmpty())
					{
						return -1;
					}
					DateTime dtFiscalQuarter = makeDate(sourceData);
					dtFiscalQuarter.AddMonths(3);
					retVal = -1;
					break;
				case DataModifierFunction.FiscalHalf:
					if (sourceData.IsNullOrEmpty())
					{
						return -1;
					}
					DateTime dtFiscalHalf = makeDate(sourceData);
					retVal = -1;
					break;
				case DataModifierFunction.Month:
					if( sourceData.IsNullOrEmpty() )
					{
						return -1;
					}
					DateTime dtM = makeDate( sourceData );
					retVal = dtM.Month;
					break;
				case DataModifierFunction.DayOfMonth:
					if( sourceData.IsNullOrEmpty() )
					{
						return -1;
					}
					DateTime dtD = makeDate( sourceData );
					retVal = dtD.Day;
					break;
				case DataModifierFunction.DayOfWeek:
					if( sourceData.IsNullOrEmpty() )
					{
						return -1;
					}
					DateTime dtDW = makeDate( sourceData );
					retVal = (Int64)dtDW.DayOfWeek;
					break;
				case DataModifierFunction.DayOfYear:
					if( sourceData.IsNullOrEmpty() )
					{
						return -1;
					}
					DateTime dtDY = makeDate( sourceData );
					retVal = dtDY.DayOfYear;
					break;
				case DataModifierFunction.Age:
					if( sourceData.IsNullOrEmpty() )
					{
						return -1;
					}
					DateTime dtNow = DateTime.Now;
					DateTime dt2 = makeDate( sourceData );

					Int64 age = dtNow.Year - dt2.Year;

					// The year difference is reduced by one when the anniversary in the current
					// year is still ahead of now.
					if( dt2.AddYears( (Int32)age ) > dtNow )
						age--;

					retVal = age;
					break;
				case DataModifierFunction.Hour:
					if( sourceData.IsNullOrEmpty() )
					{
						return -1;
					}
					DateTime dtH = makeDate( sourceData );
					retVal = dtH.Hour;
					break;
				case DataModifierFunction.Minute:
					if( sourceData.IsNullOrEmpty() )
					{
						return -1;
					}
					DateTime dtMin = makeDate( sourceData );
					retVal = dtMin.Minute;
					break;
				case DataModifierFunction.Second:
					if( sourceData.IsNullOrEmpty() )
					{
						return -1;
					}
					DateTime dtS = makeDate( sourceData );
					retVal = dtS.Second;
					break;
				case DataModifierFunction.AmPm:
					if( sourceData.IsNullOrEmpty() )
					{
						return -1;
					}
					DateTime dtAMPM = makeDate( sourceData );
					// Depends on the current culture's short-time pattern: a string with no 'A'
					// gives 1, otherwise 0.
					retVal = dtAMPM.ToString( "t" ).ToUpper().IndexOf( 'A' ) == -1 ? 1 : 0;
					break;
				case DataModifierFunction.Currency:
					if( sourceData.IsNullOrEmpty() )
					{
						return 0.0M;
					}
					decimal dec = Convert.ToDecimal( sourceData );
					retVal = dec.ToString( "C" );
					break;
				case DataModifierFunction.CurrencyWhole:
					if( sourceData.IsNullOrEmpty() )
					{
						return 0.0M;
					}
					decimal dec0 = Convert.ToDecimal( sourceData );
					retVal = dec0.ToString( "C0" );
					break;
				case DataModifierFunction.Whole:
					if( sourceData.IsNullOrEmpty() )
					{
						return 0.0M;
					}
					string wholeFormatted = Convert.ToDecimal( sourceData ).ToString( "0" );
					retVal = wholeFormatted;
					break;
				case DataModifierFunction.LiteralFormat:
					if( sourceData.IsNullOrEmpty() )
					{
						return 0.0M;        //if formatting blank data (probably numeric), put out 0 instead of nothing
					}
					decimal decLit = 0.0M;
					// Numbers are tried before dates, so "{0.00}" applied to "3.14159" gives
					// "3.14"; text that is neither number nor date throws.
					if( decimal.TryParse( sourceData, out decLit ) )
					{
						retVal = decLit.ToString( specification );
					}
					else
					{
						DateTime dtLit;
						if( DateTime.TryParse( sourceData, out dtLit) )
						{
							retVal = dtLit.ToString( specification );
						}
						else
						{
							throw new Exception("Unhandled type for spec: " + specification + " (" + sourceData.GetType().ToString() + ")");
						}
					}
					break;
				case DataModifierFunction.FilterForHTML:
					// Conversion happens only when a line feed appears after the first character.
					// Blank-line pairs become "<p />" and single breaks "<br />", with CRLF forms
					// replaced before lone LF. Empty input leaves retVal null, which asString
					// turns into "".
					if (sourceData.IsNotNullOrEmpty())
					{
						retVal = sourceData;
						string convVal = sourceData;
						if (sourceData.IndexOf('\n') > 0)
						{
							convVal = convVal.Replace("\r\n\r\n", "<p />");
							convVal = convVal.Replace("\n\n", "<p />");
							convVal = convVal.Replace("\r\n", "<br />");
							convVal = convVal.Replace("\n", "<br />");
							retVal = convVal;
						}
					}
					break;

				case DataModifierFunction.AttributeEncode:
					retVal = HttpUtility.HtmlAttributeEncode(sourceData);
					break;
                
                case DataModifierFunction.ElementEncode:
					retVal = HttpUtility.HtmlEncode(sourceData);
					break;

				case DataModifierFunction.YesNo:
				case DataModifierFunction.TrueFalse:
				case DataModifierFunction.LocaizedYesNo:
				case DataModifierFunction.LocalizedTrueFalse:
					retVal = getBooleanDisplayValue(sourceData, mode);
					break;

				default:
					throw new Exception("Format Function has not been implemented: " + mode.ToString());
			}

			if (asString)
			{
				if (retVal != null)
				{
					return retVal.ToString();
				}
				return "";
			}
			return retVal;
		}

		/// <summary>
		/// Anything other than "1" after normalisation displays as the negative word; an empty
		/// value gives "", and modes not listed return the original text.
		/// </summary>
		private string getBooleanDisplayValue(object val, DataModifierFunction mode)
		{
			var v = val == null ? null : val.ToString();
			if (v.IsNullOrEmpty())
				return "";

			// convert everything to 0 or 1
			v   = WorkViewUtility.NormalizeBooleanLiteral(v);
			var b = v == "1";

			switch (mode)
			{
				case DataModifierFunction.YesNo:
					return  b ? "Yes" : "No";

				case DataModifierFunction.LocaizedYesNo:
					return b ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_NO" );

				case DataModifierFunction.TrueFalse:
					return b ? "True" : "False";

				case DataModifierFunction.LocalizedTrueFalse:
					return b ? Strings.GetString("STR_RC_TRUE") : Strings.GetString("STR_FALSE");
			}

			return val.ToString();
		}

		private DateTime makeDate( object val )
		{
            // Uses Convert.ToDateTime with the current culture, so unparsable text throws
            // FormatException.
            return Convert.ToDateTime(val);
        }
        /// <summary>
        /// Searches ancestors only, never this block, and returns the nearest one whose type is in
        /// the list, or null at the root.
        /// </summary>
        protected TemplateBlock findParentOfMacroType( MacroType[] macroTypes )
		{
			TemplateBlock ret = null;

			TemplateBlock block = this;
			while( block.Parent != null )
			{
				block = block.Parent;
				if( macroTypes.Contains( block.Type ) )
				{
					ret = block;
					break;
				}
			}

			return ret;
		}

		protected string resolveValue(object sourceObject, string source)
		{
			if (( source[0] == '@' ))
			{
				source = getValue(sourceObject, source.Substring(1));    //specific property specified
			}
			else if(source[0] == '#')
			{
				source = this.GetVariable(sourceObject, source.Substring(1), true).Value.ToString();
			}
            
            return source;
		}
	}
}
