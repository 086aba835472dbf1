/*
 * String keys naming the comment, document and user properties of check-out data.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class CheckOutData
    {
      public const string CheckOutComment = "CheckOutComment";
      public const string Document = "Document";
      public const string UserID = "UserID";
    }
  }
}
