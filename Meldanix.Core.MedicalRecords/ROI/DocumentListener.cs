/*
 * Reacts to document events by removing a purged document's ID from ROI item records. The handler
 * passes only AfterPurge events on to OnPurge.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords;
using Meldanix.Logging;
using Meldanix.Types;
using System;

namespace Meldanix.Core.MedicalRecords.ROI
{
  public class DocumentListener : IDocumentListener
  {
    public DocumentEventHandler GetDocumentEventHandler()
    {
      return new DocumentEventHandler(DocumentEventHandler);
    }

    public static void DocumentEventHandler(
    Session session,
    Document document,
    EventManager.DocumentEventType eventType,
    EventManager.DocumentEventFlags flags,
    EventManager.DocumentEventProperties properties)
    {
      // Any exception is written to the error viewer and swallowed, so a failure here never
      // reaches the code that raised the event.
      try
      {
        if (eventType == EventManager.DocumentEventType.AfterPurge)
        {
          OnPurge(session, document);
        }
      }
      catch (Exception ex)
      {
        ErrorViewerWriter.Write(ex);
      }
    }

    public static void OnPurge(Session session, Document document)
    {
      // An ID of zero or less throws; when called through the handler, that exception is logged.
      if (document.ID <= 0)
        throw new ArgumentOutOfRangeException("document", "The Document ID must be greater than zero.");

      // Passes a one-element sequence holding the purged document's ID.
      ROIVPDItem.RemoveDocuments(session, document.ID.AsEnumerable());
    }
  }
}
