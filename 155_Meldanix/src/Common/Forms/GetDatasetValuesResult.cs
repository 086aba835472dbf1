namespace Meldanix.Common.Forms
{
    public class GetDatasetValuesResult
    {
    }
}
