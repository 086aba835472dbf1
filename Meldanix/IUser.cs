using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace Meldanix
{
    /// <summary>
    /// A full user record; IUserInfo is the lighter form returned when members are listed.
    /// </summary>
    public interface IUser
        : ICoreObject, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        long ID { get; }

        bool IsLocked { get; }

        /// <summary>
        /// Every group the user belongs to; PrimaryUserGroup is one of them.
        /// </summary>
        IEnumerable<IUserGroup> UserGroups { get; }

        /// <summary>
        /// Returns a string containing the name of the user.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Returns a string containing the real name of the user.
        /// </summary>
        string RealName { get; }

        /// <summary>
        /// What the user is shown as, as opposed to the login Name and the RealName field.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Returns a string containing the E-Mail address of the user.
        /// </summary>
        string EmailAddress { get; }

        /// <summary>
        /// Returns a string containing the phone number of the user.
        /// </summary>
        string PhoneNumber { get; }

        /// <summary>
        /// Returns the login time of the user.
        /// </summary>
        DateTime LastLoginTime { get; }

        /// <summary>
        /// Marks a non-personal account.
        /// </summary>
        bool IsServiceAccount { get; }

        /// <summary>
        /// Returns an long value containing the institution of the user.
        /// </summary>
        long InstitutionID { get; }

        bool IsManagerOrAdministrator { get; }

        bool IsWorkflowConfigurationAdministrator { get; }

        /// <summary>
        /// The only settable member; it holds a view preference for this user.
        /// </summary>
        bool ShowCombinedWFView { get; set; }

        IUserGroup PrimaryUserGroup { get; }

        /// <summary>
        /// Compares against a derived password value, not a plain password.
        /// </summary>
        bool VerifyPasswordEquivalent(string passwordEquivalent);
    }
}
