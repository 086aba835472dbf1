/*
 * Property keys for security keyword elements: ID, type, operator, value, the principal and its
 * ID, and whether the principal is a username.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class SecurityKeyword
    {
      public const string ID = "ID";
      public const string IDOfPrincipal = "IDOfPrincipal";
      public const string IsUsername = "IsUsername";
      public const string Operator = "Operator";
      public const string Principal = "Principal";
      public const string Type = "Type";
      public const string Value = "Value";
    }
  }
}
