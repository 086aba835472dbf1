namespace Meldanix.Common.Core
{
    public class LockQueryResult
    {
        public object Items { get; set; }
    }
}
