/*
 * Wraps a title and a sequence of notes for a notes page, with a Count that treats a missing
 * sequence as empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Rendering.Print
{
  public sealed class ContentPageNotes
  {
    /// <summary>
    ///     Note title
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    ///     Collection of Notes
    /// </summary>
    public IEnumerable<Note> Notes { get; set; }

    internal int Count
    {
      get
      {
        if (Notes == null)
        {
          return 0;
        }

        // Count() walks the whole sequence on each read, so a lazily built sequence is generated
        // again every time.
        return Notes.Count();
      }
    }
  }
}
