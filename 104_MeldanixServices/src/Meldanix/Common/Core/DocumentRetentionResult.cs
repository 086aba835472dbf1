namespace Meldanix.Common.Core
{
    public class DocumentRetentionResult
    {
        public object DestroyedDate { get; set; }
    }
}
