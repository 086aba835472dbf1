using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Stores a message's page position. Page is zero-based here, while the message's PageNumber is
    /// one-based; for example, PageNumber 3 is Page 2.
    /// </summary>
    public class ChartMessageMetaData : IDocumentPageMetaData, ICloneable
    {
        private bool isDirty;
        private ChartMessage chartMessage;
        private long oldPageNumber;

        public ChartMessageMetaData(ChartMessage message)
        {
            Guard.VerifyArgumentNotNull(message, "ChartMessage");
            chartMessage = message;
            // The page at creation is kept so that Delete can record where the message was.
            oldPageNumber = chartMessage.PageNumber;
            isDirty = false;
        }

        /// <summary>
        /// Getter returns the zero-based page number of the message.
        /// Setter updates the message's page number and marks the
        /// metadata as changed
        /// </summary>
        public long Page
        {
            get
            {
                return (chartMessage.PageNumber - 1);
            }
            set
            {
                // A zero-based value of 4 is stored as page 5; setting the same page does not mark
                // it changed.
                long valueToSet = (value + 1);
                if (chartMessage.PageNumber != valueToSet)
                {
                    chartMessage.PageNumber = valueToSet;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Persists the new metadata (page number) if acceptable
        /// </summary>
        public bool Save(IRendition rend)
        {
            //verify document and message are relavent
            if (chartMessage.ID > 0)
            {
                // Unsaved messages (ID 0 or less) are skipped, and Save always returns true.
                if (!(rend as Rendition).Document.DocumentType.IsMedicalOrPatientDocumentType(chartMessage.Session.DataSourceName))
                {
                    //Message was somehow moved from Chart to Non-chart,
                    //so remove message.
                    Delete(rend);
                }
                else
                {
                    if (chartMessage.DocumentID != (rend as Rendition).DocumentID)
                    {
                        //Document ID somehow switched, so remove any messages for this ID.
                        Delete(rend);
                    }
                    else if (isDirty)
                    {
                        DeficiencyTransactionLog dtl = new DeficiencyTransactionLog(chartMessage.Session, chartMessage.ChartID, DeficiencyTransactionLogAction.ChartMessagePageMoved);
                        dtl.DocumentID = chartMessage.DocumentID;
                        // The log records the one-based page.
                        dtl.ExtraInfo1 = Page + 1;
                        dtl.ExtraInfo2 = chartMessage.ID;
                        chartMessage.Update();
                        dtl.Save();
                    }
                }
            }

            return true;
        }

        // Remove any associated ChartMessages
        // if the corresponding document is being deleted.
        public bool Delete(IRendition rend)
        {
            DeficiencyTransactionLog dtl = new DeficiencyTransactionLog(chartMessage.Session, chartMessage.ChartID, DeficiencyTransactionLogAction.ChartMessagePageOrderRemoved);
            dtl.DocumentID = chartMessage.DocumentID;
            dtl.ExtraInfo1 = oldPageNumber;
            dtl.ExtraInfo2 = chartMessage.ID;

            // The message is reset to page 1 rather than deleted, and the log keeps its earlier
            // page.
            chartMessage.PageNumber = 1;
            chartMessage.Update();
            dtl.Save();

            return true;
        }

        public object Clone()
        {
            // The clone wraps a shallow copy of the message, so its dirty state is reset and the
            // old page is taken from that copy.
            return new ChartMessageMetaData(chartMessage.Clone() as ChartMessage);
        }
    }
}
