namespace Meldanix.Common.Forms
{
    public class DataSourceIdentifier
    {
    }
}
