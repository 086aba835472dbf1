/*
 * Declares one lookup returning the key types of a key type map given by its long identifier.
 */
namespace Meldanix.Unity.WorkView.Services
{
    internal interface IKeytypeMapServiceAccess
    {
        Meldanix.Unity.WorkView.KeytypeList GetKeyTypes(long keyTypeMapID);
    }
}
