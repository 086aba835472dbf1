/*
 * An empty marker interface implemented by the SAP structure and table types.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    public interface ISAPType
    { };

    
}
