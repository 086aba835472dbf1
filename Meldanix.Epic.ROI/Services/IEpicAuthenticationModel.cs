/*
 * Carries the user ID, username, password and environment ID used to authenticate with Epic.
 */
namespace Meldanix.Epic.ROI.Services
{
    internal interface IEpicAuthenticationModel
    {
        string UserID { get; }

        string Username { get; }

        string Password { get; }

        string EnvironmentID { get; }
    }
}
