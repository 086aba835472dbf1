/*
 * Property keys for note elements: the creator and creation date, the document, revision and page
 * the note belongs to, its position and size, staple links, flags, title and text.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class Note
    {
      /// <summary>
      /// The key text is "CreatedBy", not the constant name.
      /// </summary>
      public const string CreatedByUserID = "CreatedBy";
      public const string CreationDate = "CreationDate";
      public const string DocumentID = "DocumentID";
      public const string DocumentRevisionID = "DocumentRevisionID";
      public const string Flags = "Flags";
      public const string Height = "Height";
      public const string ID = "ID";
      /// <summary>
      /// The key text is "TypeID", without the Note prefix.
      /// </summary>
      public const string NoteTypeID = "TypeID";
      public const string OtherStapleID = "OtherStapleID";
      public const string PageNumber = "PageNumber";
      public const string StapledDocumentID = "StapledDocumentID";
      public const string Text = "Text";
      public const string Title = "Title";
      public const string Width = "Width";
      public const string XPosition = "XPosition";
      public const string YPosition = "YPosition";
    }
  }
}
