/*
 * Exposes one wfapitaskmapping row read-only: the API task it belongs to, a JSON path, its mapping
 * type, and a workflow property name, keyword type ID and dotted attribute address.
 */
using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Workflow.Core
{
    internal class ApiTaskMapping : WFCoreDataObjectContainer<wfapitaskmapping>, IApiTaskMapping
    {
        public ApiTaskMapping(string dataSourceName, wfapitaskmapping dataObject) : base(dataSourceName, dataObject) {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObject, "dataObject");
        }

        public long ApiTaskID => dataObject.apitasknum;

        public string JsonPath => dataObject.jsonpath;

        /// <summary>
        /// Cast without a range check, so a stored number with no matching member comes back as an
        /// undefined enum value.
        /// </summary>
        public ApiTaskMappingType MappingType => (ApiTaskMappingType)dataObject.mappingtype;

        public string PropertyName => dataObject.wfpropertyname;

        public long KeywordTypeID => dataObject.keytypenum;

        public string AttributeAddress => dataObject.wvattribdottedaddress;
    }
}
