using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using Meldanix.Entity;
using Meldanix.Localization;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    /// <summary>
    /// Represents a text overlay definition used in document packet generation.
    /// </summary>
    public class TextOverlayEntity : AmEntityItem<TextOverlay>
    {
        #region Constants
        /// <summary>
        /// Gets the max width regular expression to match 0.01 - 999.99.
        /// </summary>
        private static readonly string FiveDecimalPositiveRegex = @"^([0-9]{1,5})$";

        /// <summary>
        /// Gets the positional regular expression to match -999.99 - 999.99
        /// </summary>
        private static readonly string FiveDecimalRegex = @"^([-]{0,1}[0-9]{1,5})$";

        /// <summary>
        /// Gets the font size regular expression to match 5 - 99.
        /// </summary>
        private static readonly string FontSizeRegex = @"^([1-9][0-9]|[5-9])$";

        /// <summary>
        /// Gets the rotation regular expression to match 359 - 0.
        /// </summary>
        private static readonly string DegreesRegex = @"^([12][0-9][0-9]|3[0-5][0-9]|[1-9][0-9]|[0-9])$";

        /// <summary>
        /// Gets the percentange regular expression to match 100 - 0.
        /// </summary>
        private static readonly string PercentageRegex = @"^(100|[1-9][0-9]|[0-9])$";

        /// <summary>
        /// Gets the zoom regular expression to match 1000 - 1.
        /// </summary>
        private static readonly string ScaleRegex = @"^(1000|[1-9][0-9][0-9]|[1-9][0-9]|[1-9])$";
        #endregion //Constants

        #region Properties
        /// <inheritdoc />
        public override IEnumerable<DataValidator> Validations
        {
            // Each validator ties a named field to a length limit or a pattern, plus the localized
            // message shown when it fails. Every pattern is matched with Singleline and
            // CultureInvariant, so the result does not depend on the current culture.
            get
            {
                // Name is limited to 100 characters, and the same limit is put into the message
                // text.
                yield return new DataValidator("Name", 100, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "100"));
                yield return new DataValidator("OverlayType", true, Strings.GetString("STR_AM_FIELDREQUIRED"));
                // The pattern accepts one to five digits only, with no sign and no separator.
                // "12345" passes, while "-1", "1.5" and "" fail.
                yield return new DataValidator("MaxWidth", FiveDecimalPositiveRegex, RegexOptions.Singleline | RegexOptions.CultureInvariant, true, string.Format(Strings.GetString("STR_AM_FIVEDECIMALRANGEREQUIRED"), "0.01", "999.99"));
                // Same as MaxWidth, but with one optional leading minus. "-250" passes, "--1"
                // fails.
                yield return new DataValidator("XOffset", FiveDecimalRegex, RegexOptions.Singleline | RegexOptions.CultureInvariant, false, string.Format(Strings.GetString("STR_AM_FIVEDECIMALRANGE"), "-999.99", "999.99"));
                yield return new DataValidator("YOffset", FiveDecimalRegex, RegexOptions.Singleline | RegexOptions.CultureInvariant, false, string.Format(Strings.GetString("STR_AM_FIVEDECIMALRANGE"), "-999.99", "999.99"));
                // Accepts 10 to 99 as two digits, or 5 to 9 as one digit. "4", "05" and "100"
                // fail.
                yield return new DataValidator("FontSize", FontSizeRegex, RegexOptions.Singleline | RegexOptions.CultureInvariant, true, string.Format(Strings.GetString("STR_AM_FONTSIZERANGE"), "5", "99"));
                // Accepts 0 to 100 with no leading zeros, so "07" fails.
                yield return new DataValidator("Opacity", PercentageRegex, RegexOptions.Singleline | RegexOptions.CultureInvariant, false, Strings.GetString("STR_AM_PERCENTAGERANGE"));
                // Accepts 1 to 1000. "0" and "1001" fail.
                yield return new DataValidator("Scale", ScaleRegex, RegexOptions.Singleline | RegexOptions.CultureInvariant, true, Strings.GetString("STR_AM_SCALERANGE"));
                // Accepts 0 to 359. "360" and "007" fail.
                yield return new DataValidator("Rotation", DegreesRegex, RegexOptions.Singleline | RegexOptions.CultureInvariant, false, Strings.GetString("STR_AM_DEGREERANGE"));
            }
        }
        #endregion //Properties

        #region Public Methods
        /// <summary>
        /// Check whether current record can be deleted or not.
        /// </summary>
        /// <returns>If the TextOverlay is being used by a PacketTemplate it cannot be deleted.</returns>
        public override ValidationIssueList ValidateDelete()
        {
            // The usage check runs only when the record holds a primary key value. Without one
            // there is nothing to look up.
            if (TryGetValue(Type.PrimaryKey.ColumnName, out var textOverlayNum))
            {
                // The overlay key is checked against the packet template link table, so deletion
                // is blocked while any packet template still references this overlay.
                return DataValidation.ValidateDelete(Convert.ToInt64(textOverlayNum), "ampkttmplxoverlay", "amtemplatenum", "ampackettemplate", Type, Repository, Session);
            }

            // Returns null, not an empty list, when no key is present.
            return null;
        }
        #endregion //Public Methods
    }
}
