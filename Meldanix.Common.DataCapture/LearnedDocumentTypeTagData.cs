/*
 * Declares no members; instances carry no data of their own.
 */
namespace Meldanix.Common.DataCapture
{
    public class LearnedDocumentTypeTagData
    {
    }
}
