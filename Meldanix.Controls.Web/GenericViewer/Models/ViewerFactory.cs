/*
 * Chooses and builds the viewer for a document. ValidateDocumentRequest asks the GenericViewer
 * service for document defaults and writes the display type, file type and capability flags back
 * onto the DocumentRequest. GetViewerModel reads those fields to pick a UtilityDisplayControl and
 * wraps the request in a ViewerModel typed for that control. GetViewerControl then turns the model
 * into a web control by switching on the DisplayControl stored in the model. The model and control
 * switches therefore stay paired: each control case casts to the exact ViewerModel type that the
 * model switch created.
 */
using System;
using System.Linq;
using System.Web;
using Meldanix.Applications.Web;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Workflow;
using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web.GenericViewer.Models
{
    internal class ViewerFactory
    {
        /// <summary>
        /// Single static accessor that ValidateDocumentRequest uses to create and run its request.
        /// </summary>
        private static readonly MeldanixWebUtility.SoaAccessor _soa = MeldanixWebUtility.SoaAccessor.Instance;

        public static IViewerModel GetViewerModel(DocumentRequest documentRequest, ViewerConfiguration configuration)
        {
            // Reads FileType, DisplayType, MimeType and the capability flags that
            // ValidateDocumentRequest sets. The result is null when MultiViewer is chosen, and
            // GetViewerControl needs a non-null model.
            var displayControl = DetermineDisplayControl(documentRequest, configuration);
            return CreateViewerModel(documentRequest, configuration, displayControl);
        }

        /// <summary>
        /// Creates the appropriate viewer control from the viewerModel
        /// </summary>
        /// <param name="viewerModel">ViewerModel that holds all the Data model</param>
        /// <returns>MeldanixWebControl that represents the appropriate viewer</returns>
        public static MeldanixWebControl GetViewerControl(IViewerModel viewerModel)
        {
            MeldanixWebControl control;
            // An invalid default data model needs at least one error, because First throws
            // InvalidOperationException on an empty list; only the first error's message reaches
            // the ErrorViewerControl.
            if (viewerModel.DefaultDataModel.IsValid)
            {
                control = CreateViewerControl(viewerModel);
            }
            else
            {
                var error = viewerModel.DefaultDataModel.Errors.First();
                control = new ErrorViewerControl(error.Message);
            }
            return control;
        }

        public static DocumentValidationResponse ValidateDocumentRequest(DocumentRequest documentRequest)
        {
            DocumentValidationResponse documentValidationResponse = new DocumentValidationResponse();
            // The reply decides whether the document can be shown and which display and file types
            // drive DetermineDisplayControl.
            IRequest request = _soa.CreateRequest("GenericViewer", "GenericViewer\\GetDocumentDefaults");
            request.AddParameter("DocumentHandle", documentRequest.DocumentId);
            request.AddParameter("RevisionId", documentRequest.RevisionId);
            request.AddParameter("FileTypeId", documentRequest.FileTypeId);
            request.AddParameter("Context", documentRequest.ContextLocation);

            // The as cast turns a missing reply, or one that is not a Response, into null, and
            // that is reported below as a missing response.
            var response = _soa.ExecuteRequest(request) as Response;

            if (response == null)
            {
                // The message is fixed text and IsValid stays false.
                documentValidationResponse.ErrorMessage = "Missing get page response.";
            }
            else if (response.Parameters.Values["ErrorMessage"] != null)
            {
                // Any non-null ErrorMessage value, even an empty string, marks the request invalid
                // and skips every field below.
                documentValidationResponse.ErrorMessage = response.Parameters.Values["ErrorMessage"].ToString();
            }
            else
            {
                documentValidationResponse.IsValid = true;
                // Enum.Parse accepts a member name or a numeric string: "12" becomes
                // (DisplayType)12 even if no member has that value, while an unknown name throws
                // ArgumentException.
                documentRequest.DisplayType = (DisplayType)Enum.Parse(typeof(DisplayType), response.Parameters.Values["DisplayTypeId"].ToString());
                documentRequest.FileType = (FileTypes)Enum.Parse(typeof(FileTypes), response.Parameters.Values["FileTypeId"].ToString());
                // The value is turned into a string first, so only "True" or "False" in any case
                // parse and other text throws FormatException; the two flags below pass the raw
                // value, and there a null gives false.
                documentRequest.IsInfoPathDocument = Convert.ToBoolean(response.Parameters.Values["IsInfoPathDocument"].ToString());
                documentRequest.WopiSupported = Convert.ToBoolean(response.Parameters.Values["WopiSupported"]);
                documentRequest.IsMediaStreamSupported = Convert.ToBoolean(response.Parameters.Values["IsMediaStreamSupported"]);
                // MimeType is overwritten only when the reply has one, so any value already on the
                // request is kept otherwise; DetermineDisplayControl passes it to
                // MediaViewerControl.MimeSupported.
                if (response.Parameters.Values["MimeType"] != null)
                {
                    documentRequest.MimeType = response.Parameters.Values["MimeType"].ToString();
                }
            }

            // CanLoadDocument is read for any reply, including one that carries an error, so a
            // failed validation can still report whether loading is allowed; a missing value gives
            // false.
            if (response != null)
            {
                documentValidationResponse.CanLoadDocument = Convert.ToBoolean(response.Parameters.Values["CanLoadDocument"]);
            }

            return documentValidationResponse;
        }

        /// <summary>
        /// This method is responsible for determing the display control to use.
        /// This method is backwards compatable and is impacted by a OnBase configured web.config
        /// </summary>
        /// <param name="documentRequest">DocumentRequest</param>
        /// <param name="configuration">ViewerConfiguration</param>
        /// <returns>UtilityDisplayControl</returns>
        private static UtilityDisplayControl DetermineDisplayControl(DocumentRequest documentRequest, ViewerConfiguration configuration)
        {
            bool isInfoPathDocument = documentRequest.IsInfoPathDocument;
            bool isWOPISupported = documentRequest.WopiSupported;
            bool isMediaStreamSupported = documentRequest.IsMediaStreamSupported;
            // MultiViewer is the result when no branch below matches, and CreateViewerModel maps
            // it to a null model.
            UtilityDisplayControl displayControl = UtilityDisplayControl.MultiViewer;

            // This early return skips the DisplayFullText check at the end, so an invalid file
            // type or a not-applicable display type stays MultiViewer even when full text is
            // enabled.
            if (documentRequest.FileType == FileTypes.Invalid ||
                documentRequest.DisplayType == DisplayType.NotApplicable)
            {
                return UtilityDisplayControl.MultiViewer;
            }

            //The DisplayControlType logic below is complex do to backward compatibility issues and lack of enum descriptions in OnBase.
            if (configuration.FileTypeOverride != FileTypes.Invalid)
            {
                // Any override other than Invalid bypasses every file-type branch below. Only a
                // PDF override sets a control; any other override leaves MultiViewer unless
                // DisplayFullText applies.
                if (configuration.FileTypeOverride == FileTypes.PDF)
                {
                    displayControl = GetPDFDisplayControlType(configuration);
                }
            }
            // Gallery Collections
            else if (documentRequest.FileType == FileTypes.GalleryCollection || documentRequest.DisplayType == DisplayType.GalleryCollection)
            {
                // Each branch tests FileType or DisplayType, and the first match wins. For
                // example, FileType TIFF with DisplayType OLE reaches the FormsViewer branch
                // before the OLE branch is tested.
                displayControl = UtilityDisplayControl.Collection;
            }
            else if (documentRequest.FileType == FileTypes.Dicom || documentRequest.DisplayType == DisplayType.DICOM)
            {
                displayControl = UtilityDisplayControl.DicomViewer;
            }
            else if (documentRequest.FileType == FileTypes.VNADicom || documentRequest.DisplayType == DisplayType.VNADicom)
            {
                displayControl = UtilityDisplayControl.VNADicomViewer;
            }
            else if (documentRequest.FileType == FileTypes.PhysicalRecords || documentRequest.DisplayType == DisplayType.PhysicalRecord)
            {
                // Physical records share the Collection control with gallery collections, and
                // CreateViewerModel backs both with PhysicalRecordsViewerDataModel.
                displayControl = UtilityDisplayControl.Collection;
            }
            else if (documentRequest.FileType == FileTypes.Word ||
                     documentRequest.FileType == FileTypes.Text ||
                     documentRequest.FileType == FileTypes.RTF ||
                     documentRequest.FileType == FileTypes.XML ||
                     documentRequest.FileType == FileTypes.PowerPoint ||
                     documentRequest.FileType == FileTypes.Excel ||
                     documentRequest.FileType == FileTypes.Package ||
                     documentRequest.FileType == FileTypes.WordDoc ||
                     documentRequest.FileType == FileTypes.Html ||
                     documentRequest.FileType == FileTypes.CSV ||
                     documentRequest.FileType == FileTypes.Unity ||
                     documentRequest.FileType == FileTypes.OpenDocument ||
                     documentRequest.DisplayType == DisplayType.OfficeDocument ||
                     documentRequest.DisplayType == DisplayType.Txt ||
                     documentRequest.DisplayType == DisplayType.RTF ||
                     documentRequest.DisplayType == DisplayType.XML ||
                     documentRequest.DisplayType == DisplayType.PowerPoint ||
                     documentRequest.DisplayType == DisplayType.Excel ||
                     documentRequest.DisplayType == DisplayType.Unity ||
                     documentRequest.DisplayType == DisplayType.WordDoc ||
                     documentRequest.DisplayType == DisplayType.Package ||
                     documentRequest.DisplayType == DisplayType.CSV ||
                     documentRequest.DisplayType == DisplayType.Visio ||
                     documentRequest.DisplayType == DisplayType.OpenDocument ||
                     documentRequest.DisplayType == DisplayType.Html)
            {
                // With HTMLOnlyViewer set, DisplayFullText picks HtmlFullText over HTMLAutoText.
                // The final DisplayFullText check still replaces the result with FullText whenever
                // that flag is set.
                if (configuration.HTMLOnlyViewer)
                {
                    displayControl = configuration.DisplayFullText
                        ? UtilityDisplayControl.HtmlFullText
                        : UtilityDisplayControl.HTMLAutoText;
                }
                else
                {
                    displayControl = UtilityDisplayControl.ActiveX;
                }
            }
            //Adobe pdf forms
            else if (documentRequest.FileType == FileTypes.PDF ||
                     documentRequest.DisplayType == DisplayType.PDF ||
                     documentRequest.FileType == FileTypes.PDFOrigRevision ||
                     documentRequest.DisplayType == DisplayType.PDF2 ||
                     documentRequest.FileType == FileTypes.PDFAuto ||
                     documentRequest.DisplayType == DisplayType.CAD)
            {

                // DisplayType.CAD is routed here too, so CAD documents get the same browser or
                // built-in PDF choice as PDFs; CADForge is a separate display type tested later.
                displayControl = GetPDFDisplayControlType(configuration);
            }
            //Media
            else if (documentRequest.FileType == FileTypes.WaveFile ||
                     documentRequest.FileType == FileTypes.MPEG1 ||
                     documentRequest.FileType == FileTypes.M4A ||
                     MediaViewerControl.MimeSupported(documentRequest.MimeType))
            {
                // Media uses streaming only when the server said it can be streamed, and falls
                // back to the plain media viewer otherwise.
                displayControl = isMediaStreamSupported ? UtilityDisplayControl.MediaStreaming : UtilityDisplayControl.Media;
            }
            //Voice file
            else if (documentRequest.FileType == FileTypes.Voice ||
                     documentRequest.FileType == FileTypes.TIFF ||
                     documentRequest.DisplayType == DisplayType.TIFF ||
                     (documentRequest.DisplayType == DisplayType.MultiPageTIFF && isInfoPathDocument) ||
                     documentRequest.FileType == FileTypes.Video)
            {
                // MultiPageTIFF comes here only for InfoPath documents, and other MultiPageTIFF
                // documents fall to the form branch below.
                displayControl = UtilityDisplayControl.FormsViewer;
            }
            else if (documentRequest.FileType == FileTypes.DocumentOnly ||
                     documentRequest.FileType == FileTypes.Document ||
                     documentRequest.FileType == FileTypes.Folders ||
                     documentRequest.FileType == FileTypes.Keywords ||
                     documentRequest.DisplayType == DisplayType.Document ||
                     documentRequest.DisplayType == DisplayType.DocumentOnly ||
                     documentRequest.DisplayType == DisplayType.DocumentsOnly ||
                     documentRequest.DisplayType == DisplayType.Envelopes ||
                     documentRequest.DisplayType == DisplayType.Folder ||
                     documentRequest.DisplayType == DisplayType.KeywordRecord ||
                     documentRequest.DisplayType == DisplayType.EForm ||
                     (documentRequest.DisplayType == DisplayType.MultiPageTIFF && !isInfoPathDocument))
            {
                bool enableActiveXAutoFormViewing;
                // A missing or unparseable app setting leaves the flag false. Markup is therefore
                // the default, and ActiveX is used only when the setting reads true and
                // HTMLOnlyViewer is off.
                bool.TryParse(System.Web.Configuration.WebConfigurationManager.AppSettings["__dev_enableActiveXFormViewing"], out enableActiveXAutoFormViewing);

                // this is a form, determine which form do we use (ActiveX or Markup language) 
                if (configuration.HTMLOnlyViewer || !enableActiveXAutoFormViewing)
                {
                    displayControl = UtilityDisplayControl.Markup;
                }
                else
                {
                    displayControl = UtilityDisplayControl.ActiveX;
                }
            }
            //OLE
            else if (documentRequest.FileType == FileTypes.ExternalOLE ||
                     documentRequest.FileType == FileTypes.OleObject ||
                     documentRequest.FileType == FileTypes.Dialogic ||
                     documentRequest.FileType == FileTypes.WebPage ||
                     (documentRequest.DisplayType == DisplayType.OLE && documentRequest.FileType != FileTypes.Voice))
            {
                // WOPI support reported by ValidateDocumentRequest takes precedence over the OLE
                // viewer.
                displayControl = UtilityDisplayControl.OleViewer;

                if (isWOPISupported)
                {
                    displayControl = UtilityDisplayControl.WopiViewer;
                }
            }
            //Mailbox
            else if (documentRequest.FileType == FileTypes.Mailbox ||
                     documentRequest.FileType == FileTypes.Mailboxes)
            {
                // Mailboxes use the Web control, which CreateViewerModel backs with
                // UnityFormViewerDataModel and CreateViewerControl renders as UnityFormControl.
                displayControl = UtilityDisplayControl.Web;
            }
            else if (documentRequest.FileType == FileTypes.ESRI)
            {
                displayControl = UtilityDisplayControl.EsriMapViewer;
            }
            else if (documentRequest.DisplayType == DisplayType.CADForge)
            {
                // This is tested after every other branch, so a CADForge display type wins only
                // when nothing earlier matched.
                displayControl = UtilityDisplayControl.CADForgeViewer;
            }
            else
            {
                // Element and Locations file types are logged as a configuration error; every
                // unmatched case, logged or not, keeps MultiViewer.
                if (documentRequest.FileType == FileTypes.Element || documentRequest.FileType == FileTypes.Locations)
                {
                    Logging.ErrorViewerWriter.WriteMessage(LogLevel.Error, string.Format(
                        "Invalid viewer type configuration '{0}' on the file type '{1}' for document handle '{2}'",
                        "DisplayType",
                        "FileType",
                        documentRequest.DocumentId));
                }
            }

            // This runs last, so full text overrides every branch above, MultiViewer included, but
            // not the early return for invalid file or display types.
            if (configuration.DisplayFullText)
            {
                displayControl = UtilityDisplayControl.FullText;
            }

            return displayControl;
        }

        private static UtilityDisplayControl GetPDFDisplayControlType(ViewerConfiguration configuration)
        {
            // The PDF override and the PDF branch both call this, so both follow
            // EnableBrowserPdfViewer the same way.
            return configuration.EnableBrowserPdfViewer
                ? UtilityDisplayControl.BrowserPDF
                : UtilityDisplayControl.PdfViewer;
        }

        private static IViewerModel CreateViewerModel(
            DocumentRequest documentRequest, 
            ViewerConfiguration configuration, 
            UtilityDisplayControl displayControl)
        {
            // The model stays null for MultiViewer, which has no model.
            IViewerModel viewerModel = null;
            
            switch (displayControl)
            {
                case UtilityDisplayControl.ActiveX:
                    viewerModel = new ViewerModel<ActiveXViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.FormsViewer:
                    viewerModel = new ViewerModel<FileServiceViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.FullText:
                    // FullText keeps HtmlViewerDataModel as the type argument, which matches the
                    // cast in CreateViewerControl, but replaces DataModel with a
                    // FullTextViewerDataModel.
                    viewerModel = new ViewerModel<HtmlViewerDataModel>(documentRequest, configuration)
                    {
                        DataModel = new FullTextViewerDataModel()
                    };
                    break;
                case UtilityDisplayControl.HtmlFullText:
                    viewerModel = new ViewerModel<HtmlViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.HTMLAutoText:
                    viewerModel = new ViewerModel<HtmlImageViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.Markup:
                    viewerModel = new ViewerModel<MarkupViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.WopiViewer:
                    viewerModel = new ViewerModel<WopiViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.OleViewer:
                    viewerModel = new ViewerModel<OleViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.BrowserPDF:
                    // In the PDF pop-up context, the BrowserPDF control gets a
                    // PDFPopViewerDataModel. CreateViewerControl tells the two models apart by
                    // type, because both carry BrowserPDF.
                    if (documentRequest.ContextLocation == Contexts.PdfPopViewer)
                    {
                        viewerModel = new ViewerModel<PDFPopViewerDataModel>(documentRequest, configuration);
                    }
                    else
                    {
                        viewerModel = new ViewerModel<BrowserPdfViewerDataModel>(documentRequest, configuration);
                    }
                    break;
                case UtilityDisplayControl.Collection:
                    viewerModel = new ViewerModel<PhysicalRecordsViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.Media:
                    viewerModel = new ViewerModel<MediaViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.Web:
                    viewerModel = new ViewerModel<UnityFormViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.DicomViewer:
                    viewerModel = new ViewerModel<DicomViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.VNADicomViewer:
                    viewerModel = new ViewerModel<VNADicomViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.MediaStreaming:
                    viewerModel = new ViewerModel<MediaStreamViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.EsriMapViewer:
                    viewerModel = new ViewerModel<EsriMapViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.CADForgeViewer:
                    viewerModel = new ViewerModel<CADForgeViewerDataModel>(documentRequest, configuration);
                    break;
                case UtilityDisplayControl.MultiViewer:
                    break;
                case UtilityDisplayControl.PdfViewer:
                    // PdfViewer shares HtmlImageViewerDataModel with HTMLAutoText, and only the
                    // stored DisplayControl lets CreateViewerControl pick PdfViewerControl instead
                    // of ImageViewer.
                    viewerModel = new ViewerModel<HtmlImageViewerDataModel>(documentRequest, configuration);
                    break;
                 default:
                    // Any UtilityDisplayControl value not listed above throws here. A new value
                    // returned by DetermineDisplayControl needs a case in this switch and in
                    // CreateViewerControl.
                    throw new ArgumentOutOfRangeException("displayControl", displayControl, null);
            }

            if (viewerModel != null)
            {
                // CreateViewerControl switches on this stored value, so it must agree with the
                // data model type chosen above.
                viewerModel.DisplayControl = displayControl;
            }

            return viewerModel;
        }

        private static MeldanixWebControl CreateViewerControl(IViewerModel viewerModel)
        {
            MeldanixWebControl control = null;
            // Each cast expects the model to come from CreateViewerModel with the same
            // DisplayControl; a model with another type argument throws InvalidCastException.
            switch (viewerModel.DisplayControl)
            {
                case UtilityDisplayControl.ActiveX:
                    control = new ActiveX((ViewerModel<ActiveXViewerDataModel>)viewerModel);
                    break;
                case UtilityDisplayControl.FormsViewer:
                    control = new FileService((ViewerModel<FileServiceViewerDataModel>)viewerModel);
                    break;
                case UtilityDisplayControl.HtmlFullText:
                    control = new HTMLOnly((ViewerModel<HtmlViewerDataModel>)viewerModel);
                    break;
                case UtilityDisplayControl.HTMLAutoText:
                    control = new ImageViewer((ViewerModel<HtmlImageViewerDataModel>)viewerModel);
                    break;
                case UtilityDisplayControl.Markup:
                    control = new MarkupLanguageUtilityControl(((ViewerModel<MarkupViewerDataModel>)viewerModel));
                    break;
                case UtilityDisplayControl.OleViewer:
                    control = new OleViewerControl((ViewerModel<OleViewerDataModel>)viewerModel);
                    break;
                case UtilityDisplayControl.WopiViewer:
                    control = new WopiViewerControl(((ViewerModel<WopiViewerDataModel>)viewerModel));
                    break;
                case UtilityDisplayControl.PdfViewer:
                    control = new PdfViewerControl(((ViewerModel<HtmlImageViewerDataModel>)viewerModel));
                    break;
                case UtilityDisplayControl.BrowserPDF:
                    // The as cast separates the pop-up PDF model from the browser PDF model,
                    // because both carry BrowserPDF.
                    var pdfPopModel = viewerModel as ViewerModel<PDFPopViewerDataModel>;
                    if (pdfPopModel != null)
                    {
                        control = new PDFPopViewerControl(pdfPopModel);
                    }
                    else
                    {
                        control = new BrowserPdfViewerControl(((ViewerModel<BrowserPdfViewerDataModel>)viewerModel));
                    }
                    break;
                case UtilityDisplayControl.Collection:
                    control = new PhsyicalRecordsViewerControl((ViewerModel<PhysicalRecordsViewerDataModel>)viewerModel);
                    break;
                case UtilityDisplayControl.Media:
                    control = new MediaViewerControl(((ViewerModel<MediaViewerDataModel>)viewerModel));
                    break;
                case UtilityDisplayControl.FullText:
                    control = new IDOLViewerControl(((ViewerModel<HtmlViewerDataModel>)viewerModel));
                    break;
                case UtilityDisplayControl.Web:
                    control = new UnityFormControl(((ViewerModel<UnityFormViewerDataModel>)viewerModel));
                    break;
                case UtilityDisplayControl.DicomViewer:
                    control = new DicomViewerControl((ViewerModel<DicomViewerDataModel>)viewerModel);
                    break;
                case UtilityDisplayControl.VNADicomViewer:
                    control = new VNADicomViewerControl((ViewerModel<VNADicomViewerDataModel>)viewerModel);
                    break;
                case UtilityDisplayControl.MediaStreaming:
                    control = new MediaStreamViewerControl((ViewerModel<MediaStreamViewerDataModel>)viewerModel);
                    break;
                case UtilityDisplayControl.EsriMapViewer:
                    control = new EsriMapControl((ViewerModel<EsriMapViewerDataModel>)viewerModel);
                    break;
                case UtilityDisplayControl.CADForgeViewer:
                    control = new CADForgeViewerControl((ViewerModel<CADForgeViewerDataModel>)viewerModel);
                    break;
                case UtilityDisplayControl.MultiViewer:
                    break;
            }

            // A null control is returned for MultiViewer and for any display control without a
            // case above.
            return control;
        }
    }
}
