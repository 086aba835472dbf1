/*
 * Expands the block text against the current object and merges the result into the output,
 * treating it either as the name of an existing template file or as inline template markup. A
 * fresh report processor is created from the source factory on each execution and performs the
 * merge.
 */
using System;
using System.IO;

using Meldanix;
using Meldanix.Entity;

namespace Meldanix.WorkView.Core.ReportProcessor {
    internal class InsertFormattedTemplate : TemplateBlock
    {
        internal InsertFormattedTemplate(TemplateBlock parent, string macro, string blockParameters) :
            base(parent, MacroType.InsertFormattedTemplate, blockParameters)
        {
            _blockDetail = _blockDetail.Trim();
        }

        #region Execute and related methods

        protected internal override void Execute(object _sourceObject)
        {
            Object _object = _sourceObject as Object;
            string filterString = _blockDetail.Substring(0);
            string formatString = this.resolveValue(_object, filterString);

            if (StringUtils.IsNullOrEmpty (formatString))
            {
                // Nothing to insert, return quietly
                return;
            }

            IReportProcessor rptProc = _rptProcessor.SourceFactory.CreateReportProcessor(this.Session);
            string mergedString = "";

            // test if it is a valid and existing filename
            if (this.stringIsFileName(rptProc, formatString))
            {

                mergedString = rptProc.FilterTemplate(formatString, _sourceObject);
            }
            else
            {

                // first make sure that its ok to treat data as wv macros
                formatString = "<<RP-2.0>>" +
                               formatString.Replace("&lt;&lt;", "<<");
                // Both escaped delimiters have to be restored so that macro text stored
                // HTML-encoded, such as &lt;&lt;name&gt;&gt;, is parsed as a real macro.
                formatString = formatString.Replace("&gt;&gt;", ">>");


                mergedString = rptProc.FilterString(formatString, _sourceObject);
            }
            this.sbCurrent.Append(mergedString);
        }

        /// <summary>
        /// Text counts as a file name only when it is at most 255 characters, contains no '&lt;'
        /// and resolves to an existing file under the template path; any exception from the
        /// existence check counts as not a file.
        /// </summary>
        private bool stringIsFileName(IReportProcessor rptProc, string source)
        {
            if (source.Length > 255) return false;

            if (source.IndexOf('<') != -1) return false;

            string fullPath = rptProc.GetFullTemplatePath(source);

            try
            {
                return File.Exists(fullPath);
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
