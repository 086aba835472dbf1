namespace Meldanix.Authentication
{
    using System.Security;

    /// <summary>
    /// The method value is read as bit fields: bits 20-23 (idpMask), bits 16-19 for the primary
    /// category, and bits 8-15 for the secondary method. Example: 0x120305 gives IdP bits 0x100000,
    /// primary 0x20000 and secondary 0x300.
    /// </summary>
    public static class AuthenticationEnumerationExtensionMethods
    {
        private const ulong idpMask = 0xf00000;
        private const ulong primaryMethodCategoryMask = 0xf0000;
        private const ulong secondaryMethodMask = 0xff00;
        private const ulong adMethod = 0x20100;
        private const ulong adInteractiveMethod = 0x20200;
        private const ulong accessTokenSecondaryMethod = 0x300;

        /// <summary>
        /// Keeps only the category nibble. Example: 0x20200 becomes 0x20000.
        /// </summary>
        public static AuthenticationMethod PrimaryMethod(this AuthenticationMethod method)
        {
            return method & (AuthenticationMethod)primaryMethodCategoryMask;
        }

        /// <summary> 
        /// Is the success bit set in the authentication status flags.
        /// If you want to know if a given authentication method type
        /// was successful call this method on it. 
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static bool IsSuccessful(this AuthenticationStatus status)
        {
            // Every bit of Success must be present, so a composite status that includes it still
            // counts as successful.
            return ((status & AuthenticationStatus.Success) == AuthenticationStatus.Success);
        }

        /// <summary>
        /// Is the primary category of the authentication method flags
        /// the directory service category. 
        /// If you want to know if a given method is a Directory Service Method, 
        /// then call this method on it. 
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        public static bool IsDirectoryServiceMethod(this AuthenticationMethod method)
        {
            return ((method & (AuthenticationMethod)primaryMethodCategoryMask) == AuthenticationMethod.DirectoryService);
        }

        /// <summary>
        /// Keeps both the category and the secondary byte. Example: 0x20205 becomes 0x20200, so the
        /// two are compared together.
        /// </summary>
        public static AuthenticationMethod SecondaryMethod(this AuthenticationMethod method)
        {
            return method & (AuthenticationMethod)(primaryMethodCategoryMask | secondaryMethodMask);
        }

        public static bool IsInteractiveDirectoryServiceMethod(this AuthenticationMethod method)
        {
            return method.IsDirectoryServiceMethod() &&
                ((method & AuthenticationMethod.Interactive) == AuthenticationMethod.Interactive);
        }

        /// <summary>
        /// Does the method type provided have any of the secondary
        /// method AD flags set? This includes both AD and Interactive 
        /// AD Methods.
        /// </summary>
        public static bool IsAD(this AuthenticationMethod method)
        {
            bool isDSMethod = method.IsDirectoryServiceMethod();
            // The category and secondary bits must equal 0x20100 or 0x20200 exactly. Other
            // secondary values under the directory-service category are not AD.
            ulong dsType = ((ulong)method &
                (ulong)(primaryMethodCategoryMask | secondaryMethodMask));

            return isDSMethod &&
                ((dsType == adMethod) ||
                (dsType == adInteractiveMethod));
        }

        public static bool IsSingleSignOn(this AuthenticationMethod method)
        {
            return ((method & (AuthenticationMethod)primaryMethodCategoryMask) == AuthenticationMethod.SingleSignOn);
        }

        public static bool IsPreauthenticated(this AuthenticationMethod method)
        {
            return ((method & (AuthenticationMethod)primaryMethodCategoryMask) == AuthenticationMethod.Preauthenticated);
        }

        public static bool IsAccessToken(this AuthenticationMethod method)
        {
            // The secondary byte must be exactly 0x300, and the category is checked on its own by
            // IsPreauthenticated.
            return (method.IsPreauthenticated() && ((method & (AuthenticationMethod)secondaryMethodMask) == (AuthenticationMethod)accessTokenSecondaryMethod));
        }

        public static bool IsViaIdP(this AuthenticationMethod method)
        {
            return ((method & (AuthenticationMethod)idpMask) == AuthenticationMethod.IdP);
        }

        public static bool IsOem(this AuthenticationMethod method)
        {
            // Exact equality, so any extra bit set alongside Oem makes this false.
            return method == AuthenticationMethod.Oem;
        }

        public static bool AllowUserAutoCreation(this AuthenticationMethod method)
        {
            // Single sign-on, OEM and every directory-service method, AD or not, allow
            // auto-creation.
            return method.IsSingleSignOn() || method.IsOem() || method.IsDirectoryServiceMethod();
        }
    }
}
