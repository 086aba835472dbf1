/*
 * Property keys for a text search item: the page, line, line index and line text, the item's
 * length, and its X and Y position and size.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class TextSearchItem
    {
      public const string Length = "Length";
      public const string Line = "Line";
      public const string LineIndex = "LineIndex";
      public const string LineText = "LineText";
      public const string Page = "Page";
      public const string SizeX = "SizeX";
      public const string SizeY = "SizeY";
      public const string XPos = "XPos";
      public const string YPos = "YPos";
    }
  }
}
