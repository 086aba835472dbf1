/*
 * Outcomes of an ERP configuration operation: success, name problems, update failure, missing ID.
 */
namespace Meldanix.Common.DataCapture
{
    public enum ERPConfigurationStatus
    {
        InvalidName,
        NameAlreadyExists,
        Success,
        UnsuccessfulUpdate,
        ERPIdNotFound
    }
}
