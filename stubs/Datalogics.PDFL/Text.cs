// Stand-in for Datalogics.PDFL.Text: a text element. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Text : Element
    {
        public void AddRun(TextRun run) { }
        public Point GetAdvanceForTextRun(int index) { return new Point(); }
    }
}
