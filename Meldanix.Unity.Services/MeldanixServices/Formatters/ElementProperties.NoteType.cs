/*
 * Property keys for note type elements, covering ID, name, bitmap and icon IDs, default text,
 * display flags, privileges and Flavor.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class NoteType
    {
      public const string BitmapID = "BitmapID";
      public const string DefaultText = "DefaultText";
      public const string DisplayFlags = "DisplayFlags";
      public const string Flavor = "Flavor";
      public const string IconID = "IconID";
      public const string ID = "ID";
      public const string Name = "Name";
      public const string Privileges = "Privileges";
    }
  }
}
