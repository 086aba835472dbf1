/*
 * Builds a ChartDataField from a chart metadata element, setting each of four properties only when
 * the element carries it, so absent properties keep the new object's defaults. Keyword type IDs
 * are resolved into keyword type objects through the Application's core KeywordTypes lookup. The
 * flag and IDs go through Convert, which accepts the raw property value in whatever boxed form it
 * arrives.
 */
using System;
using Meldanix.Unity.Healthcare;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    internal class ChartDataFieldDeserializer : FullDeserializer<ChartDataField, ChartDataField.ChartDataFieldList>
    {
        public ChartDataFieldDeserializer(Application application) : base(application)
        {
        }

        public override ChartDataField.ChartDataFieldList CreateItemList()
        {
            return new ChartDataField.ChartDataFieldList();
        }

        public override ChartDataField Deserialize(Meldanix.Types.Element chartmetaData)
        {
            var chartMetaDataObj = new ChartDataField(Application);

            if (chartmetaData.ContainsProperty("RequiresAssigningAuthority"))
            {
                // Convert.ToBoolean accepts, for example, a boxed true or the string "True"
                // equally.
                bool requiresAssigningAuthority = Convert.ToBoolean(chartmetaData["RequiresAssigningAuthority"]);
                ((ChartDataField)chartMetaDataObj).RequiresAssigningAuthority = requiresAssigningAuthority;
            }

            if (chartmetaData.ContainsProperty("KeywordTypeID"))
            {
                // The raw ID is turned into a keyword type object here rather than stored as a
                // number.
                long keywordTypeID = Convert.ToInt64(chartmetaData["KeywordTypeID"]);
                ((ChartDataField)chartMetaDataObj).KeywordType = (Application.Core.KeywordTypes.Find(keywordTypeID));
            }

            if (chartmetaData.ContainsProperty("AssigningAuthorityKeywordTypeID"))
            {
                // Same lookup as above, but for the keyword type that holds the assigning
                // authority.
                long keywordTypeID = Convert.ToInt64(chartmetaData["AssigningAuthorityKeywordTypeID"]);
                ((ChartDataField)chartMetaDataObj).AssigningAuthorityKeywordType = (Application.Core.KeywordTypes.Find(keywordTypeID));
            }

            if (chartmetaData.ContainsProperty("ID"))
            {
                long ID = Convert.ToInt64(chartmetaData["ID"]);
                ((ChartDataField)chartMetaDataObj).ID = ID;
            }

            return chartMetaDataObj;
        }
    }
}
