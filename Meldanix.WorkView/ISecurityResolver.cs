using System.Collections.Generic;
using Meldanix.WorkView.Internal;


namespace Meldanix.WorkView
{
    #region Security

    #region ISecurityResolver Interface

    /// <summary>
    /// Provides the external interface between the API and the external security code.  Additionally, it provides a default access mechanism,
    /// but is configured off by default.
    /// </summary>
    public interface ISecurityResolver
    {
        /// <summary>
        /// Security context used when access is checked, such as the Normal context used as the
        /// factory default.
        /// </summary>
        SecurityContext SecurityContext { get; set; }

        /// <summary>throwsException defaults to true, so this may throw an exception.</summary>
        IFilter GetFilterAndValidateAccess(IUser user, long filterId, ModuleType moduleType = ModuleType.Unknown);

        /// <summary>
        /// Returns a list of attributes that the specified user can view in the specified class
        /// </summary>
        /// <param name="user">User to get viewable attributes for</param>
        /// <param name="classToFindViewableAttributesFor">Class to get list of viewable attributes for</param>
        /// <returns>List of viewable attributes for the specified user in the specified class</returns>
        List<long> GetViewableAttributes(IUser user, IClass classToFindViewableAttributesFor);

        /// <summary>
        /// Overload that limits the viewable attributes to those granted for one module.
        /// </summary>
        List<long> GetViewableAttributes(IUser user, IClass classToFindViewableAttributesFor, ModuleType moduleType);

        /// <summary>
        /// Works from a session rather than a user.
        /// </summary>
        List<long> GetViewableAttributesForModule(ISession session, IClass classToFindViewableAttributesFor, ModuleType moduleType);

        /// <summary>
        ///  Checks to see if this user has rights to the specified filter
        ///  throwsException defaults to true, so this may throw an exception.
        /// </summary>
        bool HasAccessToFilter(IUser user, long filterId, bool throwsException = true, ModuleType moduleType = ModuleType.Unknown);

        /// <summary>
        /// Internal checking to see if a user has access to a specific filter
        /// Solutions should call IsUserAllowedAccessToFilter unless you know why you need this.
        /// </summary>
        /// <returns></returns>
        bool DetermineHasAccessToFilter_NotCached(IUser user, long filterId, bool throwsException = true);

        /// <summary>
        /// Returns true when the session's user has rights to every part of the dotted address.
        /// </summary>
        bool DoesUserHaveRightsToDottedAddress(ISession session, IDottedAddress dottedAddress);

        /// <summary>
        /// Gets the maximum rights that a user has for this object - note, this does not include CROR access
        /// </summary>
        /// <param name="session"></param>
        /// <param name="wvClass"></param>
        /// <param name="wvObject"></param>
        /// <returns></returns>
        AccessRight GetAccessRights(ISession session, IClass wvClass, IObject wvObject);

        /// <summary>throwsException defaults to true, so this may throw an exception.</summary>
        void ValidateAccessToFilter(IUser user, long filterId);

        /// <summary>
        /// Throws when access to the filter is denied.
        /// </summary>
        void ValidateAccessToFilter(IUser user, long filterId, ModuleType moduleType);

        /// <summary>Removes attributes that a user should not be able to access, base on their co
        /// onfigured access. The sourceList is not necessarily filtered to only include attribute datanames.</summary>
        IEnumerable<string> ApplyAccessSecurityToAddressList(IUser user, IClass wvClass, IEnumerable<string> sourceList, ModuleType moduleType = ModuleType.Unknown);
    }

    /// <summary>
    /// Creates a security resolver for one data source. The context defaults to Normal.
    /// </summary>
    public interface ISecurityResolverFactory
    {
        ISecurityResolver CreateSecurityResolver(string dataSourceName, SecurityContext securityContext = SecurityContext.Normal);
    }

    #endregion //ISecurityResolver Interface

    #endregion //Security
}
