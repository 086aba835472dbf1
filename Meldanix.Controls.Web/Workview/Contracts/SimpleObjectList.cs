namespace Meldanix.Controls.Web.Workview.Contracts
{
    /// <summary>
    /// Strongly-typed contract for a list of SimpleObject data contracts
    /// </summary>
    public class SimpleObjectList : DataContractList<SimpleObject>
    {
    }
}
