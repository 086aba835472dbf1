using System;
using System.Collections.Generic;
using System.Drawing;

namespace Meldanix.Rendering.Print
{
  public sealed class ContentPageSettings
  {
    /// <summary>
    ///     Background color behind the PDF
    /// </summary>
    public Color BackgroundColor { get; set; } = Color.Empty;

    /// <summary>
    ///     [Default: TRUE] Should the PDF be auto sized to fit within the page. Disable this to cause the output to be sliced up
    ///     into multiple pages
    /// </summary>
    public bool BestFit { get; set; } = true;

    /// <summary>
    ///     Header settings
    /// </summary>
    public HeaderFooter Header { get; set; }

    /// <summary>
    ///     Footer settings
    /// </summary>
    public HeaderFooter Footer { get; set; }

    /// <summary>
    ///     The border settings which if defined will cause a border to be drawn around the body section
    /// </summary>
    public Border Border { get; set; }

    /// <summary>
    ///     Align the content horizontally within the cell
    /// </summary>
    public Alignment AlignHorizontal { get; set; }

    /// <summary>
    ///     Align the content vertically within the cell
    /// </summary>
    public Alignment AlignVertical { get; set; }

    /// <summary>
    ///     Should the PDF be downsampled to make the file size smaller
    /// </summary>
    public bool Downsample { get; set; }

    /// <summary>
    ///     Collection of <see cref="Note" /> objects to add notes in the notes page
    /// </summary>
    public IEnumerable<Note> Notes { get; set; }

    /// <summary>
    ///     Event that gets called from the PDF engine code called just before rendering of the PDF to canvas to allow you to
    ///     overlay your own output
    /// </summary>
    public Action<Canvas, Context> OnRender { get; set; }

    /// <summary>
    ///     Event that gets called from the PDF engine code called after the PDF was rendering to canvas to allow your to
    ///     overlay your own output on top
    /// </summary>
    public Action<Canvas, Context> OnAfterRender { get; set; }

    /// <summary>
    ///     Event that allows you to provide additional notes
    /// </summary>
    public Func<Context, IEnumerable<Note>> OnGetNotes { get; set; }

    /// <summary>
    ///     Event that allows you to provide aditional notes and the notes title
    /// </summary>
    public Func<Context, ContentPageNotes> OnGetNotesEx { get; set; }

    /// <summary>
    ///     Orientation of the content drawn within the particular cell
    /// </summary>
    public Orientation Orientation { get; set; }

    /// <summary>
    /// Concatenates the sources lazily, in argument order, and skips null ones. Each Note object is
    /// changed in place: PageIndex is set to context.PageIndex at the moment of enumeration, not at
    /// the moment of the call.
    /// </summary>
    internal IEnumerable<Note> JoinNotes(Context context, params IEnumerable<Note>[] args)
    {
      foreach (var n in args)
      {
        if (n != null)
        {
          foreach (var note in n)
          {
            note.PageIndex = context.PageIndex;
            yield return note;
          }
        }
      }
    }

    /// <summary>
    /// Both callbacks run once here, before any note is enumerated.
    /// </summary>
    internal ContentPageNotes GetNotes(Context context)
    {
      var r = new ContentPageNotes();
      var obj = OnGetNotesEx?.Invoke(context);
      var x = OnGetNotes?.Invoke(context);

      // An OnText result is used as it is, even when null or empty. Unlike HeaderFooter.GetText,
      // it does not fall back to Text.
      if (Header?.OnText != null)
      {
        r.Title = Header.OnText(context);
      }
      else
      {
        r.Title = Header?.Text;
      }
      // A non-empty title from OnGetNotesEx overrides the header title.
      if (!string.IsNullOrEmpty(obj?.Title))
      {
        r.Title = obj.Title;
      }

      // Order is the static Notes first, then the OnGetNotesEx notes, then the OnGetNotes notes.
      r.Notes = JoinNotes(context, Notes, obj?.Notes, x);

      return r;
    }
  }
}
