/*
 * Turns the static call that unassigns all named products from a user into an overridable instance
 * method.
 */
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  public class LicenseSettingsWrapper
  {
    public virtual void UnassignAllNamedProductsFromUser(string datasourcename, User user)
    {
      User.LicenseSettings.UnassignAllNamedProductsFromUser(datasourcename, user);
    }
  }
}
