namespace Meldanix.Core.Configuration.Repository.Data
{
    /// <summary>
    /// A data access class that a save hands out through SaveContext.GetSimpleDataAccess, one per
    /// type and save. Each is built with the save's repository data access and its shared
    /// database context, in that order, so it joins the save's transaction.
    /// </summary>
    public interface ISimpleDataAccess
    {
    }
}
