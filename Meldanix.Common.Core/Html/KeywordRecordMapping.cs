namespace Meldanix.Common.Core.Html
{
    public class KeywordRecordMapping
    {
    }
}
