/*
 * Holds one request's Epic credentials and environment without change after construction. No
 * argument is checked, so any of them may be null.
 */
namespace Meldanix.Epic.ROI.Services
{
    internal sealed class EpicAuthenticationModel : IEpicAuthenticationModel
    {
        public string Password { get; }
        public string UserID { get; }
        public string Username { get; }
        public string EnvironmentID { get; }

        public EpicAuthenticationModel(string userID, string username, string password, string environmentID)
        {
            UserID = userID;
            Username = username;
            Password = password;
            EnvironmentID = environmentID;
        }
    }
}
