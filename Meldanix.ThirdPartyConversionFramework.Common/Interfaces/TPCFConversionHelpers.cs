/*
 * Delegate types that supply the file extension map, a document's values for one keyword ID, and a
 * document's notes.
 */
using System.Collections.Generic;

namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    public delegate Dictionary<string, long> OnBaseFileExtensionsProvider();
    public delegate List<string> OnBaseKeywordDataForDocumentProvider(long documentID, long keywordID);
    public delegate List<Meldanix.ConversionFrameworkPluginInterface.INoteData> OnBaseNoteDataProvider(long documentID);
}
