/*
 * Declares the repository the forms code reads from: templates by ID and revision, templates
 * accessible or creatable by document type, form type or flags, form instances held under a string
 * identifier, data adapters that give an instance its values, keyset and data set lookups,
 * resources and privileges.
 */
using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    public interface IUnityFormRepository
    {
        UnityForm GetFormTemplateByID(long templateID);
        /// <summary>
        /// Omitting the two flags requests custom actions and keyword mappings, since both default
        /// to true.
        /// </summary>
        UnityForm GetFormTemplateByID(long templateID, long revisionNum, bool getCustomActions = true, bool getKeywordMappings = true);
        IList<UnityForm> GetAccessibleFormTemplates();
        IList<UnityForm> GetAccessibleFormTemplates(long docTypeID);
        IList<UnityForm> GetAccessibleFormTemplatesForFormType(params FormType[] formTypes);
        IList<UnityForm> GetAccessibleFormTemplatesForFormType(long docTypeID, params FormType[] formTypes);
        IList<UnityForm> GetCreatableFormTemplatesForFormType(params FormType[] formTypes);
        /// <summary>
        /// Flags combine bitwise; for example, IncludeRetired | IncludeSavedUnpublished is 3.
        /// </summary>
        IList<UnityForm> GetCreatableFormTemplatesForFormType(GetTemplateFlags flags, params FormType[] formTypes);
        UnityFormInstance GetFormInstance(FormInstanceData instanceData);
        /// <summary>
        /// Add, TryGet and Remove share the string identifier as the key of a held instance.
        /// </summary>
        void AddFormInstance(string identifier, FormInstance instance);
        bool TryGetFormInstance(string identifier, out FormInstance instance);
        void RemoveFormInstance(string identifier);
        /// <summary>
        /// Each KeysetResult is one row keyed by keyword type ID; the out parameter names the
        /// keyword type of the primary value.
        /// </summary>
        IList<KeysetResult> FindKeysetData(long keysetID, string primaryValue, long targetDocumentTypeID, out string primaryKeywordTypeID);
        UnityFormDataAdapter GetFormDataAdapter(UnityForm form, bool overrideModifyRights);
        /// <summary>
        /// Only this overload defaults overrideModifyRights to false; the others require it.
        /// </summary>
        UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, long documentID, bool overrideModifyRights = false);
        UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, long documentID, long documentRevisionID, bool overrideModifyRights);
        UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, long documentID, long documentRevisionID, long documentRenditionID, bool overrideModifyRights);
        UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, object documentObject, long documentRevisionID, bool overrideModifyRights);
        UnityFormDataAdapter GetFormDataAdapterForDocument(UnityForm form, object documentObject, long documentRevisionID, long documentRenditionID, bool overrideModifyRights);
        bool GetDocumentLock(long documentID, bool overrideModifyPrivileges, string docGuid);
        string GetCurrentUserDocumentPropertyValue(DocumentProperty prop);
        /// <summary>
        /// The result's SearchTermIsExactMatch tells whether one of the returned values equals
        /// searchTerm.
        /// </summary>
        GetDatasetValuesResult GetDatasetValues(FormField field, string searchTerm, long docTypeID, List<string> parentValues, string datasetFilterList);
        UnityFormResource GetResource(string resourceIdentifier);
        IList<FormPrivilege> GetFormPrivileges(UnityForm form, FormInstance instance);
    }
}
