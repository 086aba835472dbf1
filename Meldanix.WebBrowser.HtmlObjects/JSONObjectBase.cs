/*
 * Gives derived types such as HtmlElementSnapshot a JSON round trip through JavaScriptSerializer;
 * Serialize(this) writes the instance's runtime type.
 */
using System;
using System.Web.Script.Serialization;

namespace Meldanix.WebBrowser.HtmlObjects
{
    [Serializable]
    public abstract class JSONObjectBase
    {
        public string ToJSON()
        {
            // MaxJsonLength is raised to Int32.MaxValue so large payloads don't exceed the
            // serializer's default limit; DeserializeJSON does the same.
            JavaScriptSerializer jss = new JavaScriptSerializer
            {
                MaxJsonLength = Int32.MaxValue
            };
            return jss.Serialize(this);
        }

        public static T DeserializeJSON<T>(string jsonstring) where T : JSONObjectBase
        {
            JavaScriptSerializer jss = new JavaScriptSerializer
            {
                MaxJsonLength = Int32.MaxValue
            };
            return jss.Deserialize<T>(jsonstring);
        }
    }
}
