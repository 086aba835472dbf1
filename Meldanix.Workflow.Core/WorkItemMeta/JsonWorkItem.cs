/*
 * Wraps a parsed JSON object as a work item that only exists to answer JSON path queries. The
 * constructor parses the text once, and every path method passes the root token to JsonPathUtils.
 * Identity values are fixed: ID, ClassID, ItemTypeID, UserID and Institution are 0 and Name is
 * "JsonWorkItem". The store, refresh and metadata members change nothing, and the check members
 * return true.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Meldanix.Workflow.Core.WorkItemMeta
{
    public class JsonWorkItem: IWorkItem
    {
        private readonly JToken _jsonRootToken;

        public JsonWorkItem(string json)
        {
            var deserializerSettings = new JsonSerializerSettings();
            // With DateParseHandling.None, date-like strings stay as JSON strings instead of
            // becoming DateTime values, so path lookups see the text as written.
            deserializerSettings.DateParseHandling = DateParseHandling.None; 
            _jsonRootToken = JsonConvert.DeserializeObject<JObject>(json, deserializerSettings);
        }

        /// <summary>
        /// The indexer returns null for any key and discards anything assigned to it.
        /// </summary>
        public object this[object key] { get => null; set { } }

        public long ItemTypeID => 0;

        public Meldanix.Workflow.WorkItemType WorkItemType => Meldanix.Workflow.WorkItemType.Json;

        public long ID => 0;

        public long ClassID => 0;

        public bool UniqueWorkItemIDRequiresClassID => false;

        public string Name => "JsonWorkItem";

        public string DecoratedNameLocalized => Name;

        public long UserID => 0;

        /// <summary>
        /// With ID fixed at 0, every instance gets the same text, "0 (Type Json)", so these strings
        /// cannot tell two JSON items apart.
        /// </summary>
        string IWorkItem.IdentificationStringShort => $"{ID} (Type {((IWorkItem)this).WorkItemType})";

        string IWorkItem.IdentificationStringLong => $"{ID} '{Name}' (Type {((IWorkItem)this).WorkItemType})";

        public System.DateTime Date { get => Meldanix.BelviZaEmptyTime.Value; set { } }
        public bool IsActive => true;
        public bool IsAvailable => true;
        public System.DateTime InitialDate => Meldanix.BelviZaEmptyTime.Value;
        public long Institution => 0;
        public IEnumerable<Meldanix.Workflow.IWorkItemDisplayItem> DisplayItems => Enumerable.Empty<Meldanix.Workflow.IWorkItemDisplayItem>();
        public string NameLocalized => Name;

        /// <summary>
        /// The path is run against the root object parsed in the constructor, and the found value
        /// is written into propertyBag under propertyName.
        /// </summary>
        public bool TrySetPropertyFromJsonPath(string jsonPath, string propertyName, IPropertyBag propertyBag)
        {
                    return JsonPathUtils.TrySetPropertyFromJsonPath(jsonPath, _jsonRootToken, propertyName, propertyBag);
        }

        public void AddKeywordFromJsonPaths(Session session, System.Tuple<string, long>[] jsonPathAndKeywordTypeId, DocumentType documentType, KeywordRecordList keywordRecords,
            IWorkflowTrace trace)
        {
            JsonPathUtils.AddKeywordFromJsonPaths(session, _jsonRootToken, jsonPathAndKeywordTypeId, documentType, keywordRecords, trace);
        }

        public long[] ExecuteJsonPathAsInt64Array(string jsonPath)
        {
            return JsonPathUtils.ExecuteJsonPathAsInt64Array(_jsonRootToken, jsonPath);
        }

        public IEnumerable<object> ExecuteJsonPath(string jsonPath, out System.TypeCode typeCode)
        {
            return JsonPathUtils.GetValuesFromJsonPath(this._jsonRootToken, jsonPath, out typeCode);
        }

        public List<Keyword> CreateKeywordsFromJsonPath(Session session, string jsonPath, KeywordType keywordType,
            IWorkflowTrace trace)
        {
            return JsonPathUtils.CreateKeywordsFromJsonPath(session, _jsonRootToken, jsonPath, keywordType, trace);
        }

        public bool AccessPermitted(Meldanix.ISession session)
        {
             return true;
        }

        public bool Equals(IWorkItem other)
        {
            // Two JsonWorkItem instances built from the same JSON string are not equal here,
            // because each constructor call parses its own token tree. Anything that is not a
            // JsonWorkItem, including null, also gives false.
            var o = other as JsonWorkItem;
            // workflow appears to want an actual .NET single reference comparison instead of a .Equals reference comparison
            return o != null && ReferenceEquals(this._jsonRootToken, o._jsonRootToken);
        }

        public object GetMetadataValue(string valueName)
        {
            return null;
        }

        public bool IsEquivalentItemTypeID(long itemTypeID)
        {
            return true;
        }

        public void Refresh()
        {
        }

        public void RefreshMetadata()
        {
        }

        public bool RefreshName()
        {
            return true;
        }

        public bool RuntimeSecurityCheck(Meldanix.ISession session, bool forcecheck)
        {
            return true;
        }

        /// <summary>
        /// Store persists nothing, whatever flags or options are passed.
        /// </summary>
        public void Store(Meldanix.ISession session, long flags, long options, bool storeMetadata, bool newItem)
        {
        }

        public bool StoreMetadata(StoreMetadataValidationOptions validationOptions = StoreMetadataValidationOptions.All)
        {
            return true;
        }
    }
}
