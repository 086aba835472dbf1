namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// The save commands of WorkView filter bars and their items. The handlers cast them to
    /// <see cref="Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType"/>, so their
    /// numbers lie above every number that type names.
    /// </summary>
    public enum RepositoryCommandTypeWV
    {
        FilterBarCreate = 2001,
        FilterBarEdit = 2002,
        FilterBarDelete = 2003,
        FilterBarItemCreate = 2004,
        FilterBarItemEdit = 2005,
        FilterBarItemDelete = 2006,
        FilterBarItemAddUserGroup = 2007,
        FilterBarItemRemoveUserGroup = 2008
    }
}
