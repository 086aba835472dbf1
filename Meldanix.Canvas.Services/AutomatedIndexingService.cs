/*
 * Answers document and form lookups for the Canvas provider's advanced capture screens: the form
 * id and note text tied to a document, the zone layout of a form, and the values captured for a
 * document. The fId returned by GetFormId is the input GetFormFields expects, so a client resolves
 * the form before asking for its zones. No state is kept between calls. Each method builds its own
 * helpers from Session, and the two lists go into the response only when they hold at least one
 * element.
 */
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Types;

using Meldanix.Services;

using Meldanix.Canvas.Services.BatchScanningIndexing;

namespace Meldanix.Canvas.Services
{
    [ServiceClass( typeof(CanvasProvider), "DataCapture\\AdvancedCapture" )]
	public class AutomatedIndexingService : ServiceClassBase
	{
		[ ServiceMethod("GetFormId") ]
		[ ServiceParameter("dId", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("fId", true, ServiceParameterDirection.Output) ]
		void GetZoneOCRFormNum()
		{
			// Stays 0 when the session has no current index process, so the response always
			// carries fId even when no lookup ran and dId was never read.
			long fId = 0;
            ProcessServiceHelper proSer = new ProcessServiceHelper(this.Session, false);
            if (proSer?.CurrentIndexProcess != null)
			{
                long docId = this.GetRequestProperty("dId", 0L);
                fId = new DataCaptureDataAccess(this.Session).GetAIFormIDFromDocumentID(docId);
            }
			this.SoaResponse.AddParameter("fId", fId);
		}
		
		[ ServiceMethod("GetFormFields") ]
		[ ServiceParameter("fId", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("formFlds", false, ServiceParameterDirection.Output) ]
		void GetFormFields()
		{
			long formId = this.GetRequestProperty("fId", 0L);
          	ElementList servElemList = new ElementList( "f" );
          	// A missing or non-positive form id skips the query, which leaves the list empty and
          	// formFlds absent from the response.
          	if( formId > 0 )
			{
				foreach( AIFormField fld in AIFormField.GetFormFieldsByFormID(Session, formId) )
				{
                  	Element elem = new Element();
                    // Keys here are id, pgId and fBtm, while SerializationHelpers writes the same
                    // AIFormField data as fldId, fldPgId and fBottom, so a client reading one
                    // shape cannot read the other.
                    elem.Properties.Add("id", fld.ID);
                    elem.Properties.Add("fId", fld.FormID);
                    elem.Properties.Add("pgId", fld.FieldPageID);
                    elem.Properties.Add("ktId", fld.KeywordTypeID);
                    elem.Properties.Add("fLeft", fld.FieldLeft);
                    elem.Properties.Add("fRight", fld.FieldRight);
                    elem.Properties.Add("fTop", fld.FieldTop);
                    elem.Properties.Add("fBtm", fld.FieldBottom);
                  	servElemList.Add( elem );
				}
			}
          	// Callers must treat a missing formFlds as zero fields, because an empty list is never
          	// added; dataFlds below follows the same rule.
          	if( servElemList.Count > 0 )
			{
				this.SoaResponse.AddParameter( "formFlds", servElemList );
			}
        }
		
		[ ServiceMethod("GetDataFields") ]
		[ ServiceParameter("dId", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("dataFlds", false, ServiceParameterDirection.Output) ]
		void GetDataFields()
		{
			long docId = this.GetRequestProperty("dId", 0L);
          	ElementList servElemList = new ElementList( "d" );
          	// Unlike GetFormFields, this has no positive-id check and no index process check, so
          	// whatever docId resolves to, including 0, goes straight to the query.
          	foreach( AIDataField dataFld in AIDataField.GetDataFieldsByDocumentID(Session, docId) )
			{
              	Element elem = new Element();
                elem.Properties.Add("pgId", dataFld.FieldPageID);
                elem.Properties.Add("ktId", dataFld.KeywordTypeID);
                elem.Properties.Add("fieldId", dataFld.FormFieldID);
                elem.Properties.Add("ocrVal", dataFld.OCRReadValue);
                elem.Properties.Add("fLeft", dataFld.FieldValueLeft);
                elem.Properties.Add("fRight", dataFld.FieldValueRight);
                elem.Properties.Add("fTop", dataFld.FieldValueTop);
                elem.Properties.Add("fBtm", dataFld.FieldValueBottom);
                elem.Properties.Add("confid", dataFld.Confidence);
                elem.Properties.Add("kwLink1", dataFld.KeywordValueLink1);
                elem.Properties.Add("upVal", dataFld.UpdatedValue);
                elem.Properties.Add("dColor", dataFld.DisplayColor);
                elem.Properties.Add("sColor", dataFld.SuspectColor);
              	servElemList.Add( elem );
			}
          	if( servElemList.Count > 0 )
			{
				this.SoaResponse.AddParameter( "dataFlds", servElemList );
			}
        }

        [ ServiceMethod("GetAIFormNoteText") ]
		[ ServiceParameter("docId", true, ServiceParameterDirection.Input) ]
		[ ServiceParameter("note", false, ServiceParameterDirection.Output) ]
		void GetAIFormNoteText()
		{
			string aiNote = string.Empty;
            ProcessServiceHelper proSer = new ProcessServiceHelper(this.Session, false);
			// Same gate as GetZoneOCRFormNum: with no current index process, note is sent as an
			// empty string and docId is not read. This call's input is named docId where the
			// others use dId.
			if (proSer?.CurrentIndexProcess != null)
			{
				long docId = this.GetRequestProperty("docId", 0L);
				aiNote = new DataCaptureDataAccess(this.Session).GetAIFormNoteTextFromDocumentID(docId);
			}
			this.SoaResponse.AddParameter("note", aiNote);
        }
    }
}
