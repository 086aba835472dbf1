using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Forms.Services;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Reads submitted form data (a <see cref="UnityFormInput"/> or form XML) into an instance of
    /// the template and stores it through the data adapter.
    /// </summary>
    public class FormReader
    {
        private readonly UnityForm _form;
        private readonly UnityFormDataAdapter _dataAdapter;
        private readonly IUnityFormRepository _formRepository;

        public FormReader(UnityForm form, UnityFormDataAdapter dataAdapter)
            : this(form, dataAdapter, false, null)
        {
        }

        public FormReader(UnityForm form, UnityFormDataAdapter dataAdapter, bool isLocalForm, IUnityFormRepository formRepository)
        {
            _form = form;
            _dataAdapter = dataAdapter;
            IsLocalForm = isLocalForm;
            _formRepository = formRepository;
        }

        /// <summary>True when the form's template was not read from the server.</summary>
        public bool IsLocalForm { get; private set; }

        /// <summary>Stores the input as a new instance of the form.</summary>
        public StoreFormResult SaveFormData(UnityFormInput input)
        {
            return SaveFormData(string.Empty, input, null, LoadInstanceFlags.None);
        }

        /// <summary>Stores the form XML as a new instance of the form.</summary>
        public StoreFormResult SaveFormData(XmlFormInput input)
        {
            return SaveFormData(string.Empty, input);
        }

        public StoreFormResult SaveFormData(long instanceID, UnityFormInput input)
        {
            return SaveFormData(instanceID.ToString(CultureInfo.InvariantCulture), input, null, LoadInstanceFlags.None);
        }

        public StoreFormResult SaveFormData(long instanceID, XmlFormInput input)
        {
            return SaveFormData(instanceID.ToString(CultureInfo.InvariantCulture), input);
        }

        public StoreFormResult SaveFormData(string instanceID, UnityFormInput input)
        {
            return SaveFormData(instanceID, input, null, LoadInstanceFlags.None);
        }

        /// <summary>
        /// Stores the form XML's field and repeater values in the instance <paramref name="instanceID"/>
        /// (a new one when it is empty or unknown).
        /// </summary>
        public StoreFormResult SaveFormData(string instanceID, XmlFormInput input)
        {
            FormInstance instance = GetInstance(instanceID);
            StoreFormResult result = new StoreFormResult();
            foreach (FormField field in _form.Fields)
            {
                FieldValue value;
                if (input.TryGetValue(field, out value))
                {
                    instance.SetFieldValue(field, value);
                }
            }
            foreach (RepeaterFormField repeater in _form.Repeaters)
            {
                long itemKey;
                List<RepeaterItem> items;
                if (input.TryGetRepeaterValues(repeater, out itemKey, out items) && !_dataAdapter.TrySetRepeaterValue(repeater, itemKey, items))
                {
                    AddStorageError(result, repeater.ID);
                }
            }
            return Save(instance, result, null);
        }

        /// <summary>
        /// Stores the input's field, repeater, nested table and keyword values and its attached
        /// files in the instance <paramref name="instanceID"/> (a new one when it is empty or
        /// unknown to the repository).
        /// </summary>
        public StoreFormResult SaveFormData(string instanceID, UnityFormInput input, IntegrationReference reference, LoadInstanceFlags loadActionFlags)
        {
            FormInstance instance = GetInstance(instanceID);
            StoreFormResult result = new StoreFormResult();
            foreach (FormField field in _form.Fields)
            {
                FieldValue value;
                if (input.TryGetValue(field, out value) && value != null)
                {
                    instance.SetFieldValue(field, value);
                }
            }
            foreach (RepeaterFormField repeater in _form.Repeaters)
            {
                long itemKey;
                List<RepeaterItem> items;
                if (input.TryGetRepeaterValues(repeater, out itemKey, out items) && items != null &&
                    !_dataAdapter.TrySetRepeaterValue(repeater, itemKey, items))
                {
                    AddStorageError(result, repeater.ID);
                }
            }
            foreach (NestedTableFormField table in _form.NestedTableFields)
            {
                NestedTableInstance tableInstance;
                if (input.TryGetNestedTableInstance(table, out tableInstance) && tableInstance != null &&
                    !_dataAdapter.TrySetNestedTableInstance(table, tableInstance))
                {
                    AddStorageError(result, table.ID);
                }
            }
            foreach (KeywordValue keywordValue in input.GetKeywordValues() ?? new KeywordValue[0])
            {
                _dataAdapter.TrySetKeywordValue(keywordValue);
            }
            Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField = null;
            foreach (AttachmentFormField attachmentField in _form.AttachmentFields)
            {
                IEnumerable<AttachedFile> files = input.GetAttachments(attachmentField);
                if (files != null)
                {
                    attachedFilesByField = attachedFilesByField ?? new Dictionary<AttachmentFormField, IList<AttachedFile>>();
                    attachedFilesByField[attachmentField] = new List<AttachedFile>(files);
                }
            }
            return Save(instance, result, attachedFilesByField);
        }

        // The instance registered in the repository under the ID (one shown earlier and kept for
        // this store), else a new instance of the form.
        private FormInstance GetInstance(string instanceID)
        {
            FormInstance instance;
            if (!string.IsNullOrEmpty(instanceID) && _formRepository != null && _formRepository.TryGetFormInstance(instanceID, out instance) && instance != null)
            {
                return instance;
            }
            instance = FormInstance.CreateInstance(_form, _dataAdapter);
            long id;
            if (long.TryParse(instanceID, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
            {
                // A stored instance's ID: its data is stored again under it.
                instance.ID = instanceID;
                instance.IsNew = false;
            }
            return instance;
        }

        private StoreFormResult Save(FormInstance instance, StoreFormResult result, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            if (!result.Success)
            {
                return result;
            }
            return instance.Save(instance.IsNew, _dataAdapter, _formRepository, attachedFilesByField);
        }

        private static void AddStorageError(StoreFormResult result, string fieldID)
        {
            StorageError error = new StorageError { FieldID = fieldID };
            error.BrokenRules.Add("The value could not be stored.");
            result.StorageErrors.Add(error);
        }
    }
}
