using System.Collections.Generic;
using Meldanix.Common.Core.UnityForms.CustomActions;
using Meldanix.Common.Forms.Themes;

namespace Meldanix.Common.Forms
{
    public class UnityForm : IFormFieldTypeContainer
    {
        private string _titleLocalized;
        private readonly Dictionary<string, FormFieldBase> _fieldsByID = new Dictionary<string, FormFieldBase>();
        private readonly Dictionary<string, FormVisual> _visualsByID = new Dictionary<string, FormVisual>(ControlBase.IDComparer);

        public long ID { get; set; }
        public long RevisionNum { get; set; }
        public long MaxRevisionNum { get; set; }
        public long ObjectTypeID { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// The title in the session's language; the stored title when no translation was set.
        /// </summary>
        public string TitleLocalized
        {
            get { return _titleLocalized ?? Title; }
            set { _titleLocalized = value; }
        }

        public FormType Type { get; set; }
        public DataSourceType DataSourceType { get; set; }
        public FormStatus Status { get; set; }
        public long PrimaryLanguage { get; set; }
        public string PrimaryLanguageName { get; set; }
        public bool RestrictCreate { get; set; }
        public bool IsTranslated { get; set; }
        public bool IgnoreFormChangedOnLoad { get; set; }
        public bool BreakBetweenPagesWhenPrinting { get; set; }
        public bool ScaleViewport { get; set; }
        public bool IsEnterDisableToSubmitForm { get; set; }
        public bool EnableSpellCheck { get; set; }
        public bool HasDraft { get; set; }
        /// <summary>
        /// A draft revision: saved after the last published one, so numbered above the header's
        /// MaxRevisionNum, which still names the last published revision.
        /// </summary>
        public bool IsDraft => RevisionNum > MaxRevisionNum;
        public bool EnforceKeywordModificationPrivileges { get; set; }
        public bool PersistLanguage { get; set; }
        public bool PromptForLanguage { get; set; }
        public string PersistedLanguage { get; set; }
        public long TemplateDocumentID { get; set; }

        /// <summary>The layout of the revision: its controls.</summary>
        public Security.Template Template { get; } = new Security.Template();
        public string RevisionComment { get; set; }
        public long ConvertToImageDocumentTypeID { get; set; }
        public bool StoreImageCopyOnSubmit { get; set; }
        public bool StopSubmitOnImageConvertFail { get; set; }
        public Theme Theme { get; set; }

        public List<FormField> Fields { get; } = new List<FormField>();
        public List<CalculatedFormField> CalculatedFields { get; } = new List<CalculatedFormField>();
        public List<RepeaterFormField> Repeaters { get; } = new List<RepeaterFormField>();
        public List<NestedTableFormField> NestedTableFields { get; } = new List<NestedTableFormField>();
        public List<FormField> DocumentPropertyFields { get; } = new List<FormField>();
        public List<SignatureFormField> Signatures { get; } = new List<SignatureFormField>();
        public List<AttachmentFormField> AttachmentFields { get; } = new List<AttachmentFormField>();
        public List<IFormCustomAction> CustomActions { get; } = new List<IFormCustomAction>();
        public List<ReverseLookupAction> ReverseLookupActions { get; } = new List<ReverseLookupAction>();
        public List<ReadBarcodeAction> ReadBarcodeActions { get; } = new List<ReadBarcodeAction>();

        /// <summary>
        /// The integrations that take fields of this form, with the keys of the fields each one
        /// takes; null when they were not loaded.
        /// </summary>
        public IEnumerable<Meldanix.Common.Core.UnityForms.IntegratedTemplateInfo> IntegratedTemplates { get; set; }

        /// <summary>
        /// The form's fields by their field key (the key callers look fields up with).
        /// </summary>
        internal IDictionary<string, FormFieldBase> FieldsByID
        {
            get { return _fieldsByID; }
        }

        /// <summary>
        /// The visuals the revision stores for its template's controls, by control key.
        /// </summary>
        internal IDictionary<string, FormVisual> VisualsByID
        {
            get { return _visualsByID; }
        }

        public bool TryGetVisual(string controlID, out FormVisual visual)
        {
            visual = null;
            return controlID != null && _visualsByID.TryGetValue(controlID, out visual);
        }

        /// <summary>
        /// Every calculated field of the form (on the form, then in repeaters, then in nested
        /// tables) in the order they are calculated: a field comes after the calculated fields
        /// its expression reads; fields that read each other in a circle keep their order.
        /// </summary>
        public IList<CalculatedFormField> GetSortedCalculatedFields()
        {
            var all = new List<CalculatedFormField>(CalculatedFields);
            foreach (RepeaterFormField repeater in Repeaters)
            {
                all.AddRange(repeater.CalculatedFields);
            }
            foreach (NestedTableFormField table in NestedTableFields)
            {
                for (NestedTableFormField current = table; current != null; current = current.ChildNestedTable)
                {
                    all.AddRange(current.CalculatedFields);
                }
            }

            var byID = new Dictionary<string, CalculatedFormField>(ControlBase.IDComparer);
            foreach (CalculatedFormField field in all)
            {
                if (field.ID != null && !byID.ContainsKey(field.ID))
                {
                    byID.Add(field.ID, field);
                }
            }

            var sorted = new List<CalculatedFormField>(all.Count);
            var visiting = new HashSet<CalculatedFormField>();
            foreach (CalculatedFormField field in all)
            {
                AddAfterReads(field, byID, sorted, visiting);
            }
            return sorted;
        }

        private static void AddAfterReads(CalculatedFormField field, IDictionary<string, CalculatedFormField> byID,
            List<CalculatedFormField> sorted, HashSet<CalculatedFormField> visiting)
        {
            if (sorted.Contains(field) || !visiting.Add(field))
            {
                return;
            }
            if (field.Expression != null)
            {
                foreach (string name in field.Expression.GetReferencedNames())
                {
                    CalculatedFormField read;
                    if (byID.TryGetValue(name, out read) && read != field)
                    {
                        AddAfterReads(read, byID, sorted, visiting);
                    }
                }
            }
            visiting.Remove(field);
            sorted.Add(field);
        }

        /// <summary>
        /// The form for the user: the fields the user may see and edit (see
        /// <see cref="Security.Template.CreateSecuredTemplateFromPageData"/>).
        /// </summary>
        public SecuredTemplate CreateSecuredTemplate(Meldanix.IUser user, FormInstance instance, UnityFormRepositoryBase repository)
        {
            return Security.Template.CreateSecuredTemplateFromPageData(repository, user, this);
        }

        /// <summary>
        /// The field bound to the keyword type: its source is Keywords and its source parameter the
        /// type's ID; null when no field is.
        /// </summary>
        public FormField GetKeywordField(long keywordTypeID)
        {
            foreach (FormField field in Fields)
            {
                long parameter;
                if (field.FieldSource == (long)FieldSource.Keywords &&
                    long.TryParse(field.FieldSourceParameter, out parameter) && parameter == keywordTypeID)
                {
                    return field;
                }
            }
            return null;
        }

        public bool TryGetFieldByID(string fieldID, out FormFieldBase field)
        {
            field = null;
            return fieldID != null && _fieldsByID.TryGetValue(fieldID, out field);
        }

        /// <summary>
        /// Sets the language a new form instance is stored in. A form that is not translated
        /// has only its primary language.
        /// </summary>
        public bool TrySetPersistedLanguage(string languageID)
        {
            if (string.IsNullOrEmpty(languageID))
            {
                return false;
            }
            if (!IsTranslated && !string.Equals(languageID, PrimaryLanguageName, System.StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            PersistedLanguage = languageID;
            return true;
        }

        /// <summary>
        /// Whether one of the form's custom actions runs the Unity script with the operation
        /// number: an action with an option whose value is that number.
        /// </summary>
        public bool ContainsUnityScript(long operationID)
        {
            string operation = operationID.ToString(System.Globalization.CultureInfo.InvariantCulture);
            foreach (IFormCustomAction customAction in CustomActions)
            {
                foreach (IFormAction action in customAction.Actions ?? new IFormAction[0])
                {
                    foreach (KeyValuePair<string, string> option in action.GetOptions())
                    {
                        if (option.Value == operation)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
