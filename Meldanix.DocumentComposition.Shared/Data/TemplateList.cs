/*
 * A list of templates that converts to an ElementList of "Template" elements, one per template in
 * list order.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data {
  public class TemplateList : List<Template> {
    public TemplateList() {
    }

    public TemplateList(IEnumerable<Template> templates) {
      AddRange(templates);
    }

    public ElementList ToElementList() {
      ElementList el = new ElementList("Template");
      foreach (Template t in this) {
        el.Add(t.ToElement());
      }
      return el;
    }

    /// <summary>
    /// Returns the first template with this ID, or null when none matches.
    /// </summary>
    public Template Find(long templateId) {
      return Find(t => t.ID == templateId);
    }
  }
}
