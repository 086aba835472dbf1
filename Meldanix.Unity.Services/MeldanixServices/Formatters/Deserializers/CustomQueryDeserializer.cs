/*
 * Builds a CustomQuery from a service element. Scalar settings are read by property name, and each
 * enum read is given a fallback value. The two default date bounds are assigned only when their
 * property exists. Document types are then matched by ID against the application's core document
 * type list. Keyword types are filled from their IDs through the core keyword type service call.
 */
using System.Linq;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Rebuilds a custom query together with its document types and keyword types.
    /// </summary>
    internal class CustomQueryDeserializer : FullDeserializer<CustomQuery, CustomQueryList>
    {
        /// <summary>
        /// The application is passed to the base class, and Deserialize reads it back as
        /// Application to build the query and to reach the core lists and services.
        /// </summary>
        public CustomQueryDeserializer(Application app) : base(app)
        {
        }

        public override CustomQueryList CreateItemList()
        {
            // Returns a new, empty list. It is not filled here.
            return new CustomQueryList();
        }

        public override CustomQuery Deserialize(Meldanix.Types.Element element)
        {
            // Every CustomQuery is built with Application, so the constructor must have run and
            // passed a usable application first.
            var customQuery = new CustomQuery(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name"),
                Type = element.GetEnum("Type", CustomQueryType.Undefined),
                IconID = element.GetID("IconID"),
                IconBitmapID = element.GetID("SmallIconID"),
                KeywordDropDown = element.GetBool("KeywordDropDown"),
                UseKeywordEdit = element.GetBool("UseKeywordEdit"),
                AllowTextSearch = element.GetBool("AllowTextSearch"),
                SortByDocumentType = element.GetBool("SortByDocumentType"),
                WorkflowFilterOnly = element.GetBool("WorkflowFilterOnly"),
                QueryWarningLevel = element.GetEnum("QueryWarningLevel", QueryWarningLevel.WarnNone),
                BinaryOperator = element.GetBool("BinaryOperator"),
                UnaryOperator = element.GetBool("UnaryOperator"),
                SortOrder = element.GetLong("SortOrder"),
                DateOptions = element.GetEnum("DateOptions", CustomQueryDateOptions.NoDate)
            };

            // The default date range bounds are set only when present; the properties are
            // nullable.
            if (element.ContainsProperty("DefaultDateRangeEnd"))
            {
                customQuery.DefaultDateRangeEnd = element.GetNullableDateTime("DefaultDateRangeEnd");
            }

            if (element.ContainsProperty("DefaultDateRangeStart"))
            {
                customQuery.DefaultDateRangeStart = element.GetNullableDateTime("DefaultDateRangeStart");
            }
            // Instructions is read whether or not the element has it. The date bounds above are
            // guarded by a presence check, but this line is not.
            customQuery.Instructions = element.GetString("Instructions");

            // Document types are resolved by ID from the element list.
            customQuery.DocumentTypes = ((DocumentTypeListImplementation)Application.Core.DocumentTypes).Find(
                element.GetIDListFromElementList("DocumentTypes").ToList());

            // Keyword types are filled from their IDs, with the keyword type service call passed
            // in as the source.
            customQuery.KeywordTypes.PopulateList<KeywordType, KeywordTypeList>(Application,
                element.GetIDListFromElementList("KeywordTypes"),
                Application.CoreContext.CoreServiceAccess.GetKeywordTypesByIdsOrNames);

            // The element's "UseOrForDuplicates" flag becomes OrDuplicateKeywords. This is another
            // place where the element name and the property name differ.
            customQuery.OrDuplicateKeywords = element.GetBool("UseOrForDuplicates");

            // The query is returned with document types and keyword types already resolved, so
            // callers receive live objects and not bare IDs.
            return customQuery;
        }
    }
}
