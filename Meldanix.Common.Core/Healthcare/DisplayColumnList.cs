namespace Meldanix.Common.Core.Healthcare
{
    public class DisplayColumnList
    {
    }
}
