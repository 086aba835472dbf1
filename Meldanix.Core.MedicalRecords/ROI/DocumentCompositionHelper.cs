/*
 * Composes a document from a template filled with the ROI request's XML, archives it, tags it with
 * the request ID keyword when the facility has one configured and the document's type carries it,
 * then lifts the view privilege check for the session. It returns the new document's ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.MedicalRecords.ROI;
using Meldanix.DocumentComposition.Core;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Shared.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
  internal class DocumentCompositionHelper
  {
    internal static long CreateComposedDocument(Session session, ROIRequest request, long templateID)
    {
      // A templateID of zero or less throws before any template lookup or composition.
      Guard.VerifyArgumentGreaterThanZero(templateID, "templateID");

      // The template's keyword inheritance and destination document type are copied into the
      // request data.
      Template dcTemplate = Utility.GetTemplate(session, templateID);

      var dcModule = new Meldanix.DocumentComposition.Core.Modules.Module(session);

      // The composition reads its data from request.ToXml(), and the template supplies keyword
      // inheritance and the destination document type.
      DocumentRequestData docReqData = new DocumentRequestData
      {
        InheritKeywords = dcTemplate.InheritKeywords,
        DocTypeID = dcTemplate.DestDocumentTypeID,
        ObjectID = 0L,
        TemplateID = templateID,
        Xml = request.ToXml()
      };

      DocumentRequest docRequest = new DocumentRequest(docReqData);
      // ComposeDocument must run on docRequest before ArchiveDocument, which stores the result and
      // returns the Document.
      dcModule.ComposeDocument(docRequest);
      Document document = dcModule.ArchiveDocument(docRequest);

      ROIFacility facility = ROIFacility.FromID(session, request.FacilityID);
      // A RequestIDKeywordID of zero or less means no keyword is configured, so the document is
      // left untagged.
      if (facility.RequestIDKeywordID > 0)
      {
        var keywordType = KeywordType.FromID(session.DataSourceName, facility.RequestIDKeywordID);
        // The keyword is added only when the archived document's keyword types include it;
        // otherwise it is skipped without an error.
        if (keywordType != null && document.KeywordTypeContainer.KeywordTypes.Contains(keywordType))
        {
          var requestIdKeyValue = keywordType.CreateKeywordValue(session);
          // The value is the request ID as text; for example, request 1234 becomes "1234".
          requestIdKeyValue.TrySetNormalizedValue(request.ID.ToString(), 0);
          var reqIdKeyword = Meldanix.Common.Core.Keywords.Keyword.CreateNewKeyword(session, keywordType, requestIdKeyValue);
          document.AddKeyword(reqIdKeyword);
          StorageHandler.StoreKeywordsOnDocument(session, document, new DocumentStorageProperties());
        }
      }

      // The session can then view the new document without the usual document privilege check.
      var overRideDocumentPrivChecks = session.Security.OverrideDocumentPrivilegeChecks(document.ID, DocumentPrivilege.View);
      session.Security.AddKeyToSecurityMapList(overRideDocumentPrivChecks);
      return document.ID;
    }
  }

}
