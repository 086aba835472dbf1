/*
 * Property keys for font settings elements: the font name, size and color, and the bold, italic,
 * underline and strikeout flags.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class FontSettings
    {
      public const string Bold = "Bold";
      public const string Color = "Color";
      public const string Italic = "Italic";
      public const string Name = "Name";
      public const string Size = "Size";
      public const string Strikeout = "Strikeout";
      public const string Underline = "Underline";
    }
  }
}
