namespace Meldanix.Common.Core.Keywords
{
    public class KeywordHistory
    {
    }
}
