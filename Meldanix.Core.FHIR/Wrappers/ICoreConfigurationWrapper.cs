/*
 * Resolves a keyword type's name from its numeric keyword type ID.
 */
namespace Meldanix.Core.FHIR.Wrappers
{
    public interface ICoreConfigurationWrapper
    {
        string GetKeywordTypeName(long keywordTypeID);
    }
}
