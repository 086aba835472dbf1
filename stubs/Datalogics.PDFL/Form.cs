// Stand-in for Datalogics.PDFL.Form: a form XObject. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Form : Element
    {
        public Form(Content content) { Content = content; }
        public Content Content { get; set; }
        public new Form Clone() { return (Form)MemberwiseClone(); }
    }
}
