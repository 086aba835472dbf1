/*
 * Wraps one asgdoctypekeys row, whose gateway, document type, keyword type and keyword value
 * together form a keyword-based routing rule for GatewayKeywordRule.
 */
using Meldanix.Common;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Gateway
{
    public class GatewayKeywordMapping : CoreDataObjectContainerDataSourceBased<asgdoctypekeys>
    {
        public long GatewayId
        {
            get
            {
                return dataObject.appservgatewaynum;
            }
        }

        public long DocumentTypeId
        {
            get
            {
                return dataObject.itemtypenum;
            }
        }

        public long KeywordTypeId
        {
            get
            {
                return dataObject.keytypenum;
            }
        }

        public string KeywordValue
        {
            get
            {
                // Raw stored text, which GatewayKeywordRule normalizes into a keyword before
                // comparing.
                return dataObject.keyvaluechar;
            }
        }
    }
}
