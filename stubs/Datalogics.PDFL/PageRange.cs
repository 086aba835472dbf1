// Stand-in for Datalogics.PDFL.PageRange: a range of pages. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class PageRange
    {
        public int StartPage { get; set; }
        public int EndPage { get; set; }
        public PageSpec PageSpec { get; set; }
    }
}
