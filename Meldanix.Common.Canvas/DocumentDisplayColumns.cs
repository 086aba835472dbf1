namespace Meldanix.Common.Canvas
{
    public class DocumentDisplayColumns
    {
    }
}
