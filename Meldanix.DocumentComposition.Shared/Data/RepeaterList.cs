/*
 * A list of repeaters whose Template getter reports the first repeater's template, or null when
 * the list is empty, and whose setter pushes one template to every repeater.
 */
using System.Collections.Generic;

namespace Meldanix.DocumentComposition.Shared.Data {
  public class RepeaterList : List<Repeater> {

    private Template _template;

    public RepeaterList() {
      _template = null;
    }

    public RepeaterList(Template t) {
      _template = t;
    }

    public Template Template {
      get {
        if (Count <= 0)
          return null;
        return this[0].Template;
      }
      set {
        _template = value;
        foreach (Repeater r in this) {
          r.Template = _template;
        }
      }
    }

    /// <summary>
    /// Removes only the first repeater with this ID, and returns false when none matches.
    /// </summary>
    public bool Remove(long repeaterId) {
      Repeater repeater = Find(r => r.ID == repeaterId);
      if (repeater == null) {
        return false;
      }
      return Remove(repeater);
    }
  }
}
