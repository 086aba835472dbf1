/*
 * Wraps a stored repeater record, exposes its columns as properties, and converts to and from the
 * core RepeaterInfo type. A Template object can be attached, and setting it also writes that
 * template's ID into the record. TemplateID can be set from outside but only read inside the
 * class, where ToRepeaterInfo carries it across.
 */
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.DocumentComposition.Shared.Data {
  public class Repeater {
    internal readonly global::FenteLor.dcrepeater _dcrepeater;

    private Template _template;

    public Repeater(global::FenteLor.dcrepeater dcrepeater) {
      _dcrepeater = dcrepeater;
    }

    public Repeater() : this(new global::FenteLor.dcrepeater())
    { }

    public Repeater(Template t) : this() {
      _template = t;
    }

    public long ID {
      get { return _dcrepeater.dcrepeaternum; }
      set { _dcrepeater.dcrepeaternum = value; }
    }

    public string Name {
      get { return _dcrepeater.dcrepeatername; }
      set { _dcrepeater.dcrepeatername = value; }
    }

    public long TemplateID {
      private get { return _dcrepeater.dctemplatenum;}
      set { _dcrepeater.dctemplatenum = value; }
    }

    public RepeaterType RepeaterType {
      get { return (RepeaterType) _dcrepeater.fieldtype; }
      set { _dcrepeater.fieldtype = (long) value; }
    }

    public string XPathText {
      get { return _dcrepeater.xpath; }
      set { _dcrepeater.xpath = value; }
    }

    public long KeywordGroupID {
      get { return _dcrepeater.keysettablenum; }
      set { _dcrepeater.keysettablenum = value; }
    }

    public long UnityFormID {
      get { return _dcrepeater.ufformnum; }
      set { _dcrepeater.ufformnum = value; }
    }

    public string UnityFormParentID {
      get { return _dcrepeater.ufparentkey; }
      set { _dcrepeater.ufparentkey = value; }
    }

    /// <summary>
    /// The value must not be null, because its ID is read at once to update TemplateID.
    /// </summary>
    public Template Template {
      get { return _template; }
      set {
        _template = value;
        TemplateID = _template.ID;
      }
    }

    /// <summary>
    /// Sets the option bits with OR or clears them with AND NOT, then converts the result to a
    /// 32-bit value before storing it; with flags 5 and an option of 2, setting gives 7 and
    /// clearing gives 5.
    /// </summary>
    private void setFlag(bool val, RepeaterFlags option) {
      if (val)
        _dcrepeater.flags = Meldanix.Common.OnBaseUtility.ConvertToInt32((RepeaterFlags) _dcrepeater.flags | option);
      else
        _dcrepeater.flags = Meldanix.Common.OnBaseUtility.ConvertToInt32((RepeaterFlags) _dcrepeater.flags & ~option);
    }

    /// <summary>
    /// Copies this repeater and sets the copy's template ID from newTemplate, which must not be
    /// null.
    /// </summary>
    public Repeater Clone(Template newTemplate) {
      Repeater r =  MemberwiseClone() as Repeater;
      r.TemplateID = newTemplate.ID;
      return r;
    }

    public RepeaterInfo ToRepeaterInfo() {
      return new RepeaterInfo {
        ID = ID,
        Name = Name,
        KeywordGroupID = KeywordGroupID,
        RepeaterType = RepeaterType,
        TemplateID = TemplateID,
        UnityFormID = UnityFormID,
        UnityFormParentID = UnityFormParentID,
        XPathText = XPathText
      };
    }

    /// <summary>
    /// Fills the given repeater, or a new one when none is passed, and a null repeaterInfo returns
    /// that repeater unchanged. ID and TemplateID are not copied, so an existing repeater keeps its
    /// own.
    /// </summary>
    public static Repeater FromRepeaterInfo(global::Meldanix.Common.Core.DocumentComposition.RepeaterInfo repeaterInfo, Repeater repeater = null) {
      if(repeater == null)
        repeater = new Repeater();
      
      if (repeaterInfo != null) {
        repeater.KeywordGroupID = repeaterInfo.KeywordGroupID;
        repeater.Name = repeaterInfo.Name;
        repeater.RepeaterType = repeaterInfo.RepeaterType;
        repeater.UnityFormID = repeaterInfo.UnityFormID;
        repeater.UnityFormParentID = repeaterInfo.UnityFormParentID;
        repeater.XPathText = repeaterInfo.XPathText;
      }
      return repeater;
    }
  }
}
