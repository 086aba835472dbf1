/*
 * Extension methods that turn chart metadata into configured search fields, query a field
 * collection by metadata type, and fill field values from one stored document. ToSearchFields
 * creates a field per metadata entry and runs Init on it. Init adjusts CanDuplicate and, for
 * encounter coding option fields, CanSearchAll according to the list context. The subset and
 * presence helpers filter by ChartMetaDataType. PopulateKeywordValues uses GetSubset to reach the
 * fields that match each metadata entry before writing the document's keyword value into them.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Meldanix.Core.MedicalRecords
{
    public static class SearchFieldExtensions
    {
        #region Public Methods

        /// <summary>
        /// Every created field gets the same session and list type, so all fields from one call are
        /// configured for a single UI context.
        /// </summary>
        public static IEnumerable<SearchField> ToSearchFields(this ChartMetaDataList metaData, Session session, UIContextType listType)
        {
            return Meldanix.EnumerableUtils.Convert(metaData, c => SearchField.CreateSearchField(c).Init(session, listType));
        }

        /// <summary>
        /// Filters by metadata type and casts each match to T; a matching field that is not a T
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public static IEnumerable<T> GetSubset<T>(this IEnumerable<SearchField> fields, ChartMetaDataType metaDataType) where T : SearchField
        {
            return Meldanix.EnumerableUtils.Convert(fields.Where(c => c.ChartMetaDataType == metaDataType), e => (T)e);
        }

        /// <summary>
        /// Same filter and cast as GetSubset, but fields whose HasValue returns false are also
        /// dropped, for example a TextField with an empty Value.
        /// </summary>
        public static IEnumerable<T> GetSubsetHasValue<T>(this IEnumerable<SearchField> fields, ChartMetaDataType metaDataType) where T : SearchField
        {
            return Meldanix.EnumerableUtils.Convert(fields.Where(c => c.ChartMetaDataType == metaDataType && c.HasValue()), e => (T)e);
        }

        /// <summary>
        /// True when at least one field of the given metadata type holds a value according to its
        /// own HasValue.
        /// </summary>
        public static bool HasFieldValue(this IEnumerable<SearchField> fields, ChartMetaDataType metaDataType)
        {
            return fields.Where(c => c.ChartMetaDataType == metaDataType && c.HasValue()).Count() > 0;
        }

        /// <summary>
        /// True when at least one field of the type exists, whether or not it holds a value.
        /// </summary>
        public static bool HasField(this IEnumerable<SearchField> fields, ChartMetaDataType metaDataType)
        {
            return fields.Where(c => c.ChartMetaDataType == metaDataType).Count() > 0;
        }

        /// <summary>
        /// Adjusts the field in place for the list context and returns the same instance, which
        /// lets ToSearchFields create and configure a field in one expression. List types and
        /// metadata types not named in the switch leave the field unchanged; for example, an
        /// EncounterSearch list with an EncounterCoding field keeps its CanDuplicate setting.
        /// </summary>
        public static SearchField Init(this SearchField field, Session session, UIContextType listType)
        {
            switch (listType)
            {
                case UIContextType.AdvancedSearchUnassigned:
                {
                    switch (field.ChartMetaDataType)
                    {
                        case ChartMetaDataType.EncounterCoding:
                        {
                            // Unassigned advanced search allows encounter coding only once and
                            // never allows searching across all coding values.
                            field.CanDuplicate = false;
                            (field as OptionField).CanSearchAll = false;
                            break;
                        }
                    }
                    break;
                }
                // These five list types share one rule: tab, coding and problem code fields can
                // appear only once.
                case UIContextType.Unassigned:
                case UIContextType.Encounter:
                case UIContextType.ChartSummary:
                case UIContextType.UserDefinedList:
                case UIContextType.SummaryQuerySearch:
                {
                    switch (field.ChartMetaDataType)
                    {
                        case ChartMetaDataType.EncounterCoding:
                        case ChartMetaDataType.ChartTabs:
                        case ChartMetaDataType.ChartTabsOnly:
                        case ChartMetaDataType.ChartTabsOnlyFlattened:
                        case ChartMetaDataType.ChartTabsFlattened:
                        case ChartMetaDataType.ProblemCode:
                        {
                            field.CanDuplicate = false;
                            break;
                        }
                    }
                    break;
                }
                case UIContextType.EncounterSearch:
                {
                    switch (field.ChartMetaDataType)
                    {
                        case ChartMetaDataType.ProblemCode:
                        {
                            field.CanDuplicate = false;
                            break;
                        }
                    }
                    break;
                }

                case UIContextType.AdvancedSearch:
                {
                    switch (field.ChartMetaDataType)
                    {
                        case ChartMetaDataType.EncounterCoding:
                        {
                            // In assigned advanced search, searching all coding values is allowed
                            // only when the session's coding system is not a workflow coding
                            // system.
                            field.CanDuplicate = false;
                            (field as OptionField).CanSearchAll = !WorkflowUtility.IsWorkflowCodingSystem(session);
                            break;
                        }
                    }
                    break;
                }

                case UIContextType.SummaryCriteriaSearch:
                {
                    switch (field.ChartMetaDataType)
                    {
                        case ChartMetaDataType.ProblemCode:
                        {
                            field.CanDuplicate = false;
                            break;
                        }
                    }
                    break;
                }
            }

            return field;
        }

        /// <summary>
        /// Populates KeywordValues on all given searchFields using the keyword values from the given document
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="session"></param>
        /// <param name="docID"></param>
        /// <example>fieldList.PopulateKeywordValues(session, docID)</example>
        public static void PopulateKeywordValues(this List<SearchField> fields, Session session, long docID)
        {
            // The security override lasts only inside the using block, so only the document load
            // bypasses document query security checks; the keyword reads below run outside it.
            Document document = null;
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                document = Document.FromID(session, docID);
            }

            // Walks every chart metadata entry for the session's data source; entries whose
            // keyword type is not on the document's type are skipped.
            foreach (ChartMetaData metaData in ChartMetaData.GetChartMetaData(session.DataSourceName))
            {
                var kt = document.DocumentType.KeywordTypes.Find(metaData.KeywordTypeID);

                if (kt != null)
                {
                    System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Keywords.Keyword> keywordsForKt = document.GetKeywordsOfType(kt);

                    // A value is copied only when the document holds exactly one keyword of this
                    // type; zero or several keywords leave the matching fields unchanged.
                    if (keywordsForKt.Count() == 1)
                    {
                        var kw = keywordsForKt.FirstOrDefault();

                        // GetSubset with metaData.Type reaches every field built from this
                        // metadata type, so several fields can receive the same value.
                        foreach (var fld in fields.GetSubset<SearchField>(metaData.Type))
                        {
                            if (fld.SearchFieldType != SearchFieldType.Option)
                            {
                                fld.SetValue(kw.GetNormalizedString());
                            }
                            else
                            {
                                // There are times when we really do want an exact match on a specific keyword value
                                // in this case we need to go after the keyword value ID and stop breaking things up
                                // on special characters.  Use that ID here first before breaking up on special chars.
                                long id;
                                // A numeric keyword value is used as the ID directly, and parsing
                                // normalizes it, so "00042" is stored as "42".
                                if (Int64.TryParse(kw.GetNormalizedString(), out id))
                                {
                                    fld.SetValue(id.ToString());
                                }
                                else
                                {
                                    // Otherwise the name is turned into an ID through the metadata
                                    // entry, passing the field's own metadata type, which equals
                                    // metaData.Type because of the GetSubset filter.
                                    string value = metaData.ConvertToIDFromName(session, fld.ChartMetaDataType, kw.GetNormalizedString())
                                        .ToString();

                                    if (value != null)
                                    {
                                        fld.SetValue(value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
