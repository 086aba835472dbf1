/*
 * Runs the filter described by the block text against the current source object and writes the
 * result rows into the block's output buffer, either as an HTML table built by HTMLGenerator or as
 * CSV text. For CSV, resultsToCSV first walks the filter's view attributes once to write the
 * header and fill five parallel per-column arrays. appendViewDataCSV then reads those arrays for
 * every row, so both methods must visit ViewAttributes in the same order. The three public flags
 * are read only during Execute, where they choose the output form and whether the CSV header is
 * written.
 */
using System;

using Meldanix;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Logging.Audit;

using Meldanix.WorkView.Shared;

namespace Meldanix.WorkView.Core.ReportProcessor {
    internal class FormattedFilterBlock : FilterBlock
    {
        /// <summary>
        /// Per-column caches filled by resultsToCSV and indexed by column position in
        /// appendViewDataCSV; each array has one slot per view attribute of the current filter.
        /// </summary>
        private IAttribute[] _attr = null;
        private string[] _dataAddress = null;
        private bool[] _isRelatedAttribute = null;
        private bool[] _isODBCExternal = null;
        private string[] _columnAlias = null;

        internal FormattedFilterBlock(TemplateBlock parent, string blockParameters) :
            base(parent, blockParameters)
        {
            this.Type = MacroType.FormattedFilter;
        }

        #region Additional Properties

        public bool UPopLinks
        {
            get;
            set;
        }

        public bool CSVFileFormat
        {
            get;
            set;
        }

        public bool SuppressCSVHeader
        {
            get;
            set;
        }

        #endregion

        #region Execute and related methods

		protected internal override void Execute(object baseObject)
        {
			
            _sourceObject= baseObject as Object;
			
			// Setup filter settings
			if (_settings == null) {
				// Filter settings are extracted from the child components only on the first
				// execution and reused afterwards.
				_settings = this.ExtractComponentsOfType(MacroType.FilterSettings);
			}
			
			// Execute filter
			IObject obj = _sourceObject as IObject;
            string updateLatestVersion = _blockDetail.Substring(0);
            // The '+' test runs on a separate string variable, so _blockDetail itself keeps its
            // text; the returned flag only feeds the HTMLGenerator call below.
            bool updateLatest = this.testAndRemove(ref updateLatestVersion, '+');
			IQueryResults results = executeFilter(_blockDetail, obj, ref _filterQuery, _settings,this.ConstrainToParent);
			
            //check for csv output
            if (this.CSVFileFormat == true)
            {
                // CSV output bypasses HTMLGenerator, so the TruncateHTMLText setting applies only
                // to HTML output.
                resultsToCSV(results);
            }
            else
            {
                results.TruncateTextFields = _rptProcessor.TruncateHTMLText;
                HTMLGenerator gen = new HTMLGenerator(_rptProcessor.DataObjectHelper, results, _filterQuery, -1, updateLatest, "", this.UPopLinks);
                sbCurrent.Append(gen.ToHTML(false, false));
            }
        }

        private void resultsToCSV(IQueryResults results)
        {
		
            long attrOpenAs = results.Filter.OpenAsClass;
            if (attrOpenAs <= 0)
            {
                long classID = results.Filter.ClassID;
            }
            bool isAssociation = results.Filter.IsAssociation;

            int attrCount = results.Filter.ViewAttributes.Count;

            //keeping class attribute object so that we can use the iattributetype
            _attr = new IAttribute[attrCount];
            _dataAddress = new string[attrCount];
            _columnAlias = new string[attrCount];
            _isRelatedAttribute = new bool[attrCount];
            _isODBCExternal = new bool[attrCount];

            int cellPos = 0;

            foreach (FilterViewAttribute attr in results.Filter.ViewAttributes)
            {
                string attrLabel = attr.HeadingNameLocalized;
				
                // The heading is cut at its last colon when that colon is not the first character,
                // e.g. "Status:Open" becomes "Status" while ":Open" is kept whole.
                int i = attrLabel.LastIndexOf(':');				
                if (i > 0)
                {
                    attrLabel = attrLabel.Substring(0, i);
                }

                if (!SuppressCSVHeader)
                {
                    this.sbCurrent.AppendFormat("\"{0}\",", attrLabel);
                }

                //add last dataaddress bit for column name
                _attr[cellPos] = attr.GetAttribute();
                string lastPartDataAddress = attr.DataAddress;
                _dataAddress[cellPos] = lastPartDataAddress;
                // A column counts as external when its attribute's class has any one of the four
                // external source, link, table or view flags.
                _isODBCExternal[cellPos] = (_attr[cellPos].Class.IsAnyFlagSet(ClassFlags.FdKeyExternalIssueOrImportSource) || _attr[cellPos].Class.IsAnyFlagSet(ClassFlags.FdKeyExternalLink) || _attr[cellPos].Class.IsAnyFlagSet(ClassFlags.FdKeyExternalTable) || _attr[cellPos].Class.IsAnyFlagSet(ClassFlags.FdKeyExternalView));
                _isRelatedAttribute[cellPos] = lastPartDataAddress.Contains(".");
                // The alias is the key used to read this column from each row's data object, e.g.
                // data address "Customer.Name" gives "_Customer_Name" and marks the column as
                // related because it contains a dot.
                _columnAlias[cellPos] = "_" + lastPartDataAddress.Replace('.', '_');
                cellPos++;
            }

            if (!SuppressCSVHeader)
            {
                // Removes the comma appended after the last header cell before ending the line
                // with CRLF.
                this.sbCurrent.Length--;
                this.sbCurrent.Append("\r\n");
			}
            long count = 0;
            Meldanix.Data.Legacy.GenericDataObject gdo;
            IViewData viewData;
            // Rows are pulled one at a time until GetNextViewData returns null, and each becomes
            // one CSV line.
            while ((viewData = results.GetNextViewData()) != null)
            {
                gdo = viewData.GetResultDataObject;
                appendViewDataCSV(gdo, results);
                count++;
            }
        }

        private void appendViewDataCSV(Meldanix.Data.Legacy.GenericDataObject gdo, IQueryResults results)
        {
            IFilter filter = results.Filter;
            System.Convert.ToInt64((gdo["_1"].ToString()));
            long attrOpenAs = filter.OpenAsClass;
            if (attrOpenAs <= 0)
            {
                long classID = filter.ClassID;
            }
            bool isAssociation = filter.IsAssociation;

            int cellPos = 0;

            object value;
            string stringVal, attrLabel;

            foreach (FilterViewAttribute attr in filter.ViewAttributes)
            {
                attrLabel = attr.HeadingNameLocalized;
                int i = attrLabel.LastIndexOf(':');
                if (i > 0)
                {
                    attrLabel = attrLabel.Substring(0, i);
                }

                stringVal = "";
                // A column whose alias is missing from the row data object is written as an empty
                // value.
                if (_attr[cellPos] != null && _isRelatedAttribute[cellPos] && _isODBCExternal[cellPos])
                {

                    if (gdo.TryGetValue(_columnAlias[cellPos], out value))
                    {
                        stringVal = Convert.ToString(value);
                    }
                }
                else
                {
                    if (gdo.TryGetValue(_columnAlias[cellPos], out value))
                    {
                        stringVal = Convert.ToString(value);
                    }
                }
                // Text attribute types are quoted whenever non-empty, with embedded quotes
                // doubled, e.g. He said "no" is written as "He said ""no"""; an empty text value
                // becomes a bare comma.
                switch (_attr[cellPos].Type)
                {
                    case AttributeType.SingleLineText:
                    case AttributeType.CentricText:
                    case AttributeType.MultiLineText:
                    case AttributeType.HperLinkText:
                        if (stringVal.Length > 0)
                        {
                            //quotes in TEXT should be dubled-up
                            if (stringVal.IndexOf('"') != -1)
                            {
                                stringVal = stringVal.Replace("\"", "\"\"");
                            }

                            this.sbCurrent.AppendFormat("\"{0}\",", stringVal);
                        }
                        else
                        {
                            this.sbCurrent.Append(",");
                        }
                        break;
                    default:
                        // Other types are quoted only when they contain a comma, e.g. 1,250.00 is
                        // written as "1,250.00"; a value with quotes but no comma is written
                        // unchanged.
                        if (stringVal.IndexOf(',') != -1)
                        {
                            stringVal = "\"" + stringVal.Replace("\"", "\"\"") + "\"";
                        }
                        this.sbCurrent.AppendFormat("{0},", stringVal);
                        break;
                }

                cellPos++;
            }

            //zap last comma, and add newline
            this.sbCurrent.Length--;
            this.sbCurrent.Append("\r\n");
        }
		#endregion
    }
}
