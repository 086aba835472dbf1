/*
 * A list of Fragment objects that converts to and from an ElementList of "fragment" elements, and
 * from the core FragmentInfoList, keeping the order of its input.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data {
  public class FragmentList : List<Fragment> {

    public static FragmentList FromElementList(ElementList el) {
      FragmentList f = new FragmentList();

      foreach (Element e in el) {
        f.Add(Fragment.FromElement(e));
      }

      return f;
    }

    public ElementList ToElementList() {
      ElementList el = new ElementList("fragment");

      foreach (Fragment f in this) {
        el.Add(f.ToElement());
      }

      return el;
    }

    public static FragmentList FromFragmentInfoList(global::Meldanix.Common.Core.DocumentComposition.FragmentInfoList fragmentInfos) {
      FragmentList localFragmentInfos = new FragmentList();
      foreach (global::Meldanix.Common.Core.DocumentComposition.FragmentInfo fragmentInfo in fragmentInfos) {
        // LocalID becomes ID, and TemplateName is not set, so it keeps the value of the new
        // template record.
        Fragment localFragmentInfo = new Fragment{ID= fragmentInfo.LocalID, TemplateID = fragmentInfo.TemplateID, Name = fragmentInfo.Name};
        localFragmentInfos.Add(localFragmentInfo);
      }
      return localFragmentInfos;
    }

    /// <summary>
    /// Returns the first fragment with this ID, or null when none matches.
    /// </summary>
    public Fragment Find(long fragmentId) {
      return Find(f => f.ID == fragmentId);
    }
  }
}
