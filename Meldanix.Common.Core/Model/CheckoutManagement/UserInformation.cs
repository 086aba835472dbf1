/*
 * Declares a class with no members and no base class.
 */
namespace Meldanix.Common.Core.Model.CheckoutManagement
{
    public class UserInformation
    {
    }
}
