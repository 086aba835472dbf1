using System;
using Datalogics.PDFL;

namespace Meldanix.PDF
{
    // Frequently misunderstood keys in the PDFL API.
    public static class PDFKeyNames
    {
        public static class Annotations
        {
            // PDF dictionary keys used in PDFL annotations
            public const string SUBJECT = "Subj";
            public const string NAME = "Name";
            public const string CONTENTS = "Contents";
            public const string LASTMODIFIEDDATE = "M";
            public const string BORDERSTYLE = "BS";
            public const string TYPE = "Type";
            public const string WIDTH = "W";
        }
    }
}
