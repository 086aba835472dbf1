/*
 * Plain data holder for a token: identifier, user, token type, data source, population, method and
 * an error message.
 */
namespace Meldanix.Authentication
{
    public class AuthToken
    {
        public string ID;
        public long UserID;
        public TokenType Type;
        public string DataSourceName;
        public string UserPopulation;
        public AuthenticationMethod Method;
        public string ExceptionMessage;

        public const string Parameter = "obidptok";
    }
}
