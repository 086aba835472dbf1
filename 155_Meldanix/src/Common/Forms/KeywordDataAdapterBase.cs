namespace Meldanix.Common.Forms
{
    public abstract class KeywordDataAdapterBase
    {
    }
}
