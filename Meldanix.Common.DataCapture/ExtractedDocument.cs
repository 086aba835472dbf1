using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class ExtractedDocument
    {
        public ExtractedDocument()
        {
            EOBCheckList = new List<EOBCheck>();
        }

        /// <summary>
        /// The EOB header data (with its claims) extracted from the document.
        /// </summary>
        public EOBRecord EOBRecord { get; set; }

        /// <summary>
        /// The checks extracted from the EOB document.
        /// </summary>
        public List<EOBCheck> EOBCheckList { get; set; }
    }
}
