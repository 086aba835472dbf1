namespace Meldanix.Common.Core
{
    public class KeysetValueSkeletonList
    {
        public void Add(Meldanix.Common.Core.KeysetValueSkeleton arg0)
        {
            throw new System.NotImplementedException();
        }
        public object Find(long keysetPrimaryKeywordTypeID)
        {
            throw new System.NotImplementedException();
        }
    }
}
