/*
 * A single string, "Mail\" plus the field name.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Mail
        {
            public const string SendMail = "Mail\\SendMail";
        }
    }
}
