using System;
using System.Collections.Generic;
using System.IO;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;

namespace Meldanix.Common.Forms
{
    public abstract class UnityFormRepositoryBase
    {
        /// <summary>
        /// A repository of the forms of the session's data source.
        /// </summary>
        protected UnityFormRepositoryBase(ISession session)
        {
            RepositorySession = session;
        }

        /// <summary>The session the repository reads for.</summary>
        protected ISession RepositorySession { get; }

        protected abstract DatasetValueProvider CreateCascadingDatasetValueProvider(FormField field, KeywordType keywordType, long documentTypeID, List<string> parentValues, bool retrieveChildrenAtLevel);
        protected abstract DatasetValueProvider CreateEntityDatasetValueProvider(FormField field);
        protected abstract DatasetValueProvider CreateKeywordDatasetValueProvider(FormField field, KeywordType keywordType, long documentTypeID, string datasetFilterList = "");
        protected abstract DatasetValueProvider CreateKeywordDropDownDatasetValueProvider(FormField field, KeywordType keywordType);
        protected abstract DatasetValueProvider CreateAgendaItemDataSetValueProvider(FormField field, List<string> parentValues);
        protected abstract DatasetValueProvider CreateUnityFormDatasetValueProvider(FormField field);
        protected abstract Meldanix.Core.PageData GetResourceDocumentPageData(long resourceDocumentID);

        /// <summary>The markup of the form's template document (its native page, as text).</summary>
        public string GetTemplateHtml(UnityForm form)
        {
            using (Meldanix.Core.PageData page = GetResourceDocumentPageData(form.TemplateDocumentID))
            using (var reader = new StreamReader(page.Stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>Throws when the row is not an action that names a keyset to expand.</summary>
        protected void ValidateAutofillAction(FenteLor.ufaction action)
        {
            long keysetID;
            if (action == null)
            {
                throw new ArgumentException("The auto-fill action does not exist.", "action");
            }
            if (!long.TryParse(action.actionparam, out keysetID))
            {
                throw new ArgumentException(string.Format("The auto-fill action {0} does not name a keyset.", action.ufactionnum), "action");
            }
        }

        /// <summary>The auto-fill action from its row, with the form's keyword-bound fields it fills.</summary>
        protected ExpandAutofillSystemAction MapAutofillAction(FenteLor.ufaction action, long objectTypeID, IEnumerable<FenteLor.uffield> keywordFields, Meldanix.Common.Core.UnityForms.FormDataMapper mapper, DataSourceType dataSourceType)
        {
            ExpandAutofillSystemAction result = new ExpandAutofillSystemAction
            {
                ID = action.ufactionnum,
                SystemActionType = action.ufactiontype,
                TargetElementID = action.targetelementkey,
                TargetElementType = (FormElementType)action.targettype,
                SystemActionParameter = action.actionparam,
                SourceEventType = action.eventtype,
                SequenceNumber = action.seqnum,
                ObjectTypeID = objectTypeID,
                DataSourceType = dataSourceType
            };
            foreach (FenteLor.uffield field in keywordFields)
            {
                result.KeywordFields.Add(mapper.CreateFormField(field));
            }
            return result;
        }

        /// <summary>
        /// The values the field's data set offers for the search: the form's own data set when
        /// the field names one, else the cascading data set under the parent field's values, else
        /// the data set of the keyword type a keyword-bound field names; none for other fields.
        /// </summary>
        protected GetDatasetValuesResult GetDatasetValues(FormField field, string searchTerm, long docTypeID, List<string> parentValues, string datasetFilterList)
        {
            DatasetValueProvider provider = null;
            long keywordTypeID;
            if (field.Datasetnum > 0)
            {
                provider = CreateUnityFormDatasetValueProvider(field);
            }
            else if ((FieldSource)field.FieldSource == FieldSource.Keywords && long.TryParse(field.FieldSourceParameter, out keywordTypeID))
            {
                KeywordType keywordType = KeywordType.FromID(RepositorySession.DataSourceName, keywordTypeID);
                if (keywordType != null)
                {
                    provider = field.CascadingDatasetParent != null
                        ? CreateCascadingDatasetValueProvider(field, keywordType, docTypeID, parentValues, false)
                        : CreateKeywordDatasetValueProvider(field, keywordType, docTypeID, datasetFilterList ?? string.Empty);
                }
            }
            return provider == null ? new GetDatasetValuesResult() : provider.GetDatasetValues(searchTerm);
        }

        /// <summary>The resource whose identifier is its resource document's ID.</summary>
        protected UnityFormResource GetResource(string resourceIdentifier)
        {
            long documentID;
            if (!long.TryParse(resourceIdentifier, out documentID))
            {
                throw new ArgumentException(string.Format("'{0}' is not a resource document ID.", resourceIdentifier), "resourceIdentifier");
            }
            using (Meldanix.Core.PageData pageData = GetResourceDocumentPageData(documentID))
            using (MemoryStream content = new MemoryStream())
            {
                pageData.Stream.CopyTo(content);
                return new UnityFormResource { Identifier = resourceIdentifier, Content = content.ToArray(), Extension = pageData.GeneralProperties.Extension };
            }
        }

        /// <summary>
        /// What the user may do with each field of the form: as the secured template gives it, a
        /// field whose control is secured is neither seen nor edited.
        /// </summary>
        protected IList<FormPrivilege> GetFormPrivileges(UnityForm form, FormInstance instance)
        {
            SecuredTemplate secured = Security.Template.CreateSecuredTemplateFromPageData(this, null, form);
            List<FormPrivilege> privileges = new List<FormPrivilege>();
            foreach (FormFieldBase field in form.Fields)
            {
                privileges.Add(new FormPrivilege
                {
                    FieldID = field.ID,
                    CanView = secured.VisibleFields.ContainsFieldWithID(field.ID),
                    CanEdit = secured.EditableFields.ContainsFieldWithID(field.ID)
                });
            }
            return privileges;
        }
    }
}
