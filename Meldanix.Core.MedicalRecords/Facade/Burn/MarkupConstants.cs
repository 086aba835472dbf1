/*
 * Shared numeric and font settings for burning markup onto PDFs. The values are static readonly
 * fields, so they are read at run time rather than compiled into callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.Facade.Burn
{
	class MarkupConstants
	{
        public static readonly double PDF_PAGEHEIGHT_FACTOR = 0.95;
        public static readonly double TEXT_XOFFSET = 5.0;
        public static readonly double TEXT_YOFFSET = 8.0;
        public static readonly double TEXT_XOFFSET_PADDING = 1.0;
        public static readonly double TEXT_YOFFSET_PADDING = 1.0;
        public static readonly long DEFAULT_PDF_DPI = 72;
        /// <summary>
        /// BurnPdf uses this as the fallback horizontal and vertical DPI when the document's first
        /// page reports zero.
        /// </summary>
        public static readonly long DEFAULT_DATALOGICS_PDF_DPI = 200;
        public static readonly long DEFAULT_MIN_WIDTH_FOR_DEFICIENCY = 220;
        public static readonly long DEFAULT_DEFICIENCY_DPI = 96;
        public static readonly long FONT_HEIGHT = 8;
        public static readonly string FONT_CLASS = "ArialBoldMT";
    }
}
