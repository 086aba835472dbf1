/*
 * Maps one stored text overlay row onto typed properties and converts it into a PDF TextOverlay
 * for stamping. Each property reads and writes one column of the wrapped roitextoverlay data
 * object directly, with no validation. ConvertToTextOverlay reads those properties once, turns
 * stored whole-number percentages into fractions, applies offsets only when nonzero, and scales
 * both axes by the same factor. Flags and Name are not used in the conversion.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;

using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Data.Legacy;
using Meldanix.PDF;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Text stamped on PDF pages, with its placement and font settings.
    /// </summary>
    public class ROITextOverlay :
        CoreDataObjectContainerDataSourceBased<roitextoverlay>,
        IDataIndexedById,
        ICoreObjectIndexedById
    {
        #region Data Properties

        /// <summary>
        /// Key of the row, read through the by-ID interfaces the class implements.
        /// </summary>
        public long ID
        {
            get { return dataObject.roitextoverlaynum; }
            set { dataObject.roitextoverlaynum = value; }
        }

        public string Name
        {
            get { return dataObject.overlayname; }
            set { dataObject.overlayname = value; }
        }

        public string Text
        {
            get { return dataObject.overlaytext; }
            set { dataObject.overlaytext = value; }
        }
        /// <summary>
        /// Stored as a long and cast to the enum, so a number outside the enum still converts
        /// without error.
        /// </summary>
        public TextOverlay.TextAnchor AnchorPoint
        {
            get { return (TextOverlay.TextAnchor)dataObject.anchorpoint; }
            set { dataObject.anchorpoint = (long)value; }
        }

        /// <summary>
        /// Used only when nonzero during conversion; YOffset follows the same rule.
        /// </summary>
        public long XOffset
        {
            get { return dataObject.xoffset; }
            set { dataObject.xoffset = value; }
        }

        public long YOffset
        {
            get { return dataObject.yoffset; }
            set { dataObject.yoffset = value; }
        }

        /// <summary>
        /// Narrowed to int when converted.
        /// </summary>
        public long MaxWidth
        {
            get { return dataObject.maxwidth; }
            set { dataObject.maxwidth = value; }
        }

        public string FontName
        {
            get { return dataObject.fontname; }
            set { dataObject.fontname = value; }
        }

        public long FontSize
        {
            get { return dataObject.fontsize; }
            set { dataObject.fontsize = value; }
        }

        /// <summary>
        /// Passed unchanged to SetFontColor as a long.
        /// </summary>
        public long FontColor
        {
            get { return dataObject.fontcolor; }
            set { dataObject.fontcolor = value; }
        }

        /// <summary>
        /// A whole-number percentage; 100 becomes 1.0 when converted.
        /// </summary>
        public long Opacity
        {
            get { return dataObject.fontopacity; }
            set { dataObject.fontopacity = value; }
        }

        /// <summary>
        /// Passed unchanged to Rotate.
        /// </summary>
        public long Rotation
        {
            get { return dataObject.fontrotation; }
            set { dataObject.fontrotation = value; }
        }

        /// <summary>
        /// A whole-number percentage applied to both axes; under 1 percent means 100.
        /// </summary>
        public long Scale
        {
            get { return dataObject.scale; }
            set { dataObject.scale = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        #endregion
        #region Constructors

        public ROITextOverlay()
            : base()
        {
        }

        #endregion

        /// <summary>
        /// Converts a stored overlay into a PDF TextOverlay. Opacity and scale are stored as
        /// percentages, so an opacity of 50 becomes 0.5.
        /// </summary>
        public static TextOverlay ConvertToTextOverlay(ROITextOverlay roiOverlay)
        {
            // Text and anchor go in through the constructor; the remaining settings are applied to
            // the new overlay afterwards.
            var overlay = new TextOverlay(roiOverlay.Text, roiOverlay.AnchorPoint);
            overlay.SetFontColor(roiOverlay.FontColor);
            overlay.FontName = roiOverlay.FontName;
            overlay.FontSize = roiOverlay.FontSize;
            // Dividing by 100.0 keeps the fraction; dividing by the integer 100 would turn 50 into
            // 0.
            overlay.FontOpacity = roiOverlay.Opacity / 100.0;
            overlay.Rotate(roiOverlay.Rotation);
            overlay.MaximumWidth = (int)roiOverlay.MaxWidth;
            // A zero offset leaves the position the anchor gives.
            if (roiOverlay.XOffset != 0)
                overlay.SetX(roiOverlay.XOffset);
            if (roiOverlay.YOffset != 0)
                overlay.SetY(roiOverlay.YOffset);
            // Same percentage rule as opacity: 75 gives 0.75.
            var scale = roiOverlay.Scale / 100.0;
            // A scale under 1 percent, including an unset 0, is treated as 100 percent so the text
            // never shrinks to nothing. A stored value of 0 gives 1.0, and 150 gives 1.5.
            if (Math.Abs(scale) < 0.01)
            {
                overlay.Scale(1.0, 1.0);
            }
            else
            {
                // A negative stored value passes the check and is used as is, so -50 gives -0.5.
                overlay.Scale(scale, scale);
            }
            return overlay;
        }
    }
}
