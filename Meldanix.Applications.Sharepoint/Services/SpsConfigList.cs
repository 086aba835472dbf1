/*
 * Lists SpsConfig entries; GetContentTypes returns a ContentTypes element list with one
 * ContentType element per entry, holding its content type ID and site GUID, duplicates included.
 */
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsConfigList : DataObjectList<SpsConfig>
  {
    public ElementList GetContentTypes()
    {
      ElementList result = new ElementList("ContentTypes");
      foreach (SpsConfig config in this)
      {
        PropertyBag pb = new PropertyBag();
        pb.Add("contenttypeid", config.ContentTypeID);
        pb.Add("siteguid", config.SiteGuid);

        Element el = new Element("ContentType");
        el.Properties = pb;
        result.Add(el);
      }
      return result;
    }
  }
}
