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

        /// <summary>
        /// The field sources the data source type's forms read and write. A local form keeps its
        /// values in its document (its XML, keywords and properties); a workflow form (indexed
        /// record) in the work item's keywords, properties and property bag, and a field of a
        /// source it cannot hold is treated as external (not written back); agenda item and
        /// entity forms take their own values from the module that holds them (external).
        /// </summary>
        public static Meldanix.Common.Core.AgendaMinutes.UnityForms.FieldSourcePropertyProvider GetFieldSourceProvider(DataSourceType dataSourceType, FormType formType = default(FormType))
        {
            switch (dataSourceType)
            {
                case DataSourceType.IndexedRecord:
                    return new Meldanix.Common.Core.AgendaMinutes.UnityForms.FieldSourcePropertyProvider(
                        new[] { FieldSource.Keywords, FieldSource.DocumentProperty, FieldSource.WorkItemPropertyBag, FieldSource.External }, FieldSource.External);
                case DataSourceType.LocalForm:
                    return new Meldanix.Common.Core.AgendaMinutes.UnityForms.FieldSourcePropertyProvider(
                        new[] { FieldSource.Data, FieldSource.Keywords, FieldSource.DocumentProperty }, FieldSource.Data);
                default:
                    return new Meldanix.Common.Core.AgendaMinutes.UnityForms.FieldSourcePropertyProvider(
                        new[] { FieldSource.Data, FieldSource.External }, FieldSource.Data);
            }
        }

        public static IEnumerable<DataSourceType> GetDataSourceTypesThatCanCreateDocuments(FormType formType = default(FormType))
        {
            return Enum.GetValues(typeof(DataSourceType)).Cast<DataSourceType>().Where(t => CanCreateDocuments(t, formType)).ToList();
        }
    }
}
