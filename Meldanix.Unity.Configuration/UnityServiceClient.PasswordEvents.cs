using Meldanix.Services.Client;

namespace Meldanix.Unity.Configuration
{
  public sealed partial class UnityServiceClient
  {
    /// <summary>
    /// This client has no prompt for a new password, so an expired password's change is cancelled.
    /// </summary>
    private void OnChangePassword(object sender, ChangePasswordEventArgs e)
    {
      e.Cancel = true;
    }

    /// <summary>
    /// Keeps the stored password in step, so a later reconnect logs in with the new one.
    /// </summary>
    private void OnPasswordChanged(object sender, ChangePasswordEventArgs e)
    {
      _password = e.NewPassword;
    }
  }
}
