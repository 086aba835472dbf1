using System;
using System.Collections.Generic;
using System.Xml;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Core.Data;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Providers.Data;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Services.Data;
using System.Linq;


namespace Meldanix.ReportingDashboards.Shared.Core.Providers.Data
{
    /// <summary>
    /// Concrete implementation of the IRDColumnCollectionProvider interface
    /// It acts as factory to create IRDColumnCollection objects
    /// </summary>
    internal class RDColumnCollectionProvider : IRDColumnCollectionProvider
    {
        private readonly ICoreAbsStrings _coreAbsStrings;
        private readonly IRDColumnService _rdColumnService;
        private readonly IReportDataTypeCodeService _reportDataTypeCodeService;

        /// <summary>
        /// Constructor for <see cref="RDColumnCollectionProvider"/>
        /// </summary>
        /// <param name="coreAbsStrings">Required string service to be injected</param>
        /// <param name="rdColumnService">Required column service to be injected</param>
        /// <param name="reportDataTypeCodeService">A required service to reference report data type as a concrete type</param>
        public RDColumnCollectionProvider(ICoreAbsStrings coreAbsStrings,
            IRDColumnService rdColumnService,
            IReportDataTypeCodeService reportDataTypeCodeService)
        {
            Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));
            Guard.VerifyArgumentNotNull(rdColumnService, nameof(rdColumnService));
            Guard.VerifyArgumentNotNull(reportDataTypeCodeService, nameof(reportDataTypeCodeService));

            _coreAbsStrings = coreAbsStrings;
            _rdColumnService = rdColumnService;
            _reportDataTypeCodeService = reportDataTypeCodeService;
        }

        /// <summary>
        /// Factory method to create an RDColumnCollection from an XML reader
        /// </summary>
        /// <param name="reader">An XML reader containing the definition of a set of columns</param>
        /// <returns></returns>
        public IRDColumnCollection FromXmlReader(XmlReader reader)
        {
            // The collection constructor rejects duplicate names or display names found in the
            // XML.
            return new RDColumnCollection(GetColumnsFromReader(reader), _coreAbsStrings, _rdColumnService);
        }

        /// <summary>
        /// Internal method that iterates through an XML reader to create a list of columns
        /// </summary>
        /// <param name="reader">The XmlReader containing the description of RDColumns</param>
        /// <returns>The list of columns contained in the xml reader</returns>
        private List<IRDColumn> GetColumnsFromReader(XmlReader reader)
        {
            // Moves back from any attribute so the start-element check sees the element itself.
            reader.MoveToElement();
            if (!reader.IsStartElement("columnCollection"))
            {
                // A reader not on a columnCollection element throws, rather than yielding an empty
                // set.
                throw new ArgumentNullException("columns");
            }

            List<IRDColumn> columns = new List<IRDColumn>();
            // The end check comes before Read so reading stops at the closing tag and does not run
            // past the collection.
            while (!UtilityMethods.IsEndElement(reader, "columnCollection") && reader.Read())
            {
                // Anything other than a column start element, such as whitespace or end tags, is
                // skipped.
                if (!reader.IsStartElement("column"))
                    continue;

                var name = reader.GetAttribute("name");
                // displayName may be absent; a null display name makes the column fall back to its
                // name.
                var displayName = reader.GetAttribute("displayName");
                var rawRDTypeCode = reader.GetAttribute("reportTypeCode");
                // Enum.Parse accepts the numeric text WriteXml writes; a missing attribute throws
                // ArgumentNullException and unknown text throws ArgumentException.
                var reportType = (ReportDataTypeCode) Enum.Parse(typeof(ReportDataTypeCode), rawRDTypeCode);
                // The variable is reused for the serialization option text.
                rawRDTypeCode = reader.GetAttribute("serializationOpt");
                var opt = (RDColumnSerializationOptions) Enum.Parse(typeof(RDColumnSerializationOptions), rawRDTypeCode);
                var col = new RDColumn(name, displayName, reportType, _coreAbsStrings, _rdColumnService, _reportDataTypeCodeService, opt);

                columns.Add(col);
            }

            return columns;
        }

        /// <summary>
        /// Factory method that creates an <see cref="IRDColumnCollection"/> from a collection of columns
        /// </summary>
        /// <param name="columns">The collection of columns that are to be used for the <see cref="IRDColumnCollection"/></param>
        /// <returns>A new <see cref="IRDColumnCollection"/> with the provided columns</returns>
        public IRDColumnCollection FromColumns(IEnumerable<IRDColumn> columns)
        {
            // Duplicate names or display names among the columns throw from the collection
            // constructor.
            return new RDColumnCollection(columns, _coreAbsStrings, _rdColumnService);
        }
    }
}
