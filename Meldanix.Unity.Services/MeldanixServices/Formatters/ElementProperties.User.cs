/*
 * Property keys for user elements: ID, name, display and real names, email address, institution,
 * disabled flag, and the NamedClient, NamedWorkflow and NamedWorkView keys. Each value equals its
 * constant's name.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class User
    {
      public const string Disabled = "Disabled";
      public const string DisplayName = "DisplayName";
      public const string EmailAddress = "EmailAddress";
      public const string ID = "ID";
      public const string Institution = "Institution";
      public const string Name = "Name";
      public const string NamedClient = "NamedClient";
      public const string NamedWorkflow = "NamedWorkflow";
      public const string NamedWorkView = "NamedWorkView";
      public const string RealName = "RealName";
    }
  }
}
