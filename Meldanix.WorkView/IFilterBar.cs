using System.Security.Principal;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Represents Filter Bar objects.
    /// For more specific information on this object use the Schema Editor
    /// provided with the Application Control Panel (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IFilterBar : ICoreObjectIndexedById
    {
        /// <summary>
        /// Data source the bar was loaded from.
        /// </summary>
        string DataSourceName { get; }

        /// <summary>
        /// True for bars created by users rather than defined by the system.
        /// </summary>
        bool IsUserDefined { get; }

        /// <summary>
        /// Returns a localized resource prompt from the filter bar data culture for the Title represented as
        /// rmPromptXXX.TITLE.
        /// 
        /// The localization may not be found under some conditions:
        ///  1. Default culture match used
        ///  2. The dbPlaceholder vehicle is not used
        ///  3. Application is running on a server connected without user localization
        /// </summary>
        string TitleLocalized { get; }

        /// <summary>
        /// Position of this bar among the other bars.
        /// </summary>
        long SequenceId { get; }

        /// <summary>
        /// The AppNum to which this FilterBar belongs. (Currently, this value is not validated and so can be any 
        /// value).
        /// </summary>
        long ApplicationId { get; }

        /// <summary>
        /// When true, the item counts are shown with the bar.
        /// </summary>
        bool DisplayCount { get; }

        /// <summary>
        /// FilterBar Description is User or 3rdParty entered.  
        /// </summary>
        string Description { get; }       

        /// <summary>
        /// Raw option bits, kept untyped as a long.
        /// </summary>
        long Flags { get; }

        /// <summary>
        /// Normally, the prompt string.  Do not localize text.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets the items through the session, so the session's security applies. The overload that
        /// takes a user skips security.
        /// </summary>
        ICoreObjectList<IFilterBarItem> GetFilterBarItems(ISession session);

        /// <summary>
        /// Retrieves a list of IFilterBarItem objects for the specified user ignoring security for a GetFilterBars call.
        /// </summary>
        /// <param name="dataSourceName">Name of User's data source container.</param>
        /// <param name="user">User who is requesting filter bar items.</param>
        /// <returns>List of IFilterBarItem objects.</returns>
        ICoreObjectList<IFilterBarItem> GetFilterBarItems(string dataSourceName, IUser user);
    }
}
