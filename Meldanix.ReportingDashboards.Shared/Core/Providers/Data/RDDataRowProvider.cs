using System;
using System.Collections.Generic;
using System.Xml;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.Core.Data;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Providers.Data;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Common.Core;

namespace Meldanix.ReportingDashboards.Shared.Core.Providers.Data
{
    /// <summary>
    /// Concrete implementation of the IRDDataRowProvider interface
    /// It acts as factory to create IRDColumnDataRow objects
    /// </summary>
    public class RDDataRowProvider : IRDDataRowProvider
    {
        private IRDColumnCollectionProvider _rdColumnCollectionProvider;

        /// <summary>
        /// Constructor for <see cref="RDDataRowProvider"/>
        /// </summary>
        /// <param name="rdColumnCollectionProvider">A concrete implementation of the <see cref="IRDColumnCollectionProvider"/> to be injected in</param>
        public RDDataRowProvider(IRDColumnCollectionProvider rdColumnCollectionProvider)
        {
            Guard.VerifyArgumentNotNull(rdColumnCollectionProvider, nameof(rdColumnCollectionProvider));

            _rdColumnCollectionProvider = rdColumnCollectionProvider;
        }

        /// <summary>
        /// IRDColumnDataRow factory method. Given an XmlReader we create RDColumnDataRow objects.
        /// </summary>
        /// <param name="reader">An XmlReader of data formatted for a DataRow</param>
        /// <param name="columns">The <see cref="IRDColumnCollection"/> to be used in the data row, from XML</param>
        /// <returns>A new IRDColumnDataRow will be returned based upon the XML contained in the provided XmlReader</returns>
        public IRDDataRow FromXmlReader(XmlReader reader, IRDColumnCollection columns)
        {
            // Skips declarations and whitespace so the check below sees the first element.
            reader.MoveToContent();

            if (!reader.IsStartElement("dataRow"))
            {
                // A reader not on a dataRow element gives null rather than throwing.
                return null;
            }

            var row = new RDDataRow(columns);

            // Each attribute is one column value keyed by its encoded column name.
            while (reader.MoveToNextAttribute())
            {
                // Names were encoded to be valid XML attribute names, so they are decoded before
                // lookup.
                var name = XmlConvert.DecodeName(reader.Name);
                object value = reader.Value;
                // Find returns null for an unknown name, and the next line then throws
                // NullReferenceException.
                var column = columns.Find(name);
                // DateTime values may be stored as epoch ticks, so they are turned into a DateTime
                // before the general conversion.
                if (column.PropertyType == typeof(DateTime) &&
                    column.ColumnSerialization == RDColumnSerializationOptions.SerializeDateTimeAsEpochTicks)
                    value = CoreAbsBelviZaEmptyTime.FromEpochTime(Convert.ToInt64(value));

                // Converts the attribute text to the column's CLR type using the current culture.
                value = Convert.ChangeType(value, column.PropertyType);

                row[column] = value;
            }

            return row;
        }

        /// <summary>
        /// IRDColumnDataRow factory method.  This creates a weak IRDColumnCollection from the provided IRDColumn's
        /// and uses it to create a new RDDataRow object
        /// </summary>
        /// <param name="columns">The list of columns to be used to create the new data row</param>
        /// <returns>A new Data Row object with the specified columns</returns>
        public IRDDataRow FromRDColumns(IEnumerable<IRDColumn> columns)
        {
            return new RDDataRow(_rdColumnCollectionProvider.FromColumns(columns));
        }

        /// <summary>
        /// IRDColumnDataRow factory method.  This creates a new IRDColumnDataRow from the provided <see cref="IRDColumnCollection"/>.
        /// </summary>
        /// <param name="columnCollection">The <see cref="IRDColumnCollection"/> to be used to create the data row.</param>
        /// <returns>A new Data Row object with the specified columns</returns>
        public IRDDataRow FromRDColumnCollection(IRDColumnCollection columnCollection)
        {
            return new RDDataRow(columnCollection);
        }

    }
}
