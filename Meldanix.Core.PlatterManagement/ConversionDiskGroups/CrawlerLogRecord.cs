/*
 * Wraps a tpcfprocessorlog row, exposing its log date, status, processed document count and
 * duration as typed properties. Each property reads or writes the row directly.
 */
using System;

using FenteLor;
using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class CrawlerLogRecord
    {
        internal tpcfprocessorlog DataObject { get; set; }

        internal CrawlerLogRecord(tpcfprocessorlog dataObject)
        {
            DataObject = dataObject;
        }

        internal CrawlerLogRecord()
            : this(new tpcfprocessorlog())
        {
        }

        internal DateTime LogDate
        {
            get { return DataObject.logdate; }
            set { DataObject.logdate = value; }
        }

        internal CrawlerLogStatus Status
        {
            // The status column holds the integer value of CrawlerLogStatus. An integer with no
            // matching member still casts without error.
            get { return (CrawlerLogStatus) DataObject.status; }
            set { DataObject.status = (int) value; }
        }

        internal long DocsProcessed
        {
            get { return DataObject.docsprocessed; }
            set { DataObject.docsprocessed = value; }
        }

        internal long Milliseconds
        {
            // Milliseconds reads and writes the duration column.
            get { return DataObject.duration; }
            set { DataObject.duration = value; }
        }
    }
}
