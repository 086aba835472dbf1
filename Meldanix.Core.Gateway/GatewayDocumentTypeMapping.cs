/*
 * Wraps one asgdoctype row as a read-only link between a document type and a gateway, exposing
 * both ids and the exclusion setting that GatewayDocumentTypeRule reads.
 */
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Gateway
{
    public class GatewayDocumentTypeMapping : CoreDataObjectContainerDataSourceBased<asgdoctype>
    {
        public long DocumentTypeId
        {
            get
            {
                return dataObject.itemtypenum;
            }
        }

        public long GatewayId
        {
            get
            {
                return dataObject.appservgatewaynum;
            }
        }

        public GatewayExclusionType ExclusionType
        {
            get
            {
                // The stored number is cast straight to the enum, so it only compares equal to a
                // value when the two numbers match.
                return (GatewayExclusionType)dataObject.exclusiontype;
            }
        }
    }
}
