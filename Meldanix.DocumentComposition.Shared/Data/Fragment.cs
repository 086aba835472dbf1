/*
 * Wraps a stored fragment record and a template record behind properties, and converts them to and
 * from the Element form used for exchange. ID, Name and TemplateID live in the fragment record,
 * while TemplateName reads the template record, which is a new empty one unless a record is passed
 * in.
 */
using System;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data {
  public class Fragment {

    internal readonly FenteLor.dcfragment _dcfragment;
    internal readonly FenteLor.dctemplate _dctemplate;

    public Fragment(FenteLor.dcfragment dcfragment) {
      _dcfragment = dcfragment;
      _dctemplate = new FenteLor.dctemplate();
    }
    public Fragment(FenteLor.dcfragment dcfragment, FenteLor.dctemplate dctemplate)
      : this(dcfragment) {
      _dctemplate = dctemplate;
    }

    public Fragment() : this(new FenteLor.dcfragment(), new FenteLor.dctemplate())
    { }

    public long TemplateID {
      get { return _dcfragment.dctemplatenum; }
      set { _dcfragment.dctemplatenum = value; }
    }

    public long ID {
      get { return _dcfragment.fragmentid; }
      set { _dcfragment.fragmentid = value; }
    }

    public string Name {
      get { return _dcfragment.fragmentname; }
      set { _dcfragment.fragmentname = value; }
    }

    public string TemplateName {
      get { return _dctemplate.dctemplatename; }
      set { _dctemplate.dctemplatename = value; }
    }

    /// <summary>
    /// Shallow copy: the clone holds the same fragment and template records, so setting a property
    /// on either object changes both.
    /// </summary>
    public Fragment Clone() {
      return MemberwiseClone() as Fragment;
    }

    /// <summary>
    /// Reads only templateID, name and ID, so the templateName that ToElement writes does not come
    /// back.
    /// </summary>
    public static Fragment FromElement(Element e) {
      return new Fragment { TemplateID = Convert.ToInt64(e["templateID"]), Name = Convert.ToString(e["name"]), ID = Convert.ToInt64(e["ID"]) };
    }

    public Element ToElement() {
      Element e = new Element("fragment");
      e.Properties.Add("name", Name);
      e.Properties.Add("ID", ID);
      e.Properties.Add("templateID", TemplateID);
      e.Properties.Add("templateName", TemplateName);

      return e;
    }
  }
}
