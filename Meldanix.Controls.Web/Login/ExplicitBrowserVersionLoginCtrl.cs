/*
 * Login control whose security-log client type is whatever the caller assigns to its public field.
 */
using Meldanix.Common.Core;

namespace Meldanix.Controls.Web.Login
{
  public class ExplicitBrowserVersionLoginCtrl : WebClientLoginCtrl
  {
    public LoginClientType securityLogClientType = default(LoginClientType);

    protected override LoginClientType SecurityLogClientType => this.securityLogClientType;
  }
}
