/*
 * Creates an IPolicyAccess for a data source name.
 */
namespace Meldanix.Core.PasswordPolicy;

public interface IPolicyAccessFactory
{
    IPolicyAccess Create(string dataSource);
}
