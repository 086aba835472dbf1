namespace Meldanix.Common.Core.Email
{
    /// <summary>
    /// What a client must do with its copy of a user's XML settings file, found by comparing the
    /// client's checksum with the stored one.
    /// </summary>
    public enum XMLUserConfigUpdate
    {
        /// <summary>No settings file is stored for the user and context.</summary>
        NoFile = 0,
        /// <summary>The client's copy matches the stored file; nothing is sent.</summary>
        Current = 1,
        /// <summary>The client has no copy or an older one: the stored file is sent.</summary>
        ReturnFile = 2,
        /// <summary>The name the core data access reads for <see cref="ReturnFile"/>.</summary>
        New = ReturnFile,
    }
}
