namespace Meldanix.Controls.Web.Charts.Models
{
    /// <summary>
    /// A chart handed to the chart viewer page under a security token. The page reads it back by
    /// its token and passes it, serialized to JSON, to its chart script as it stands.
    /// </summary>
    public class ChartDTO
    {
    }
}
