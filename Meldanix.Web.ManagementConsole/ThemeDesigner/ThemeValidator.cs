using System.Drawing;
using System.Windows.Forms;
using Meldanix.Web.ManagementConsole;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{

    /// <summary>
    /// Validation code for the Public Access Theme Designer
    /// </summary>
    public static class ThemeValidator
    {
        #region Public Members

        /// <summary>
        /// The number of parts associated with a font.
        /// </summary>
        public const int FONT_PART_COUNT = 2;
        /// <summary>
        /// The numbet of parts associated with a border.
        /// </summary>
        public const int BORDER_PART_COUNT = 3;

        #endregion

        #region Private Members

        private const int MINIMUM_BORDER_SIZE = 0;
        private const int MINIMUM_FONT_SIZE = 1;

        #endregion

        /// <summary>
        /// Validates the specified part.
        /// </summary>
        /// <param name="themePanel">The theme panel that contains the panel.</param>
        /// <param name="updatedPart">The updated part.</param>
        /// <returns>
        /// True if the text field is validated.  False if the test does
        /// not validate and could not be corrected.
        /// </returns>
        public static bool ValidateThemePart(Panel themePanel, ThemePart updatedPart)
        {
            bool returnValue = true;

            /* The part name is used to find the text field and drop down controls
             * that belong to the updated part.
             */
            string themePartName = updatedPart.ThemePartType.ToString();

            /* Check to see which field this update belongs to and then validate that one item.
             */
            if (updatedPart.CSS_Property == CSSPropertyName.FontColor ||
                updatedPart.CSS_Property == CSSPropertyName.Color)
            {
                returnValue = ValidateColorField(themePanel, themePartName);
            }
            else if (updatedPart.CSS_Property == CSSPropertyName.Border)
            {
                // A border is checked for colour first; size and style are checked only when the
                // colour passes.
                returnValue = ValidateColorField(themePanel, themePartName);
                if (returnValue)
                {
                    returnValue = ValidateBorderField(themePanel, themePartName);
                }
            }
            else if (updatedPart.CSS_Property == CSSPropertyName.Font)
            {
                returnValue = ValidateFontField(themePanel, themePartName);
            }

            return returnValue;
        }

        /// <summary>
        /// Updates the drop down if the validated value is a standard value.
        /// </summary>
        /// <param name="themePanel">The theme panel.</param>
        /// <param name="dropDownName">Name of the drop down.</param>
        /// <param name="selectedItem">The selected item.</param>
        private static void UpdateDropDown(Panel themePanel, string dropDownName, string selectedItem)
        {
            // Searches nested controls too; only the first match is used.
            Control[] controlList = themePanel.Controls.Find(dropDownName, true);
            if (controlList.Length > 0)
            {
                ComboBox sizeDrop = controlList[0] as ComboBox;
                if (sizeDrop != null)
                {
                    // The drop down is left unchanged when the value is not one of its items, so
                    // custom sizes stay in the text box only.
                    if (sizeDrop.Items.Contains(selectedItem))
                    {
                        sizeDrop.SelectedItem = selectedItem;
                    }
                }
            }
        }

        /// <summary>
        /// Validates the color in the text field and applies it to the color drop down.
        /// </summary>
        /// <param name="themePanel">The theme panel that contains the panel.</param>
        /// <param name="themePartName">The name of the theme part to pull the color from.</param>
        /// <returns>
        ///  True if the text field is validated.  False if the test does
        /// not validate and could not be corrected.
        /// </returns>
        private static bool ValidateColorField(Panel themePanel, string themePartName)
        {
            bool returnValue = true;

            string textFieldName = "txt" + themePartName;
            // A missing colour drop down or text box leaves the result true without checking
            // anything.
            string colorDropName = "cbColor" + themePartName;
            ColorDropDown dropDown = null;

            Control[] controlList = themePanel.Controls.Find(colorDropName, true);
            if (controlList.Length > 0)
            {
                dropDown = controlList[0] as ColorDropDown;

                if (dropDown != null)
                {
                    controlList = themePanel.Controls.Find(textFieldName, true);
                    if (controlList.Length > 0)
                    {
                        TextBox txtBox = controlList[0] as TextBox;
                        if (txtBox != null)
                        {
                            try
                            {
                                string name = txtBox.Text.Trim();
                                // Only the last space-separated word is treated as the colour, so
                                // "1px solid #FF0000" is read as "#FF0000".
                                string[] split = name.Split(' ');
                                name = split[split.Length - 1];
                                // ColorTranslator.FromHtml throws on unknown text; the catch below
                                // turns that into a failed check.
                                Color newColor = ColorTranslator.FromHtml(name);
                                bool valid = true;

                                /* Input text field color changes.
                                 */
                                if (valid)
                                {
                                    txtBox.BackColor = Color.White;
                                    dropDown.BackColor = newColor;
                                }
                            }
                            catch
                            {
                                returnValue = false;
                            }

                            if (!returnValue)
                            {
                                // Yellow marks invalid input; the drop down colour keeps its
                                // previous value.
                                txtBox.BackColor = Color.Yellow;
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Validates that the border field value is a border size and border style.
        /// This does not check for the desired color, as that is validated elsewhere.
        /// </summary>
        /// <param name="themePanel">The theme panel that contains the panel.</param>
        /// <param name="themePartName">The name of the theme part to pull the color from.</param>
        /// <returns>
        /// True if the text field is validated.  False if the test does
        /// not validate and could not be corrected.
        /// </returns>
        private static bool ValidateBorderField(Panel themePanel, string themePartName)
        {
            bool returnValue = true;
            string textFieldName = "txt" + themePartName;

            Control[] controlList = themePanel.Controls.Find(textFieldName, true);
            if (controlList.Length > 0)
            {
                TextBox txtBox = controlList[0] as TextBox;
                if (txtBox != null)
                {
                    float sizeVal = -1F;
                    returnValue = ValidateBorderSize(txtBox.Text, out sizeVal);

                    if (returnValue)
                    {
                        string dropName = "cbBorderSize" + themePartName;

                        // Find the drop down control name.
                        UpdateDropDown(themePanel, dropName, sizeVal.ToString() + "px");

                        ButtonBorderStyle? borderEnum = null;

                        // Style is checked only after the size passes, and both read the same full
                        // text.
                        returnValue = ValidateBorderStyle(txtBox.Text, out borderEnum);

                        if (returnValue)
                        {
                            string borderDrop = "cbBorder" + themePartName;

                            // Find the drop down control name.
                            UpdateDropDown(themePanel, borderDrop, borderEnum.ToString().ToLowerInvariant());
                        }
                    }

                    if (returnValue)
                    {
                        txtBox.BackColor = Color.White;
                    }
                    else
                    {
                        txtBox.BackColor = Color.Yellow;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Validates that the font field value is a font size and font family name.
        /// Also updates the drop downs with the values found in the text field.
        /// </summary>
        /// <param name="themePanel">The theme panel that contains the panel.</param>
        /// <param name="themePartName">The name of the theme part to pull the font from.</param>
        /// <returns>
        /// True if the text field is validated.  False if the test does
        /// not validate and could not be corrected.
        /// </returns>
        private static bool ValidateFontField(Panel themePanel, string themePartName)
        {
            bool returnValue = true;

            string textFieldName = "txt" + themePartName;

            Control[] controlList = themePanel.Controls.Find(textFieldName, true);
            if (controlList.Length > 0)
            {
                TextBox txtBox = controlList[0] as TextBox;
                if (txtBox != null)
                {
                    float sizeVal = -1F;
                    // Expected form is a size followed by a quoted family, for example 12px
                    // "Arial".
                    returnValue = ValidateFontSize(txtBox.Text, out sizeVal);

                    if (returnValue)
                    {
                        string dropName = "cbFontSize" + themePartName;

                        // Find the drop down control name.
                        UpdateDropDown(themePanel, dropName, sizeVal.ToString() + "px");

                        FontFamily fontFamily = null;
                        // The family must be installed on this machine, so a theme valid elsewhere
                        // can fail here.
                        returnValue = ValidateFontFamily(txtBox.Text, out fontFamily);

                        if (returnValue)
                        {
                            string fontDrop = "cbFontFamily" + themePartName;

                            // Find the drop down control name.
                            UpdateDropDown(themePanel, fontDrop, fontFamily.Name);
                        }
                    }

                    if (returnValue)
                    {
                        txtBox.BackColor = Color.White;
                    }
                    else
                    {
                        txtBox.BackColor = Color.Yellow;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Validates the border style and returns the border style enumeration.
        /// </summary>
        /// <param name="text">The entire border style text.</param>
        /// <param name="borderStyle">The border style that was matched.</param>
        /// <returns>True if the border style was validated.  False otherwise.</returns>
        public static bool ValidateBorderStyle(string text, out ButtonBorderStyle? borderStyle)
        {
            bool returnValue = false;
            borderStyle = null;

            string[] split = new string[] { " " };
            string[] parts = text.Trim().Split(split, System.StringSplitOptions.RemoveEmptyEntries);
            // Requires exactly three space-separated words, size style colour, with the style in
            // the middle.
            if (parts.Length == 3)
            {
                /* Check the border style compared to the available border styles.
                 */
                text = parts[1];
                ButtonBorderStyle borderEnum;
                // Matching ignores case and accepts any ButtonBorderStyle name; numeric text also
                // parses as an enum value.
                if (System.Enum.TryParse<ButtonBorderStyle>(text, true, out borderEnum))
                {
                    borderStyle = borderEnum;
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Validates the font family in the font text string.
        /// </summary>
        /// <param name="text">The entire font text.</param>
        /// <param name="fontFamily">The font family that was matched.</param>
        /// <returns>True if the font family was validated.  False otherwise.</returns>
        public static bool ValidateFontFamily(string text, out FontFamily fontFamily)
        {
            bool returnValue = false;
            fontFamily = null;

            string[] split = new string[] { "\"" };
            string[] parts = text.Trim().Split(split, System.StringSplitOptions.RemoveEmptyEntries);
            // Splitting on quotes must give exactly two pieces: the size and the family name; a
            // family with no quotes or extra quotes fails.
            if (parts.Length == 2)
            {
                /* Check the font family compared to the installed fonts.
                 */
                text = parts[1];
                foreach (FontFamily family in FontFamily.Families)
                {
                    // Family names compare without case, and the installed family's own spelling
                    // is returned.
                    if (family.Name.Equals(text, System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        fontFamily = family;
                        returnValue = true;
                        break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Validates the border size text string.
        /// </summary>
        /// <param name="text">The entire border size text.</param>
        /// <param name="sizeVal">The size value found in the border text.</param>
        /// <returns>True if the border size was validated.  False otherwise.</returns>
        public static bool ValidateBorderSize(string text, out float sizeVal)
        {
            bool returnValue = false;
            // The size starts at the minimum, so a text of the wrong shape still reports a border
            // size of 0.
            sizeVal = MINIMUM_BORDER_SIZE;

            string[] split = new string[] { " " };
            string[] parts = text.Trim().Split(split, System.StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == BORDER_PART_COUNT)
            {
                returnValue = ValidatePixels(parts[0], out sizeVal);

                // A border of 0px is allowed; negative sizes are rejected.
                if (sizeVal < MINIMUM_BORDER_SIZE)
                {
                    returnValue = false;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Validates the font size text string.
        /// </summary>
        /// <param name="text">The entire font text.</param>
        /// <param name="sizeVal">The size value found in the font text.</param>
        /// <returns>True if the font size was validated.  False otherwise.</returns>
        public static bool ValidateFontSize(string text, out float sizeVal)
        {
            bool returnValue = false;
            sizeVal = 0F;

            string[] split = new string[] { "\"" };
            string[] parts = text.Trim().Split(split, System.StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == FONT_PART_COUNT)
            {
                returnValue = ValidatePixels(parts[0], out sizeVal);

                // Font sizes must be at least 1px; 0px is rejected.
                if (sizeVal < MINIMUM_FONT_SIZE)
                {
                    returnValue = false;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Validates the pixels of the text.
        /// </summary>
        /// <param name="text">The input text.</param>
        /// <param name="sizeVal">The output pixel text.</param>
        /// <returns>True if the pixels were validated.  False otherwise.</returns>
        private static bool ValidatePixels(string text, out float sizeVal)
        {
            bool returnValue = false;
            sizeVal = 0F;

            try
            {
                // Only pixel units are accepted; values such as "1em" or "10pt" fail.
                int pixelIndex = text.IndexOf("px");
                if (pixelIndex > -1)
                {
                    string v1 = text.Substring(0, pixelIndex);
                    // Parsed with the current culture, so a decimal separator other than the local
                    // one fails, and text such as "1.5px" may fail under some cultures.
                    if (float.TryParse(v1, out sizeVal))
                    {
                        string v2 = text.Remove(0, pixelIndex).Trim();

                        // Nothing but "px" may follow the number, so "2pxx" fails.
                        if (v2.Equals("px"))
                        {
                            returnValue = true;
                        }
                    }
                }
            }
            catch
            {
                returnValue = false;
            }

            return returnValue;
        }
    }
}
