/*
 * Renders an HTML indexing form whose field initialization script carries extra per-keyword data:
 * a suspect flag, a highlight rectangle, a page ID, a display color and whether interactive data
 * capture (IDC) applies. A view is built through one of the CreateView overloads, and the second
 * overload also records the scan queue's IDC support and a per-keyword exclusion map.
 * GetZonalOCRData loads the document's zone form fields and captured data into fields, and the two
 * write overrides later read them. Until it runs, or when the document has no zone form, every
 * keyword field is written with default coordinates and no color.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Meldanix.Common.Core.Html;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.DataCapture;
using Meldanix.Common.DataCapture.Interface;
using Meldanix.Common.Forms;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Data;
using Meldanix.Keywords;
using Meldanix.Types;

namespace Meldanix.Canvas.Services.BatchScanningIndexing
{
  internal class IndexingView : HtmlView
  {
    /// <summary>
    /// Zone definition fields of the document's capture form, set only by GetZoneFormFields and
    /// null until then.
    /// </summary>
    private AIFormFieldList _aiFormFieldList;
    /// <summary>
    /// Captured values for the document, loaded only right after GetZoneFormFields has found a
    /// form.
    /// </summary>
    private AIDataFieldList _aiDataFieldList;
    private bool _scanQueueSupportsIDC;
    /// <summary>
    /// Maps a keyword type ID to an exclusion flag; it starts empty and may be replaced by
    /// setIDCFeatures.
    /// </summary>
    private Dictionary<long, bool> _excIDCByKeyId = new Dictionary<long, bool>();
    /// <summary>
    /// Set by GetZonalOCRData; while it is null, GetDataSource falls back to an empty data source
    /// name.
    /// </summary>
    private Session _session;

    public IndexingView(FormContext context)
      : base(context)
    {
    }

    internal static IndexingView CreateView(FormContext context)
    {
      ValidateContext(context);

      IndexingView view = new IndexingView(context);
      view.Initialize(null);
      return view;
    }

    internal static IndexingView CreateView(FormContext context, Dictionary<long, bool> ExcludeFromInteractiveDataCaptureByKeyTypeID, bool scanQueueSupportsIDC = false)
    {
      ValidateContext(context);

      IndexingView view = new IndexingView(context);
      view.Initialize(null);
      // Without this call the scan queue flag stays false, so no field is reported as IDC-enabled.
      view.setIDCFeatures(scanQueueSupportsIDC, ExcludeFromInteractiveDataCaptureByKeyTypeID);
      return view;
    }

    protected override IEnumerable<HtmlResource> GetScriptResources()
    {
      // Keeps every base script and adds the embedded IndexingForm.js resource from this assembly.
      return new List<HtmlResource>(base.GetScriptResources())
      {
        new HtmlResource(Assembly.GetExecutingAssembly(),
          "Meldanix.Canvas.Services.BatchScanningIndexing.IndexingForm.js",
        true)
      };
    }

    protected override void WriteFieldInitializationJavascript(
      TextWriter writer, FormWriterSettings settings, FormField field)
    {
      // Defaults written when the field is not a keyword or no zone data was loaded: not suspect,
      // a zero rectangle, page 0 and an empty color.
      bool isSuspect = false;
      string KeywordDisplayColor = string.Empty;
      long pageId = 0;
      int top = 0, left = 0, right = 0, bottom = 0;
      FieldValue fieldValue = field.GetFieldValueFromContext(Context);

      if (field.FieldSource == FormKeyName.FieldSourceType.KEYWORD)
      {
        // Either list being set means GetZonalOCRData found a zone form; a parent ID of 0 is
        // passed here, where repeater items pass their record number.
        if (_aiFormFieldList != null || _aiDataFieldList != null)
        {
          GetKeywordCoordinatesAndDisplayColor(field, fieldValue, 0, out pageId, out top, out left, out right,
                                               out bottom, out isSuspect, out KeywordDisplayColor);
        }
      }
      bool isFieldEnabledForIDC = doesFieldSupportIDC(field.FieldSourceParameter);
      // Wraps the base field arguments in Field.initializeIndexingField and appends suspect, left,
      // top, right, bottom, page ID, quoted color and IDC flag in that order; e.g. left 10, top
      // 20, right 110, bottom 40, page 5 and a suspect match give ",
      // true,10,20,110,40,5,'#FF0000',false)".
      writer.Write("Field.initializeIndexingField(");
      base.WriteFieldInitializationJavascript(writer, settings, field);
      writer.Write(", " + isSuspect.ToString().ToLowerInvariant() + "," + left.ToString() +
                   "," + top.ToString() + "," + right.ToString() +
                   "," + bottom.ToString() + "," + pageId.ToString() + ",'" + KeywordDisplayColor + "'," + isFieldEnabledForIDC.ToString().ToLowerInvariant() + ")");
    }

    protected override void WriteRepeaterFieldValueInitialization(
      TextWriter writer, bool modified, RepeaterItem repeaterItem,
      RepeaterFieldValue fieldValue)
    {
      FormField field = null;
      FieldValue value = null;

      // Finds the sub-value equal to fieldValue to get its form field and value; nothing is
      // written when none matches or its field is not a FormField.
      foreach (RepeaterFieldValue subValue in repeaterItem.Values)
      {
        if (subValue == fieldValue)
        {
          field = subValue.Field as FormField;
          value = subValue.Value;
          break;
        }
      }

      if (field == null)
      {
        return;
      }

      bool isSuspect = false;
      long pageId = 0;
      int top = 0, left = 0, right = 0, bottom = 0;
      string KeywordDisplayColor = string.Empty;


      if (field.FieldSource == FormKeyName.FieldSourceType.KEYWORD)
      {
        if (_aiFormFieldList != null || _aiDataFieldList != null)
        {
          // The repeater record number is passed as the parent ID for matching, unlike the 0 used
          // for ordinary fields.
          GetKeywordCoordinatesAndDisplayColor(field, value, Convert.ToInt64(repeaterItem.RecordNum), out pageId,
                                               out top, out left, out right, out bottom, out isSuspect, out KeywordDisplayColor);
        }
      }

      bool isFieldEnabledForIDC = doesFieldSupportIDC(field.FieldSourceParameter);
      // Writes the field ID and its value in storage format, or null, both escaped for JavaScript,
      // then the modified flag and the zone arguments in the same order as field initialization.
      writer.WriteLine("addedRepeaterField = repeaterItem.setFieldValue('" +
        HtmlUtility.EscapeStringForJavascript(fieldValue.Field.ID) + "', " +
        ((fieldValue.Value != null)
        ? "'" + HtmlUtility.EscapeStringForJavascript(fieldValue.Value.GetLocalizedString(ValueFormat.UnityFormStorageFormat)) + "'"
        : "null") + ", " + modified.ToString(CultureInfo.InvariantCulture).ToLower() + ", " + isSuspect.ToString().ToLowerInvariant() + "," + left.ToString() +
        "," + top.ToString() + "," + right.ToString() + "," + bottom.ToString() + "," + pageId.ToString() + ",'" + KeywordDisplayColor + "'," + isFieldEnabledForIDC.ToString().ToLowerInvariant() + ")");
    }

    public void GetZonalOCRData(long itemnum, Session session)
    {
      _session = session;

      // First, attempt to retrieve the zone document type form fields.
      // If the document type is not assigned to a zone definition, this will
      // be skipped.
      bool zoneFormFieldsExist = GetZoneFormFields(itemnum);

      // If zone OCR data will be applicable to any of the indexing fields,
      // then retrieve it.
      if (zoneFormFieldsExist)
      {
        // Captured data loads only after a form was found; an empty data list still leaves every
        // field at its defaults, because matching, suspect and coordinate checks all need a
        // non-empty list.
        GetZoneOCRDataField(itemnum);
        return;
      }
    }

    private bool GetZoneFormFields(long itemnum)
    {
      DataCaptureDataAccess dAccess =
        new DataCaptureDataAccess(GetDataSource());
      long formID = dAccess.GetAIFormIDFromDocumentID(itemnum);
      // A form ID above zero means the document is tied to a zone form; 0 or a negative value
      // leaves both lists unloaded.
      if (formID > 0)
      {
        _aiFormFieldList = AIFormField.GetFormFieldsByFormID(_session, formID);
        return true;
      }
      return false;
    }

    private bool GetZoneOCRDataField(long documentId)
    {
      // Retrieve the AIDataFields for this document
      _aiDataFieldList = AIDataField.GetDataFieldsByDocumentID(_session, documentId);

      return _aiDataFieldList.Count > 0;
    }

    private void GetKeywordCoordinatesAndDisplayColor(FormField field, FieldValue fieldValue,
                                    long parentId, out long pageID, out int top, out int left, out int right,
                                    out int bottom, out bool isSuspect,
                                    out string keywordDisplayColor)
    {

      ValueFormat valueFormat = BatchProcessService.GetValueFormat(field, GetDataSource());

      // The value is normalized with the field's format before it is passed to matching; a null
      // value becomes an empty string.
      string val = fieldValue != null ? fieldValue.GetNormalizedString(valueFormat) : string.Empty;

      // For keyword fields the source parameter holds the keyword type ID, which is looked up
      // among the data source's keyword types.
      long keywordTypeId = Convert.ToInt64(field.FieldSourceParameter);

      KeywordType kt = KeywordType.GetKeywordTypes(GetDataSource()).Find(keywordTypeId);

      AIDataField matchingInstance = null;
      AIFormField matchingDefinition = null;

      FindMatchingIndexingField(field, fieldValue, parentId, kt, val,
        out matchingDefinition, out matchingInstance);

      isSuspect = ISSuspect(field, fieldValue, 0, matchingDefinition, matchingInstance);

      GetCoordinates(field, fieldValue, 0, out top, out left, out right, out bottom, out pageID,
        matchingDefinition, matchingInstance);

      // Usually keyword colors have an alpha attached; this makes sense for native HED,
      // but for HTML we need to convert it to an HTML color of "#HHHHHH"
      string displayColor =
        AdvancedCaptureUtility.GetKeywordDisplayColor(matchingInstance, isSuspect);
      // Drops the first two characters, the alpha pair, and prefixes "#", so "FF3366CC" becomes
      // "#3366CC"; a null or empty color passes through unchanged.
      keywordDisplayColor = StringUtils.IsNotNullOrEmpty(displayColor)
        ? "#" + displayColor.Substring(2)
        : displayColor;
    }

    private void FindMatchingIndexingField(FormField formField, FieldValue fieldValue,
        long parentId, KeywordType kt, string value,
        out AIFormField matchingdef, out AIDataField matchinginst)
    {
      matchingdef = null;
      matchinginst = null;

      // Matching needs both form fields and captured data; otherwise both outputs stay null, which
      // later means not suspect and default coordinates.
      if (_aiFormFieldList != null && _aiFormFieldList.Count > 0
        && _aiDataFieldList.Count > 0)
      {
        DataCaptureDataAccess.FindIndexingField(_aiDataFieldList,
          _aiFormFieldList, parentId, kt.ID, value, kt, out matchingdef,
          out matchinginst);
      }
    }

    private bool ISSuspect(FormField formField, FieldValue fieldValue,
      long parentID, AIFormField matchingdef, AIDataField matchinginst)
    {
      // Suspect only when a captured value was matched, its UpdatedValue is empty and its
      // confidence counts as suspect; a matched value with an UpdatedValue is never suspect.
      return _aiFormFieldList != null
        && _aiFormFieldList.Count > 0
        && _aiDataFieldList.Count > 0
        && matchinginst != null && StringUtils.IsNullOrEmpty(matchinginst.UpdatedValue)
        && AdvancedCaptureUtility.GetIsSuspectField(matchinginst.Confidence);
    }

    private void GetCoordinates(FormField formField, FieldValue fieldValue,
      long parentID, out int top, out int left, out int right,
      out int bottom, out long pageID, AIFormField matchingdef, AIDataField matchinginst)
    {
      top = 0;
      left = 0;
      right = 0;
      bottom = 0;
      // A page ID of -1 marks no matched definition here, unlike the 0 written when zone data was
      // never loaded; coordinates are filled only from a matched definition.
      pageID = -1;
      if (_aiFormFieldList != null
        && _aiFormFieldList.Count > 0
        && _aiDataFieldList.Count > 0
        && matchingdef != null)
      {
        AdvancedCaptureUtility.GetCoordinates(matchingdef, matchinginst,
          ref top, ref left, ref right, ref bottom, ref pageID);
      }
    }

    private string GetDataSource()
    {
      return _session == null ? string.Empty : _session.DataSourceName;
    }

    private void setIDCFeatures(bool scanQueueSupportsIDC, Dictionary<long, bool> excludedFromIDCByKeywordId)
    {
      _scanQueueSupportsIDC = scanQueueSupportsIDC;
      _excIDCByKeyId = excludedFromIDCByKeywordId;
    }
    private bool doesFieldSupportIDC(string fieldKeywordId)
    {
      // Supported only when the queue supports IDC and the keyword ID is in the map with a false
      // flag; an unparsable ID becomes 0 and an absent key counts as excluded, so with map {101:
      // false, 102: true}, 101 is enabled while 102 and 103 are not.
      bool supportsIDC = false;
      // Do this check first, as if it doesn't pass then we won't need to hit
      // the server for the exclusions
      if (_scanQueueSupportsIDC)
      {
        long keyId = 0;
        long.TryParse(fieldKeywordId, out keyId);
        bool isKeywordExcluded = true;
        if (_excIDCByKeyId.ContainsKey(keyId))
          _excIDCByKeyId.TryGetValue(keyId, out isKeywordExcluded);
        supportsIDC = !isKeywordExcluded;

      }

      return supportsIDC;
    }
  }
}
