/*
 * Keeps a form instance's values for a document, routing each field by its effective source.
 * Keyword-bound fields and repeaters go to the keyword record list, document-property fields are
 * read only, and all other values go through the XML processor. Successful keyword writes are
 * copied to the XML as well. Initialize sets the form and records, then
 * InitializeExistingXmlDocument or InitializeNewXmlDocument must create the XML processor before
 * any value is read or written. Setters call the OnBefore and OnAfter hooks around their work.
 * Commit passes the trackers queued by repeater writes to StoreDocument and takes the returned
 * record list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;
using Meldanix.Common.Core.UnityForms.Attachments;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A data adapter whose form instance is a document: the form's XML (a rendition of file type
    /// Unity Form) holds every field's value, and the document's keywords the values of the
    /// keyword-bound fields. The latest revision reads keyword-bound fields from the keywords;
    /// an older one reads everything from its XML.
    /// </summary>
    public abstract class UnityFormDocumentDataAdapterBase : KeywordDataAdapterBase
    {
        protected UnityForm _unityForm;
        /// <summary>The file type of the form's XML rendition.</summary>
        protected long _filetype = (long)FileTypes.UnityFormHtml;
        /// <summary>
        /// When true, Commit throws and the value, repeater and nested table setters return false
        /// without changing anything.
        /// </summary>
        protected bool _isreadonly;
        /// <summary>True when keyword-bound fields are read from the XML too (an older revision).</summary>
        protected bool _getAllFieldsFromXML;
        protected bool _overrideModifyRights;
        /// <summary>
        /// Null until one of the two XML initializers runs; Data-source reads and every successful
        /// write use it.
        /// </summary>
        protected FieldValueXmlProcessor _xmlProcessor;
        /// <summary>
        /// Filled by TryGetSignatureValue on the first non-null read; a null result isn't stored,
        /// so it is fetched again next time.
        /// </summary>
        protected readonly Dictionary<SignatureFormField, SignatureFieldValue> _signatureValuesByField = new Dictionary<SignatureFormField, SignatureFieldValue>();

        /// <summary>
        /// Kept only in memory: nothing in this class writes these instances to the XML or the
        /// keywords.
        /// </summary>
        private readonly Dictionary<NestedTableFormField, NestedTableInstance> _nestedTables = new Dictionary<NestedTableFormField, NestedTableInstance>();
        /// <summary>
        /// Gets one entry per keyword-bound repeater write, pairing the repeater ID with the
        /// pending changes of records that were new then. Commit passes the list to StoreDocument
        /// and clears it.
        /// </summary>
        private readonly List<Tuple<string, RepeaterFieldChangeTracker>> _newMikgTrackers = new List<Tuple<string, RepeaterFieldChangeTracker>>();

        /// <summary>The keyword records the keyword-bound fields read and write.</summary>
        protected KeywordRecordList KeywordRecordList => _keywordRecordList;

        /// <summary>
        /// The returned record list replaces the adapter's own after the store.
        /// </summary>
        protected abstract KeywordRecordList StoreDocument( List<Tuple<string, RepeaterFieldChangeTracker>> newMikgTrackers, bool initiateWorkflow, FormInstance formInstance);
        protected abstract Meldanix.Core.PageData GetDocumentPageData();
        /// <summary>
        /// The out flag decides whether the current value is read before the write so the change
        /// info carries it.
        /// </summary>
        protected abstract void OnBeforeSetField(out bool preserveOldValue);
        protected abstract void OnAfterSetField(bool setSuccessful, FieldChangeInfo changeInfo);
        protected abstract void OnBeforeSetRepeater(out bool preserveOldValue);
        protected abstract void OnAfterSetRepeater(IEnumerable<RepeaterFieldChangeInfo> changeInfo);
        protected abstract void SetAutoIncrementingValuesForUnsetKeywords();
        /// <summary>
        /// Null means no stored signature, which TryGetSignatureValue reports as false.
        /// </summary>
        protected abstract SignatureFieldValue GetSignatureValueCore(SignatureFormField field);
        /// <summary>
        /// Null means the property has no value, and TryGetValue then returns false.
        /// </summary>
        protected abstract string GetDocumentPropertyValue(DocumentProperty prop);

        /// <summary>
        /// Takes the form, the document (0 for a new one) and the keyword records its
        /// keyword-bound fields use; a new form without records starts with none.
        /// </summary>
        protected void Initialize(UnityForm unityForm, long documentID, IDocumentType documentType, KeywordRecordList keywordRecordList, bool overrideModifyRights)
        {
            _unityForm = unityForm;
            // A null list becomes an empty one, so later record lookups never meet null.
            _keywordRecordList = keywordRecordList ?? new KeywordRecordList();
            _overrideModifyRights = overrideModifyRights;
        }

        /// <summary>Reads the stored document's XML.</summary>
        protected void InitializeExistingXmlDocument()
        {
            // The page data is disposed as soon as the processor's constructor returns, so the
            // stream is available only during construction.
            using (Meldanix.Core.PageData pageData = GetDocumentPageData())
            {
                _xmlProcessor = new FieldValueXmlProcessor(pageData.Stream);
            }
        }

        /// <summary>A new form's XML: no values yet.</summary>
        protected void InitializeNewXmlDocument()
        {
            _xmlProcessor = new FieldValueXmlProcessor();
        }

        public override bool IsReadOnly
        {
            get { return _isreadonly; }
        }

        public override void Commit(string instanceID, bool initiateWorkflow)
        {
            // Commits with no form instance, so StoreDocument gets null for it.
            Commit(instanceID, initiateWorkflow, null);
        }

        /// <summary>
        /// Stores the document (new, or a new revision or the same one of a stored one): the
        /// auto-increment keywords still blank get their numbers first, and the records the store
        /// returns are the adapter's from then on.
        /// </summary>
        public virtual void Commit(string instanceID, bool initiateWorkflow, FormInstance formInstance)
        {
            if (_isreadonly)
            {
                throw new InvalidOperationException("The form is read-only and cannot be stored.");
            }
            // Runs before the store so that blank auto-increment keywords are stored with their
            // numbers.
            SetAutoIncrementingValuesForUnsetKeywords();
            // The trackers are copied and the list is cleared before storing. A later commit can't
            // pass the same trackers again, and the list is empty even if StoreDocument throws.
            List<Tuple<string, RepeaterFieldChangeTracker>> trackers = new List<Tuple<string, RepeaterFieldChangeTracker>>(_newMikgTrackers);
            _newMikgTrackers.Clear();
            _keywordRecordList = StoreDocument(trackers, initiateWorkflow, formInstance);
        }

        protected override FieldSource CalculateEffectiveFieldSource(FormField field)
        {
            FieldSource source = base.CalculateEffectiveFieldSource(field);
            // For an older revision a Keywords source becomes Data, so the value comes from the
            // XML; other sources stay as the base computes them.
            return _getAllFieldsFromXML && source == FieldSource.Keywords ? FieldSource.Data : source;
        }

        protected override FieldSource CalculateEffectiveRepeaterFieldSource(RepeaterFormField repeater)
        {
            FieldSource source = base.CalculateEffectiveRepeaterFieldSource(repeater);
            return _getAllFieldsFromXML && source == FieldSource.Keywords ? FieldSource.Data : source;
        }

        public override bool TryGetValue(FormField field, out FieldValue value)
        {
            switch (CalculateEffectiveFieldSource(field))
            {
                case FieldSource.Keywords:
                    value = new FieldValue(field.DataType);
                    // Takes the first non-blank keyword of the field's type across all records.
                    // When there is none, false is returned, but the out value is still a new
                    // FieldValue with no value set.
                    Keyword keyword = GetKeywordsOfField(field, null).Cast<Keyword>().FirstOrDefault(k => !k.IsBlank);
                    if (keyword == null)
                    {
                        return false;
                    }
                    value.Value = keyword.RawValue;
                    return true;
                case FieldSource.DocumentProperty:
                    value = new FieldValue(field.DataType);
                    // The source parameter is read as the DocumentProperty number; non-numeric
                    // text makes Convert.ToInt64 throw a FormatException.
                    string property = GetDocumentPropertyValue((DocumentProperty)Convert.ToInt64(field.FieldSourceParameter));
                    if (property == null)
                    {
                        return false;
                    }
                    // The property's stored text is parsed into the field's data type.
                    value.Value = Meldanix.Common.Core.UnityForms.FormDataMapper.ParseStoredValue(field.DataType, property);
                    return true;
                default:
                    // Data and every other source read from the XML.
                    return _xmlProcessor.TryGetValue(field, out value);
            }
        }

        /// <summary>
        /// Writes the value to the XML, and to the keyword a keyword-bound field names; a
        /// document property cannot be written.
        /// </summary>
        public override bool TrySetValue(FormField field, FieldValue value)
        {
            if (_isreadonly)
            {
                return false;
            }
            FieldSource source = CalculateEffectiveFieldSource(field);
            // Returns before OnBeforeSetField, so no hooks run for a document-property field.
            if (source == FieldSource.DocumentProperty)
            {
                return false;
            }

            bool preserveOldValue;
            OnBeforeSetField(out preserveOldValue);
            FieldValue oldValue = null;
            if (preserveOldValue)
            {
                // The old value is read through TryGetValue, so for a keyword field it is the
                // first non-blank keyword of its type.
                TryGetValue(field, out oldValue);
            }

            bool success = true;
            if (source == FieldSource.Keywords)
            {
                Keyword keyword;
                // A null FieldValue writes a null raw value to the keyword. The XML is written
                // only if this succeeds, so a failed keyword write leaves the XML unchanged.
                success = TrySetKeywordValue(Convert.ToInt64(field.FieldSourceParameter), value == null ? null : value.Value, null, TryApplyRawValueToKeyword, out keyword);
            }
            if (success)
            {
                _xmlProcessor.WriteValue(field, value);
            }
            // Called even when the write failed, with the success flag and the old value, which is
            // null when it wasn't preserved.
            OnAfterSetField(success, new FieldChangeInfo(field, oldValue, value));
            return success;
        }

        /// <summary>
        /// A keyword-bound repeater's items are the records of its multi-instance keyword group,
        /// each keyed by its record ID; any other repeater's items are the XML's.
        /// </summary>
        public override bool TryGetRepeaterItems(RepeaterFormField repeater, out long repeaterItemKey, out IEnumerable<RepeaterItem> repeaterItems)
        {
            // Any non-keyword repeater, including one switched to Data for an older revision, is
            // read from the XML.
            if (CalculateEffectiveRepeaterFieldSource(repeater) != FieldSource.Keywords)
            {
                return _xmlProcessor.TryGetRepeaterValue(repeater, out repeaterItemKey, out repeaterItems);
            }

            // The source parameter is the keyword group ID, and it is returned as the item key.
            repeaterItemKey = Convert.ToInt64(repeater.FieldSourceParameter);
            List<RepeaterItem> items = new List<RepeaterItem>();
            int index = 0;
            foreach (KeywordRecord record in _keywordRecordList.GetRecordsForGroup(repeaterItemKey))
            {
                List<RepeaterFieldValue> values = new List<RepeaterFieldValue>();
                foreach (FormField field in repeater.Fields)
                {
                    FieldValue value = null;
                    // Each field takes the first non-blank keyword of its type in this record; a
                    // field with none still gets an entry with a null value.
                    Keyword keyword = GetKeywordsOfField(field, record).Cast<Keyword>().FirstOrDefault(k => !k.IsBlank);
                    if (keyword != null)
                    {
                        value = new FieldValue(field.DataType) { Value = keyword.RawValue };
                    }
                    values.Add(new RepeaterFieldValue { Field = field, Value = value });
                }
                // Items are numbered 0, 1, 2 in record order and keyed by the record ID as
                // invariant text: record 42 gives key "42", which TrySetRepeaterValue matches on.
                items.Add(new RepeaterItem(repeater, index++, record.ID.ToString(System.Globalization.CultureInfo.InvariantCulture), values));
            }
            repeaterItems = items;
            return true;
        }

        /// <summary>
        /// Writes the items to the XML; for a keyword-bound repeater, to the records of its group
        /// too: an item keyed by a record's ID updates that record, an item without one adds a
        /// record, and records no item names are removed.
        /// </summary>
        public override bool TrySetRepeaterValue(RepeaterFormField repeater, long repeaterItemKey, IEnumerable<RepeaterItem> repeaterItems)
        {
            if (_isreadonly)
            {
                return false;
            }
            // Null items count as none, so a keyword-bound repeater given no items removes every
            // record of its group.
            List<RepeaterItem> items = (repeaterItems ?? Enumerable.Empty<RepeaterItem>()).ToList();
            bool preserveOldValue;
            // If a later step returns false, OnAfterSetRepeater is not called and the XML is not
            // written, but keyword changes already made stay in the record list.
            OnBeforeSetRepeater(out preserveOldValue);
            List<RepeaterFieldChangeInfo> changes = new List<RepeaterFieldChangeInfo>();

            if (CalculateEffectiveRepeaterFieldSource(repeater) == FieldSource.Keywords)
            {
                long groupID = Convert.ToInt64(repeater.FieldSourceParameter);
                KeywordRecordType recordType = KeywordRecordTypes.Find(groupID);
                if (recordType == null)
                {
                    // A group ID with no record type fails before any record is touched.
                    return false;
                }
                KeywordRecordList records = _keywordRecordList.GetRecordsForGroup(groupID);
                RepeaterFieldChangeTracker tracker = new RepeaterFieldChangeTracker();
                HashSet<KeywordRecord> kept = new HashSet<KeywordRecord>();
                foreach (RepeaterItem item in items)
                {
                    // Only records with a positive ID can match. An item keyed "42" updates record
                    // 42, while a key that is empty, non-numeric or "-3" gets a new record.
                    KeywordRecord record = records.Cast<KeywordRecord>().FirstOrDefault(r => r.ID > 0 && r.ID.ToString(System.Globalization.CultureInfo.InvariantCulture) == item.Key);
                    bool isNew = record == null;
                    if (isNew)
                    {
                        record = recordType.CreateKeywordRecord(Session);
                        _keywordRecordList.Add(record);
                    }
                    kept.Add(record);
                    foreach (RepeaterFieldValue fieldValue in item.Values)
                    {
                        FormField field = fieldValue.Field as FormField;
                        // Values of fields that aren't keyword-bound FormFields get no keyword
                        // write, but they still reach the XML with the items.
                        if (field == null || (FieldSource)field.FieldSource != FieldSource.Keywords)
                        {
                            continue;
                        }
                        Keyword oldKeyword = GetKeywordsOfField(field, record).Cast<Keyword>().FirstOrDefault();
                        // The old value is taken only when the hook asked for it and the keyword
                        // isn't blank.
                        FieldValue oldValue = preserveOldValue && oldKeyword != null && !oldKeyword.IsBlank ? new FieldValue(field.DataType) { Value = oldKeyword.RawValue } : null;
                        Keyword keyword;
                        // One failed keyword write ends the whole call with false.
                        if (!TrySetKeywordValue(Convert.ToInt64(field.FieldSourceParameter), fieldValue.Value == null ? null : fieldValue.Value.Value, record, TryApplyRawValueToKeyword, out keyword))
                        {
                            return false;
                        }
                        // A new record's change has no item key and is marked Added; an existing
                        // record's change has the item key and is marked Modified.
                        RepeaterFieldChangeInfo change = new RepeaterFieldChangeInfo(repeater.ID, isNew ? null : item.Key, field, oldValue, fieldValue.Value, isNew ? Actions.Added : Actions.Modified);
                        if (isNew)
                        {
                            // Changes to new records wait in the tracker until Commit; changes to
                            // existing records go to OnAfterSetRepeater.
                            tracker.AddPendingChange(record, change);
                        }
                        else
                        {
                            changes.Add(change);
                        }
                    }
                }
                // Records of the group that no item matched are removed; ToList takes them before
                // the list changes.
                foreach (KeywordRecord removed in records.Cast<KeywordRecord>().Where(r => !kept.Contains(r)).ToList())
                {
                    _keywordRecordList.RemoveExact(removed);
                    foreach (FormField field in repeater.Fields)
                    {
                        Keyword oldKeyword = GetKeywordsOfField(field, removed).Cast<Keyword>().FirstOrDefault();
                        FieldValue oldValue = oldKeyword != null && !oldKeyword.IsBlank ? new FieldValue(field.DataType) { Value = oldKeyword.RawValue } : null;
                        // A removal reports Deleted for every field of the repeater. The old value
                        // is included whenever it isn't blank, whatever the preserve flag says.
                        changes.Add(new RepeaterFieldChangeInfo(repeater.ID, removed.ID.ToString(System.Globalization.CultureInfo.InvariantCulture), field, oldValue, null, Actions.Deleted));
                    }
                }
                // The tracker is queued even when no record was new.
                _newMikgTrackers.Add(Tuple.Create(repeater.ID, tracker));
                // The XML write gets the group ID instead of the key the caller passed.
                repeaterItemKey = groupID;
            }

            _xmlProcessor.WriteRepeaterValue(repeater, repeaterItemKey, items);
            OnAfterSetRepeater(changes);
            return true;
        }

        /// <summary>The nested table set on this adapter for the field.</summary>
        public override bool TryGetNestedTableInstance(NestedTableFormField tableField, out NestedTableInstance instance)
        {
            // Only instances set on this adapter are found; none are loaded from the document.
            return _nestedTables.TryGetValue(tableField, out instance);
        }

        public override bool TrySetNestedTableInstance(NestedTableFormField nestedTable, NestedTableInstance instance)
        {
            if (_isreadonly)
            {
                return false;
            }
            // Replaces any earlier instance for the field, and a null instance is stored as given.
            _nestedTables[nestedTable] = instance;
            return true;
        }

        /// <summary>The signature set on this adapter, else the stored one (read once).</summary>
        public override bool TryGetSignatureValue(SignatureFormField field, out SignatureFieldValue value)
        {
            if (!_signatureValuesByField.TryGetValue(field, out value))
            {
                // The stored signature is read only when no value is cached for the field.
                value = GetSignatureValueCore(field);
                if (value != null)
                {
                    _signatureValuesByField.Add(field, value);
                }
            }
            return value != null;
        }

        /// <summary>The keywords of the field's keyword type, in the record given or in all records.</summary>
        private KeywordList GetKeywordsOfField(FormField field, KeywordRecord record)
        {
            long keywordTypeID;
            // A non-numeric source parameter gives an empty list, so the field reads as having no
            // keyword.
            if (!long.TryParse(field.FieldSourceParameter, out keywordTypeID))
            {
                return new KeywordList();
            }
            // With a record, only that record's keywords count; without one, the keywords of every
            // record are searched.
            return record != null ? record.Keywords.GetKeywordsOfType(keywordTypeID) : _keywordRecordList.Keywords.GetKeywordsOfType(keywordTypeID);
        }
    }
}
