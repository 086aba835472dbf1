namespace Meldanix.WorkView.Data
{
    /// <summary>
    /// Reads mobile component properties.
    /// </summary>
    public interface IMobileComponentPropDataAccess
    {
        /// <summary>
        /// Find the Mobile Component Prop and determine the Class ID
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="mobileComponentId"></param>
        /// <returns></returns>
        long GetClassIdFromComponent(string dataSourceName, long mobileComponentId);

        /// <summary>
        /// Get the Mobile Component Prop value from the Mobile Component and Mobile Component Property
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="mobileComponentId"></param>
        /// <param name="componentProperty"></param>
        /// <returns></returns>
        string GetComponentPropertyFromComponentAndComponentProperty(string dataSourceName, long mobileComponentId, ComponentProperty componentProperty);

        /// <summary>
        /// Get a mobile component props object by Component Id
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="mobileComponentId"></param>
        /// <returns></returns>
        ICoreObjectList<IMobileComponentProp> GetMobileComponentPropByComponentId(string dataSourceName, long mobileComponentId);

        /// <summary>
        /// Get all the Mobile Component Props objects
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <returns></returns>
        ICoreObjectList<IMobileComponentProp> GetMobileComponentProps(string dataSourceName);
    }
}
