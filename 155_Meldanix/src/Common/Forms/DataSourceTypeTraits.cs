using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// What each form data source type can do. Local forms are documents of the form's document
    /// type; agenda items (Item) are documents created through agenda HTML forms; rule-based
    /// instances (RULE) are entity items; indexed records back workflow HTML forms.
    /// The form type is taken for the callers that name it; the traits follow the data source.
    /// </summary>
    public static class DataSourceTypeTraits
    {
        public static bool CanCreateDocuments(this DataSourceType dataSourceType, FormType formType = default(FormType))
        {
            return dataSourceType == DataSourceType.LocalForm || dataSourceType == DataSourceType.Item;
        }

        public static bool IsBackedByDocumentType(DataSourceType dataSourceType, FormType formType = default(FormType))
        {
            return dataSourceType == DataSourceType.LocalForm;
        }

        public static bool IsBackedByEntityItem(DataSourceType dataSourceType, FormType formType = default(FormType))
        {
            return dataSourceType == DataSourceType.RULE;
        }

        public static bool CanCreateAgendaHtmlForms(DataSourceType dataSourceType, FormType formType = default(FormType))
        {
            return dataSourceType == DataSourceType.Item;
        }

        public static bool CanCreateWorkflowHtmlForms(DataSourceType dataSourceType, FormType formType = default(FormType))
        {
            return dataSourceType == DataSourceType.IndexedRecord;
        }

        public static bool SupportsIntegrations(DataSourceType dataSourceType, FormType formType = default(FormType))
        {
            return dataSourceType == DataSourceType.LocalForm;
        }

        public static bool SupportsStoreCopyAsImage(DataSourceType dataSourceType, FormType formType = default(FormType))
        {
            return dataSourceType == DataSourceType.LocalForm;
        }

        /// <summary>Forms that create something (a document or an entity item) can be hidden from users.</summary>
        public static bool SupportsFormVisibility(DataSourceType dataSourceType, FormType formType = default(FormType))
        {
            return CanCreateDocuments(dataSourceType, formType) || IsBackedByEntityItem(dataSourceType, formType);
        }

        public static IEnumerable<DataSourceType> GetDataSourceTypesThatCanCreateDocuments(FormType formType = default(FormType))
        {
            return Enum.GetValues(typeof(DataSourceType)).Cast<DataSourceType>().Where(t => CanCreateDocuments(t, formType)).ToList();
        }
    }
}
