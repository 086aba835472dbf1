using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Services;
using Meldanix.Types;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Service class that provides methods to manage Zonal OCR forms.
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), @"Core\ZonalOCR"),
    Obsolete("This class is deprecated. Do not use in new development."),
    SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Pre-existing OnBase code")
    ]
    public class ZonalOCRService : ServiceClassBase
    {
        #region --GetZoneFormFields--

        /// <summary>
        /// Gets a document's Zonal OCR Form Template Keywords and their coordinates
        /// </summary>
        /// <remarks>
        /// Takes a document's itemnum url argument, and gets the document type's corresponding
        /// Zonal OCR form template and that template's zone keywords. It returns all zone keyword
        /// coordinates contained in the template.  
        /// 
        /// Request Parameters:
        /// REQUIRED: Itemnum - long (a stored documents itemnum)
        /// 
        /// Response Parameters
        /// REQUIRED: FormType - long
        /// REQUIRED: ZoneFormFields - ElementList of an Element for each Zone Keyword
        ///     Each Element has the following: 
        ///         zffnum - long (the zone form field number)
        ///         zfnum - long (the zone form number normally this is same for each occurrence - it is really a grouping mechanism)
        ///         pagenum - long (there is one zone template per page of the document)
        ///         keytypenum - long (the keyword type that is retrieved from the specified zone)
        ///         zleft - double (the left (smallest val of X) zone coordinate - this single coord from of all the other coords from all the other zones creates a rectangle. 
        ///                         another way of thinking about it is the leftmost part of the zone part of the template - remember X-0 indicates the top of the page)
        ///         zright - double (the right (largest val of X) zone coordinate - the page is 7772 in X-dimention)
        ///         ztop - double (the top (smallest val of Y) zone coordinate - one is enough for each zone)
        ///         zbtm - double (the bottom (largest val of Y) zone coordinate - the page is 10800 in Y-dimention)
        /// 
        /// Example
        /// 
        /// POST to '/OnBaseAgility/Services/ServiceAPI'
        /// The message body:
        /// {
        ///   "Method": "GetZoneFormFields",
        ///   "Service": "Core\\ZonalOCR",
        ///   "Params": {
        ///   "Itemnum": 10000123
        ///   }
        /// }
        /// 
        /// The response 
        /// {
        ///   "ResultCode":1,
        ///   "ErrorMessage":null,
        ///   "Method": "GetZoneFormFields",
        ///   "Service": "Core\\ZonalOCR",
        ///   "Params": {
        ///     "Itemnum": 0,
        ///     "FormType": 10001072,
        ///     "ZoneFormFields": [
        ///            {
        ///              "pagenum": 30000002,
        ///              "zffnum": 240000007,
        ///              "zright": 7772,
        ///              "zbtm": 2846.98059,
        ///              "zfnum": 10001073,
        ///              "keytypenum": 10001336,
        ///              "zleft": 0,
        ///              "ztop": 2576.42
        ///            },
        ///            {
        ///              "pagenum": 30000037,
        ///              "zffnum": 240000029,
        ///              "zright": 7772,
        ///              "zbtm": 2846.98059,
        ///              "zfnum": 10001073,
        ///              "keytypenum": 10001343,
        ///              "zleft": 0,
        ///              "ztop": 2576.42
        ///            }
        ///          ]
        ///   }
        /// }
        /// </remarks>
        [ServiceMethod("GetZoneFormFields"),
            ServiceParameter("Itemnum", true, ServiceParameterDirection.In),
            ServiceParameter("FormType", true, ServiceParameterDirection.Out),
            ServiceParameter("ZoneFormFields", false, ServiceParameterDirection.Out),
            Obsolete("This method is deprecated. Do not use in new development.")
            ]
        [ SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Pre-existing OnBase code")]
        private void GetZoneFormFields()
        {
            long itemnum = GetRequestProperty("Itemnum", 0L);
            ElementList zff = new ElementList("ZoneFormFields");
            DataCaptureDataAccess dcDa = new DataCaptureDataAccess(this.Session);
            long formTypeID = dcDa.GetAIFormIDFromDocumentID(itemnum);

            if (formTypeID > 0)
            {
                foreach (AIFormField f in AIFormField.GetFormFieldsByFormID(this.Session, formTypeID))
                {
                    Element zoneField = new Element("zff");
                    zoneField.Properties.Add("zffnum", f.ID);
                    zoneField.Properties.Add("zfnum", f.FormID);
                    zoneField.Properties.Add("pagenum", f.FieldPageID);
                    zoneField.Properties.Add("keytypenum", f.KeywordTypeID);
                    zoneField.Properties.Add("zleft", f.FieldLeft);
                    zoneField.Properties.Add("zright", f.FieldRight);
                    zoneField.Properties.Add("ztop", f.FieldTop);
                    zoneField.Properties.Add("zbtm", f.FieldBottom);
                    zff.Add(zoneField);
                }
            }
            SoaResponse.AddParameter("FormType", formTypeID);
            if (zff.Count > 0)
            {
                SoaResponse.AddParameter("ZoneFormFields", zff);
            }
        }
        #endregion

        #region --GetZoneOCRDataFields--

        /// <summary>
        /// Gets a document's Zonal OCR form data fields
        /// </summary>
        /// <remarks>
        /// Takes a documents itemnum as a url argument, and gets the document type's corresponding
        /// Zonal OCR zone data fields and returns all of the zone data field information, including
        /// the OCR Read Value.
        /// 
        /// Request Parameters:
        /// REQUIRED: Itemnum - long (A stored document's itemnum)
        /// 
        /// Response Parameters
        /// REQUIRED: ZoneOCRDataFields - ElementList of an Element for each Zone Data Field
        /// Each  Element has the following: 
        ///         pagenum - long (There is one zone template per page of the document)
        ///         keytypenum - long (The keyword type that is retrieved from the specified zone)
        ///         zfrmfldnum - long (the zone form field number)
        ///         ocrreadval - string (The OCR read value before correction)
        ///         zleft - double (The left (smallest val of X) zone coordinate - this single coord from of all the other coords from all the other zones creates a rectangle. 
        ///                         another way of thinking about it is the leftmost part of the zone part of the template - remember X-0 indicates the top of the page)
        ///         zright - double (The right (largest val of X) zone coordinate - the page is 7772 in X-dimention)
        ///         ztop - double (The top (smallest val of Y) zone coordinate - one is enough for each zone)
        ///         zbtm - double (The bottom (largest val of Y) zone coordinate - the page is 10800 in Y-dimention)
        ///         confidence - float (the accuracy of the OCRReadValue, 0.0 - bad 1.0 - perfect)
        ///         kwlink1 - string (the updated value for the keyword that has been verified by the user at the kwlink1 coord)
        ///         updatedvalue - string (the updated value for the OCRReadVAlue that has been verified by the user - only one occurrence)
        /// 
        /// Example
        /// 
        /// POST to '/OnBaseAgility/Services/ServiceAPI'
        /// The message body:
        /// {
        ///   "Method": "GetZoneOCRDataFields",
        ///   "Service": "Core\\ZonalOCR",
        ///   "Params": {
        ///   "Itemnum": 10000084
        ///   }
        /// }
        /// 
        /// The response 
        /// {
        ///   "ResultCode":1,
        ///   "ErrorMessage":null,
        ///   "Method":"GetZoneOCRDataFields",
        ///   "Service":"Core\\ZonalOCR",
        ///   "Params":
        ///   {"ZoneOCRDataFields": [
        ///    {
        ///      "updatedvalue": "",
        ///      "pagenum": 30000002,
        ///      "zright": 675.6,
        ///      "zbtm": 280.2,
        ///      "confidence": 0.950837668281552,
        ///      "zfrmfldnum": 240000015,
        ///      "kwlink1": "980.00",
        ///      "keytypenum": 10001336,
        ///      "null": "",
        ///      "ocrreadval": "98000",
        ///      "zleft": 534.18,
        ///      "ztop": 245.88
        ///    },
        ///    {
        ///      "updatedvalue": "",
        ///      "pagenum": 30000037,
        ///      "zright": 6598.26,
        ///      "zbtm": 2737.08,
        ///      "confidence": 0.96410368931815261,
        ///      "zfrmfldnum": 240000033,
        ///      "kwlink1": "",
        ///      "keytypenum": 10001343,
        ///      "null": "",
        ///      "ocrreadval": "Alive",
        ///      "zleft": 6338.22,
        ///      "ztop": 2579.88
        ///    }]
        ///   }
        /// }
        /// </remarks>
        [ServiceMethod("GetZoneOCRDataFields"),
            ServiceParameter("Itemnum", true, ServiceParameterDirection.In),
            ServiceParameter("ZoneOCRDataFields", false, ServiceParameterDirection.Out),
            Obsolete("This method is deprecated. Do not use in new development.")
            ]
        private void GetZoneOCRDataFields()
        {
            long itemnum = GetRequestProperty("Itemnum", 0L);

            ElementList zodf = new ElementList("ZoneOCRDataFields");
            foreach (AIDataField f in AIDataField.GetDataFieldsByDocumentID(this.Session, itemnum))
            {
                Element zoneDataField = new Element("zodf");
                zoneDataField.Properties.Add("pagenum", f.FieldPageID);
                zoneDataField.Properties.Add("keytypenum", f.KeywordTypeID);
                zoneDataField.Properties.Add("zfrmfldnum", f.FormFieldID);
                zoneDataField.Properties.Add("ocrreadval", f.OCRReadValue);
                zoneDataField.Properties.Add("zleft", f.FieldValueLeft);
                zoneDataField.Properties.Add("zright", f.FieldValueRight);
                zoneDataField.Properties.Add("ztop", f.FieldValueTop);
                zoneDataField.Properties.Add("zbtm", f.FieldValueBottom);
                zoneDataField.Properties.Add("confidence", f.Confidence);
                zoneDataField.Properties.Add("kwlink1", f.KeywordValueLink1);
                zoneDataField.Properties.Add("updatedvalue", f.UpdatedValue);
                zodf.Add(zoneDataField);
            }
            if (zodf.Count > 0)
            {
                SoaResponse.AddParameter("ZoneOCRDataFields", zodf);
            }
        }
        #endregion

        #region --GetAISuspectKeys--

        /// <summary>
        /// Returns a list of an image's OCR read suspect keyword values
        /// </summary>
        /// <remarks>
        /// Takes a documents itemnum as a url argument, gets the document's OCR's suspect key words and
        /// returns all of those keyword field values, ocr read value, updated value, suspect value, and the
        /// zone coordinates associated with that keyword value.
        /// 
        /// Request Parameters:
        /// REQUIRED: Itemnum - long (A stored document's itemnum)
        /// 
        /// Response Parameters
        /// REQUIRED: AISuspectKeys - ElementList of an Element for each Suspect Keyword Value
        /// Each  Element has the following: 
        ///         pagenum - long (There is one zone template per page of the document)
        ///         keytypenum - long (The keyword type that is retrieved from the specified zone)
        ///         ocrreadval - string (The OCR read value before correction)
        ///         updatedvalue - string (The updated value for the OCRReadVAlue that has been verified by the user)
        ///         svalue - string (The suspect value determined by OCR confidence and verification)
        ///         recnum - long (the OCR value record number)
        ///         zleft - double (The left (smallest val of X) zone coordinate - this single coord from of all the other coords from all the other zones creates a rectangle. 
        ///                         another way of thinking about it is the leftmost part of the zone part of the template - remember X-0 indicates the top of the page)
        ///         zright - double (The right (largest val of X) zone coordinate - the page is 7772 in X-dimention)
        ///         ztop - double (The top (smallest val of Y) zone coordinate - one is enough for each zone)
        ///         zbtm - double (The bottom (largest val of Y) zone coordinate - the page is 10800 in Y-dimention)
        /// 
        /// Example
        /// 
        /// POST to '/OnBaseAgility/Services/ServiceAPI'
        /// The message body:
        /// {
        ///   "Method": "GetAISuspectKeys",
        ///   "Service": "Core\\ZonalOCR",
        ///   "Params": {
        ///   "Itemnum": 10000084
        ///   }
        /// }
        /// 
        /// The response 
        /// {
        ///   "ResultCode":1,
        ///   "ErrorMessage":null,
        ///   "Method":"GetAISuspectKeys",
        ///   "Service":"Core\\ZonalOCR",
        ///   "Params": {
        ///     "AISuspectKeys": [
        ///            {
        ///              "pagenum":30000002,
        ///              "updatedvalue":"",
        ///              "zright":675.6,
        ///              "zbtm":280.2,
        ///              "recnum":890000023,
        ///              "keytypenum":10001336,
        ///              "svalue":"S",
        ///              "ocrreadval":"980.00",
        ///              "zleft":534.18,
        ///              "ztop":245.88
        ///         },
        ///        {
        ///              "pagenum":30000037,
        ///              "updatedvalue":"",
        ///              "zright":675.6,
        ///              "zbtm":280.38,
        ///              "recnum":890000028,
        ///              "keytypenum":10001343,
        ///              "svalue":"S",
        ///              "ocrreadval":"Alivé",
        ///              "zleft":534.18,
        ///              "ztop":245.88
        ///          }
        ///     }
        ///    ]
        ///   }
        /// }
        /// </remarks>
        [ServiceMethod("GetAISuspectKeys"),
            ServiceParameter("Itemnum", true, ServiceParameterDirection.In),
            ServiceParameter("AISuspectKeys", false, ServiceParameterDirection.Out),
            Obsolete("This method is deprecated. Do not use in new development.")
            ]
        private void GetAISuspectKeys()
        {
            long itemnum = GetRequestProperty("Itemnum", 0L);
            ElementList suspectKeys = new ElementList("AISuspectKeys");
            DataCaptureDataAccess dcDa = new DataCaptureDataAccess(this.Session);

            foreach (ICAPSuspectKeywordValue f in dcDa.GetAISuspectKeysByItemnum(itemnum))
            {
                Element skey = new Element("aiskey");
                skey.Properties.Add("pagenum", f.PageID);
                skey.Properties.Add("keytypenum", f.KeywordTypeID);
                skey.Properties.Add("ocrreadval", f.OCRReadValue);
                skey.Properties.Add("updatedvalue", f.UpdatedValue);
                skey.Properties.Add("svalue", f.SuspectValue);
                skey.Properties.Add("recnum", f.RecordNum);
                skey.Properties.Add("zleft", f.ZoneLeft);
                skey.Properties.Add("zright", f.ZoneRight);
                skey.Properties.Add("ztop", f.ZoneTop);
                skey.Properties.Add("zbtm", f.ZoneBottom);
                suspectKeys.Add(skey);
            }
            if (suspectKeys.Count > 0)
            {
                SoaResponse.AddParameter("AISuspectKeys", suspectKeys);
            }
        }
        #endregion
    }
}
