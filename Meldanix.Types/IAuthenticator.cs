/*
 * Authenticates with or without extra arguments and returns an untyped result; Close ends it.
 */
namespace Meldanix.Types
{
    public interface IAuthenticator
    {
        object Authenticate();

        object Authenticate( params object[] extra );

        void Close();
    }
}
