namespace Meldanix.Authentication
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Class COMProviderProxy.  The implementation
    /// of the AbstractAuthenticationProvider as a proxy
    /// to a COM provider.  Still using the "legacy" DLL-based
    /// CustomAuthentication authentication.
    /// </summary>
    public class COMProviderProxy : Legacy.AbstractAuthenticationProvider
    {

        private Type _authType;
        private object _target;

        public COMProviderProxy(Type authType, object o)
        {
            _authType = authType;
            _target = o;
        }

        /// <summary>
        /// Calls the COM object late-bound by member name. A null, empty or non-string return
        /// leaves userName null or empty and reports Failure.
        /// </summary>
        public override Legacy.SingleSignOnStatus AuthenticateUser(out string userName)
        {
            userName = _authType.InvokeMember("AuthenticateUser",
                BindingFlags.InvokeMethod, null, _target, null) as String;

            return (!string.IsNullOrEmpty(userName)) ?
                Legacy.SingleSignOnStatus.Success : Legacy.SingleSignOnStatus.Failure;
        }

        /// <summary>
        /// Returns the raw result of the late-bound call, unconverted. Errors from the COM side
        /// reach the caller as exceptions from InvokeMember.
        /// </summary>
        public override object GetProperty(string propertyName)
        {
            return _authType.InvokeMember("GetProperty",
                BindingFlags.InvokeMethod, null, _target, new object[] { propertyName });
        }
    }
}
