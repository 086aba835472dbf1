/*
 * Constant fallback values for a user store, grouped under UserStore; Url keeps {Server} and
 * {AppServer} as literal text inside the string, and ErrorPage is a fixed placeholder address.
 */
namespace Meldanix.Authentication.Configuration
{
    public static class Defaults
    {
        public static class UserStore
        {
            public const string FriendlyName = "New App Server";
            public const string Url = @"https://{Server}/{AppServer}/Service.asmx";
            public const string Dsn = "OnBase";
            public const string UserPop = "UserPop";
            public const string ErrorPage = "http://www.ErrorPage.com";
        }
    }
}
