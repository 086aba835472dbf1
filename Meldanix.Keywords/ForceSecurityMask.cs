namespace Meldanix.Keywords
{
    /// <summary>
    /// Describes whether or not keyword masking for security is applied or unapplied to a keyword decode.
    /// </summary>
    public enum ForceSecurityMask
    {
        /// <summary>
        /// Use the default masking action.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Enforce masking, regardless of user privileges.
        /// </summary>
        ForceMask = 1,
        /// <summary>
        /// Enforce NOT masking, regardless of user privileges.
        /// </summary>
        ForceNoMask = 2,
        /// <summary>
        /// The keyword value is already masked, so this forces the value to display as masked again to the user,
        /// even
        /// if the user has privileges to see unmasked content.
        /// </summary>
        ForcedMask = 3,
        Masked = ForcedMask,
        /// <summary>
        /// The keyword was retrieved from a document that was returned by GetDocument methods, where variance was
        /// enabled and
        /// the KF_RETRIEVED_MASKED flag was set in the ERROR_FLAGS return field. The keyword value is not masked, but
        /// this enumeration
        /// value can force it to display as masked to the user, regardless of the user privileges.
        /// </summary>
        Unmask = 4,
        Index = 5,
        IndexLimit = 6,
        MAX_ASCII = 7,
        NoAutoSet = 8,
        NoStorage = 9,
        ReadOnly = 10,
        Secure = 11,
        UTF8 = 12,
        AlwaysMask = ForceMask,
        Always = ForceMask, // document composition fills a keyword placeholder always masked
        EnforceMasking = ForceMask,
        SecurityMask = ForceMask,
        Yes = ForceMask,
        // The names workflow's keyword tasks use for not masking and for the default action.
        No = ForceNoMask,
        NoMask = ForceNoMask,
        DoNotForce = Default,
        // The briefcase reads a keyword unmasked to match stored keyset data.
        DisableSecurity = ForceNoMask,
        // Named by a caller; no caller or data gives its number.
        System = 13,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Read = 14,
        Value = 15,
        // Workflow notifications read keyword values for recipients unmasked, whatever the
        // sender's rights: as text to send and as user names or addresses.
        FORCE_APPLICATION_USE = ForceNoMask,
        ForceReadSecurity = ForceNoMask,
        // Workflow tasks read these values unmasked as user, group or role names and ids, URL
        // parameters and web service values.
        UseTextMask = ForceNoMask,
        Initialized = ForceNoMask,
        ForceRead = ForceNoMask,
        Disable = ForceNoMask,
        // The signature helper's name for the user's own masking (the default action).
        Normal = Default,
        // The load balancer's name for value 1 when it reads assigned user names.
        Bit1 = ForceMask,
        // The workflow tasks' names: no forcing (the default action), and reading a value
        // unmasked so that keyword security does not hide it.
        None = Default,
        AllowView = ForceNoMask,
        // Workflow reads these unmasked: a keyword value as a user name to assign to, and one
        // sent in a web request.
        DisplayForced = ForceNoMask,
        DecryptKeywordValue = ForceNoMask,
        // The export task writes a keyword as the user sees it.
        DisplayedValue = Default,
    }
}
