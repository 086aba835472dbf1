using System.Collections.Generic;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// One field posted from an HTML form: its name and every value posted under it.
    /// </summary>
    public class HtmlPostData
    {
        public string Name { get; set; }

        public List<string> Values { get; set; } = new List<string>();
    }
}
