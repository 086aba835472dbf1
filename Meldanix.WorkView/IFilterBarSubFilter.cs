namespace Meldanix.WorkView
{
    /// <summary>
    /// Represents filter bar module association objects.
    /// For more specific information on this object use the Schema Editor
    /// provided with the Application Control Panel (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IFilterBarSubFilter : ICoreObjectIndexedById
    {
        /// <summary>
        /// Links a sub filter to one filter bar item. SequenceID orders the sub filters under that
        /// item.
        /// </summary>
        long FilterBarItemID { get; }
        long FilterID { get; }
        long ID { get; }
        long SequenceID { get; }

        /// <summary>
        /// Non-localized name; show SubFilterNameLocalized to users.
        /// </summary>
        string SubFilterName { get; }

        /// <summary>
        /// Returns a localized resource prompt from the filter bar submodule server data culture for the
        /// SubFilterNameLocalized represented as rmprompt enum module.DEFAULT_PROMPT.
        /// 
        /// The localization may not be found under some conditions:
        ///  1. Default culture match used
        ///  2. The dbPlaceholder vehicle is not used
        ///  3. Application is running on a server connected without user localization
        /// </summary>
        string SubFilterNameLocalized { get; }
    }
}
