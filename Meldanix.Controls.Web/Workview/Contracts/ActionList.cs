namespace Meldanix.Controls.Web.Workview.Contracts
{
    /// <summary>
    /// Strongly-typed contract for a list of Action
    /// </summary>
    public class ActionList : DataContractList<Action>
    {
    }
}
