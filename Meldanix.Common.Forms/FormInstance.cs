using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Forms.Services;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A filled-in instance of a form template, read and written through its data adapter.
    /// </summary>
    public class FormInstance : IDisposable
    {
        private readonly Dictionary<AttachmentFormField, AttachmentCollection> _attachmentsByField = new Dictionary<AttachmentFormField, AttachmentCollection>();
        private readonly Dictionary<RepeaterFormField, Tuple<long, IEnumerable<RepeaterItem>>> _itemsByRepeater = new Dictionary<RepeaterFormField, Tuple<long, IEnumerable<RepeaterItem>>>();
        private readonly Dictionary<NestedTableFormField, NestedTableInstance> _instancesByTable = new Dictionary<NestedTableFormField, NestedTableInstance>();
        // The values set on the instance and not stored yet; Save writes them to its adapter.
        private readonly Dictionary<FormField, FieldValue> _valuesByField = new Dictionary<FormField, FieldValue>();

        /// <summary>
        /// The ID of the form instance: a new unique one for every instance made or loaded, under
        /// which a repository keeps it while it is open (<see cref="IUnityFormRepository.AddFormInstance"/>).
        /// </summary>
        public string ID { get; set; } = Guid.NewGuid().ToString("N");

        /// <summary>True for an instance made from its template and not yet stored.</summary>
        public bool IsNew { get; internal set; }

        /// <summary>The form template (revision) the instance was filled in on.</summary>
        public UnityForm Form { get; set; }

        /// <summary>The adapter that holds the instance's data.</summary>
        public UnityFormDataAdapter DataAdapter { get; protected set; }

        private bool _readOnly;

        /// <summary>
        /// True when the instance was loaded read-only or its adapter does not let its data be
        /// stored.
        /// </summary>
        public bool ReadOnly => _readOnly || (DataAdapter != null && DataAdapter.IsReadOnly);

        /// <summary>
        /// The instance of <paramref name="template"/> whose data the adapter holds.
        /// </summary>
        public static FormInstance LoadInstance(UnityForm template, UnityFormDataAdapter dataAdapter)
        {
            return new FormInstance { Form = template, DataAdapter = dataAdapter };
        }

        /// <summary>
        /// The instance of <paramref name="template"/> whose data the adapter holds, loaded
        /// read-only when <paramref name="readOnly"/> is set (the document is locked elsewhere).
        /// </summary>
        public static FormInstance LoadInstance(UnityForm template, UnityFormDataAdapter dataAdapter, bool readOnly)
        {
            return new FormInstance { Form = template, DataAdapter = dataAdapter, _readOnly = readOnly };
        }

        /// <summary>
        /// The instance of <paramref name="template"/> whose data the adapter holds. The flags say
        /// how the caller uses it (<see cref="LoadInstanceFlags.LockInstance"/>: kept in a
        /// repository for its user while it is shown); the instance is loaded the same way.
        /// </summary>
        public static FormInstance LoadInstance(UnityForm template, UnityFormDataAdapter dataAdapter, LoadInstanceFlags flags)
        {
            return LoadInstance(template, dataAdapter);
        }

        /// <summary>
        /// A new instance of <paramref name="template"/>, with no adapter; its values are stored
        /// through the adapter given to <see cref="Save"/>.
        /// </summary>
        public static FormInstance CreateInstance(UnityForm template)
        {
            return CreateInstance(template, null, CreateInstanceFlags.None);
        }

        /// <summary>A new instance of <paramref name="template"/> whose data the adapter holds.</summary>
        public static FormInstance CreateInstance(UnityForm template, UnityFormDataAdapter dataAdapter)
        {
            return CreateInstance(template, dataAdapter, CreateInstanceFlags.None);
        }

        /// <summary>
        /// A new instance of <paramref name="template"/> whose data the adapter holds; with
        /// <see cref="CreateInstanceFlags.UpdateSchemaValues"/> the fields the adapter holds no
        /// value for take the template's default values.
        /// </summary>
        public static FormInstance CreateInstance(UnityForm template, UnityFormDataAdapter dataAdapter, CreateInstanceFlags flags)
        {
            if (template == null)
            {
                throw new ArgumentNullException(nameof(template));
            }
            FormInstance instance = new FormInstance { Form = template, DataAdapter = dataAdapter, IsNew = true };
            if ((flags & CreateInstanceFlags.UpdateSchemaValues) != 0)
            {
                foreach (FormField field in template.Fields)
                {
                    FieldValue held;
                    if (field.DefaultValue == null || field.DefaultValue.IsBlank ||
                        (dataAdapter != null && dataAdapter.TryGetValue(field, out held) && held != null && !held.IsBlank))
                    {
                        continue;
                    }
                    FieldValue value = field.CreateValue();
                    value.SetValue(field.DefaultValue.Value);
                    instance._valuesByField[field] = value;
                }
            }
            return instance;
        }

        /// <summary>The field's value: the one set on the instance, else as the instance's adapter holds it.</summary>
        public bool TryGetFieldValue(FormFieldBase field, out FieldValue value)
        {
            value = null;
            FormField formField = field as FormField;
            if (formField != null && _valuesByField.TryGetValue(formField, out value))
            {
                return true;
            }
            return formField != null && DataAdapter != null && DataAdapter.TryGetValue(formField, out value);
        }

        /// <summary>Sets the field's value on the instance; <see cref="Save"/> stores it.</summary>
        public void SetFieldValue(FormField field, FieldValue value)
        {
            if (field == null)
            {
                throw new ArgumentNullException(nameof(field));
            }
            _valuesByField[field] = value;
        }

        /// <summary>
        /// Stores the instance through the adapter: the values set on the instance are written to
        /// it, every required field must then hold a value, and the adapter commits (starting
        /// workflow when <paramref name="initiateWorkflow"/> is set). A value the adapter refuses or
        /// a blank required field is a storage error, and nothing is committed. The attached files
        /// given must be on the server; once committed, the files marked for deletion are removed
        /// and the new ones stored, and what those steps report are the result's warnings. The
        /// repository is the one the template was read from; storing needs nothing from it.
        /// </summary>
        public StoreFormResult Save(bool initiateWorkflow, UnityFormDataAdapter dataAdapter, IUnityFormRepository formRepository = null,
                                    Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField = null)
        {
            if (dataAdapter == null)
            {
                throw new ArgumentNullException(nameof(dataAdapter));
            }
            StoreFormResult result = new StoreFormResult();
            if (dataAdapter.IsReadOnly)
            {
                AddStorageError(result, null, "The form is read-only and cannot be stored.");
                return result;
            }

            foreach (KeyValuePair<FormField, FieldValue> entry in _valuesByField)
            {
                if (!dataAdapter.TrySetValue(entry.Key, entry.Value))
                {
                    AddStorageError(result, entry.Key.ID, "The value could not be stored.");
                }
            }
            foreach (FormField field in Form.Fields)
            {
                FieldValue value;
                if (field.Required && (!dataAdapter.TryGetValue(field, out value) || value == null || value.IsBlank))
                {
                    AddStorageError(result, field.ID, "A value is required.");
                }
            }
            // An instance whose ID was cleared gets a unique one to store its data under.
            string instanceID = string.IsNullOrEmpty(ID) ? Guid.NewGuid().ToString("N") : ID;
            if (attachedFilesByField != null)
            {
                StorageError attachmentError = dataAdapter.ValidateAttachmentsExistOnServer(instanceID, attachedFilesByField);
                if (attachmentError != null)
                {
                    result.StorageErrors.Add(attachmentError);
                }
            }
            if (!result.Success)
            {
                return result;
            }

            UnityFormDocumentDataAdapterBase documentAdapter = dataAdapter as UnityFormDocumentDataAdapterBase;
            if (documentAdapter != null)
            {
                documentAdapter.Commit(instanceID, initiateWorkflow, this);
            }
            else
            {
                dataAdapter.Commit(instanceID, initiateWorkflow);
            }
            _valuesByField.Clear();
            if (attachedFilesByField != null)
            {
                result.Warnings.AddRange(dataAdapter.RemoveAttachments(this, attachedFilesByField));
                result.Warnings.AddRange(dataAdapter.StoreAttachments(this, instanceID, attachedFilesByField));
            }
            result.NewDocumentID = dataAdapter.DataSourceID.ID;
            return result;
        }

        private static void AddStorageError(StoreFormResult result, string fieldID, string rule)
        {
            StorageError error = new StorageError { FieldID = fieldID };
            error.BrokenRules.Add(rule);
            result.StorageErrors.Add(error);
        }

        /// <summary>
        /// The attachments of the field, read from the adapter once and kept for the instance;
        /// false when the adapter holds none for it.
        /// </summary>
        public bool TryGetAttachments(AttachmentFormField attachmentField, ref AttachmentCollection attachments)
        {
            AttachmentCollection value;
            if (!_attachmentsByField.TryGetValue(attachmentField, out value))
            {
                if (DataAdapter == null || !DataAdapter.TryGetAttachments(attachmentField, out value))
                {
                    return false;
                }
                _attachmentsByField[attachmentField] = value;
            }
            attachments = value;
            return true;
        }

        /// <summary>
        /// The items of the repeater and the key of its next item, read from the adapter once and
        /// kept for the instance (read again when <paramref name="reload"/> is set); false when the
        /// adapter holds none for it.
        /// </summary>
        public bool TryGetRepeaterItems(RepeaterFormField repeater, ref long nextItemKey, ref IEnumerable<RepeaterItem> items, bool reload)
        {
            Tuple<long, IEnumerable<RepeaterItem>> value;
            if (reload || !_itemsByRepeater.TryGetValue(repeater, out value))
            {
                long key;
                IEnumerable<RepeaterItem> read;
                if (DataAdapter == null || !DataAdapter.TryGetRepeaterItems(repeater, out key, out read))
                {
                    return false;
                }
                value = Tuple.Create(key, read);
                _itemsByRepeater[repeater] = value;
            }
            nextItemKey = value.Item1;
            items = value.Item2;
            return true;
        }

        /// <summary>
        /// The instance data of the nested table, read from the adapter once and kept for the
        /// instance (read again when <paramref name="reload"/> is set); false when the adapter
        /// holds none for it.
        /// </summary>
        public bool TryGetNestedTableInstanceData(NestedTableFormField table, ref NestedTableInstance instance, bool reload)
        {
            NestedTableInstance value;
            if (reload || !_instancesByTable.TryGetValue(table, out value))
            {
                if (DataAdapter == null || !DataAdapter.TryGetNestedTableInstance(table, out value))
                {
                    return false;
                }
                _instancesByTable[table] = value;
            }
            instance = value;
            return true;
        }

        /// <summary>
        /// Expands the auto-fill keysets of the fields that hold a value: each auto-fill action
        /// names its keyset, whose data for the field's value the repository finds; when one data
        /// row matches, its values are set on the action's keyword-bound fields (by the keyword type
        /// each field names). A value with no row, or with several to choose from, fills nothing.
        /// </summary>
        public void ExpandAutoFillKeysets(IUnityFormRepository formRepository)
        {
            if (formRepository == null)
            {
                throw new ArgumentNullException(nameof(formRepository));
            }
            foreach (FormField field in Form.Fields)
            {
                FieldValue value;
                if (field.AutoFillActions.Count == 0 || !TryGetFieldValue(field, out value) || value == null || value.IsBlank)
                {
                    continue;
                }
                string primaryValue = value.GetNormalizedString(ValueFormat.KeywordFormat);
                foreach (ExpandAutofillSystemAction action in field.AutoFillActions.OfType<ExpandAutofillSystemAction>())
                {
                    long keysetID;
                    if (!long.TryParse(action.SystemActionParameter, NumberStyles.Integer, CultureInfo.InvariantCulture, out keysetID))
                    {
                        continue;
                    }
                    string primaryKeywordTypeID;
                    IList<KeysetResult> rows = formRepository.FindKeysetData(keysetID, primaryValue, action.ObjectTypeID, out primaryKeywordTypeID);
                    if (rows == null || rows.Count != 1)
                    {
                        continue;
                    }
                    foreach (FormField target in action.KeywordFields)
                    {
                        string keywordValue;
                        if (target.FieldSourceParameter == null || !rows[0].Values.TryGetValue(target.FieldSourceParameter, out keywordValue))
                        {
                            continue;
                        }
                        FieldValue targetValue = target.CreateValue();
                        targetValue.SetValue(keywordValue);
                        SetFieldValue(target, targetValue);
                    }
                }
            }
        }

        /// <summary>
        /// Has the adapter fetch the attachments the instance read but could not load yet.
        /// </summary>
        public void TryFetchMissingAttachments(UnityFormDataAdapter dataAdapter)
        {
            foreach (AttachmentCollection collection in _attachmentsByField.Values)
            {
                dataAdapter.TryFetchMissingAttachments(collection);
            }
        }

        /// <summary>
        /// Lets go of the attachments read and of the adapter, disposing an adapter that holds
        /// resources.
        /// </summary>
        public void Dispose()
        {
            _attachmentsByField.Clear();
            _itemsByRepeater.Clear();
            _instancesByTable.Clear();
            _valuesByField.Clear();
            (DataAdapter as IDisposable)?.Dispose();
            DataAdapter = null;
        }
    }
}
