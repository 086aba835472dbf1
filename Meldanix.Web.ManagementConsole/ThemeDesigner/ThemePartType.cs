namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
    /// <summary>
    /// Specifies the Divisualizer theme part this style will target
    /// </summary>
    public enum ThemePartType
    {
        /// <summary>
        /// Represents the main body of the Divisualizer control.
        /// </summary>
        Background,
        /// <summary>
        /// Represents the border styling for the control.
        /// </summary>
        Border,
        /// <summary>
        /// Represents the default styling for the main text of the control.
        /// </summary>
        Text,
        /// <summary>
        /// Represents the styling for error messages.
        /// </summary>
        Error,
        /// <summary>
        /// Represents the background for the page.
        /// </summary>
        PageBackground,
        /// <summary>
        /// Represents the background for the search panel region.
        /// </summary>
        SearchPanelBackground,
        /// <summary>
        /// Represents the border for the search panel region.
        /// </summary>
        SearchPanelBorder,
        /// <summary>
        /// Represents the background for the hit list region.
        /// </summary>
        HitListBackground,
        /// <summary>
        /// Represents the border for the hit list region.
        /// </summary>
        HitListBorder,
        /// <summary>
        /// Represents the default styling for the text in the hit list.
        /// </summary>
        HitListText,
        /// <summary>
        /// Represents the default styling for the content of the hit list.
        /// </summary>
        HitListFont,
        /// <summary>
        /// Represents the datasource looks for the rows of the hit list.
        /// </summary>
        HitListRow,
        /// <summary>
        /// Represents the datasource look for the alternate rows of the hit list.
        /// </summary>
        HitListAlternateRow,
        /// <summary>
        /// Represents the datasource look for the selected row of the hit list.
        /// </summary>
        HitListRowSelected,
        /// <summary>
        /// Represents the section of the control containing the title text, and any filter information.
        /// </summary>
        Header,
        /// <summary>
        /// Represents the text that appears in the header region.
        /// </summary>
        HeaderText,
        /// <summary>
        /// Represents the font that appears in the header region.
        /// </summary>
        HeaderFont,
        /// <summary>
        /// Represents the label text for the search fields.
        /// </summary>
        LabelText,
        /// <summary>
        /// Represents the font for the search fields labels.
        /// </summary>
        LabelFont,
        /// <summary>
        /// Represents the styling for error messages.
        /// </summary>
        ErrorText,
        /// <summary>
        /// Represents the font for error message.
        /// </summary>
        ErrorFont,
        /// <summary>
        /// Represents the styling for validation messages.
        /// </summary>
        ValidationText,
        /// <summary>
        /// Represents the font for the validation messages.
        /// </summary>
        ValidationFont,
        /// <summary>
        /// Represents the styling for the instruction messages.
        /// </summary>
        Instructions,
        /// <summary>
        /// Represents the font for the instruction text.
        /// </summary>
        InstructionsFont,
        /// <summary>
        /// Represents the styling for the max results messages.
        /// </summary>
        MaxResultsText,
        /// <summary>
        /// Represents the font for the max results text.
        /// </summary>
        MaxResultsFont,
        /// <summary>
        /// Represents the default look for all fields.
        /// </summary>
        Field,
        /// <summary>
        /// Represents the default look for required fields.
        /// </summary>
        RequiredField,
        /// <summary>
        /// Represents the default look for buttons.
        /// </summary>
        ButtonBackground,
        /// <summary>
        /// Represents the text style for buttons
        /// </summary>
        ButtonText,
        /// <summary>
        /// Represents the font style for buttons
        /// </summary>
        ButtonFont
    }
}
