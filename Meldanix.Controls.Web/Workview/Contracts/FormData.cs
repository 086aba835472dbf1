/*
 * Holds a form's identifiers, its field values keyed by string, and an XML payload.
 */
using System.Collections.Generic;
namespace Meldanix.Controls.Web.Workview.Contracts
{
    public class FormData : DataContractBase
    {
        public FormData()
        {
            // The dictionary starts empty, so values can be added without creating it first.
            Values = new Dictionary<string, string>();
        }
        public string ID { get; set; }
        public string UnityFormID { get; set; }
        public Dictionary<string, string> Values { get; set; }
        public string XML { get; set; }

    }
}
