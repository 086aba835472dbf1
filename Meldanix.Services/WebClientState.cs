using System.Web;
using Meldanix.Types;

namespace Meldanix.Services
{
  public class WebClientState : ClientState
  {
    /// <summary>
    /// Method return session Id for OnBase established Session state.
    /// </summary>
    public override string GetState()
    {
      return HttpContext.Current.Session.SessionID;
    }
  }
}
