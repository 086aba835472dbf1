/*
 * Color swatch for one theme part that shows the current color as its background and works as a
 * button. Opening its list shows a color dialog instead, and a chosen color is written into the
 * part's text field as lowercase hex. The color goes in either alone or as the last token of a
 * rebuilt border value. Border parts read their size and style from sibling pickers found by name
 * on the theme panel.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
    public class ColorDropDown : ComboBox
    {
        private Panel themePanel = null;
        private ThemePart associatedTheme = null;

        private const int CONTROL_WIDTH = 55;
        private const int CONTROL_HEIGHT = 17;

        public ColorDropDown( string name, Panel themePanel, ThemePart theme, int xPos, int yPos )
        {
            this.themePanel = themePanel;
            this.associatedTheme = theme;

            this.Name = name;
            this.Location = new Point( xPos, yPos );
            this.Size = new Size( CONTROL_WIDTH, CONTROL_HEIGHT );
            this.Font = new Font( themePanel.Font, FontStyle.Regular );
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.FlatStyle = FlatStyle.Flat;
            // A drop-down height of one pixel keeps the empty list from showing, so only the
            // dialog appears when the box opens.
            this.DropDownHeight = 1;
            this.TabStop = false;

            SetBackgroundColor( theme );

            this.DropDown += new EventHandler( colorChooser_DropDown );
        }

        public string GetSelectedColorString()
        {
            // The swatch's background holds the selected color, so BackColor is the only source
            // for this value, and BorderDropDown reads it through this method.
            return GetHexValueString( this.BackColor );
        }

        private void SetBackgroundColor( ThemePart theme )
        {
            // Plain color properties parse StyleValue directly. A value that does not parse is
            // ignored and the default background stays.
            if( theme.CSS_Property == CSSPropertyName.BackgroundColor ||
                theme.CSS_Property == CSSPropertyName.Color )
            {
                try
                {
                    Color clr = ColorTranslator.FromHtml( theme.StyleValue );
                    BackColor = clr;
                }
                catch
                {
                }
            }
            else if( theme.CSS_Property == CSSPropertyName.Border )
            {
                string[] seperator = { " " };
                // A border value is expected as three tokens, such as "1px solid #336699", where
                // the third token is the color. Any other token count leaves the background
                // unchanged.
                string[] array = theme.StyleValue.Split( seperator, StringSplitOptions.RemoveEmptyEntries );
                if( array.Length == 3 )
                {
                    try
                    {
                        Color clr = ColorTranslator.FromHtml( array[2] );
                        BackColor = clr;
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void DisplayColorDialog()
        {
            TextBox modifyTextBox = associatedTheme.TextField;

            using( ColorDialog dialog = new ColorDialog() )
            {
                //we need to set the current color if it's already set, 
                // otherwise if the user chooses a color and then chooses
                // the pick color dialogbox again will this have been changed,
                // when it hasn't, making our internal check fail
                Color? newColor = null;
                // The dialog is preloaded with the color in the text field when that text parses,
                // so reopening it starts from the current value. Text that does not parse leaves
                // the dialog at its default.
                if( !string.IsNullOrEmpty( modifyTextBox.Text ) )
                {
                    try
                    {
                        newColor = ColorTranslator.FromHtml( modifyTextBox.Text );
                        if( newColor.HasValue )
                        {
                            Color clr = newColor.Value;
                            dialog.Color = clr;
                        }
                    }
                    catch
                    {
                        newColor = null;
                    }
                }

                // Cancelling leaves both the swatch and the text field unchanged.
                DialogResult result = dialog.ShowDialog();
                if( result == DialogResult.OK )
                {
                    Color clr = dialog.Color;
                    BackColor = clr;

                    //Set the text box to the new color value
                    string colorString = GetHexValueString( clr );
                    UpdateAssociatedTextBox( colorString );
                }

                // Focus returns to the text field with the caret at its end, whether or not a
                // color was chosen.
                modifyTextBox.Focus();
                modifyTextBox.Select( modifyTextBox.Text.Length, 0 );
            }
        }

        private void UpdateAssociatedTextBox( string colorString )
        {
            // For a border, the other two parts come from the sibling pickers, so "1px", "dashed"
            // and "#ff8000" give "1px dashed #ff8000". Other properties take the color alone.
            if( associatedTheme.CSS_Property == CSSPropertyName.Border )
            {
                string borderSize = GetComboBoxSelection( "cbBorderSize" + associatedTheme.ThemePartType.ToString() );
                string borderType = GetComboBoxSelection( "cbBorder" + associatedTheme.ThemePartType.ToString() );

                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.Append( borderSize );
                builder.Append( " " );
                builder.Append( borderType );
                builder.Append( " " );
                builder.Append( colorString );

                associatedTheme.TextField.Text = builder.ToString();
            }
            else
            {
                associatedTheme.TextField.Text = colorString;
            }
        }

        /// <summary>
        /// Alpha is dropped and each channel becomes two hex digits: R 255, G 128, B 0 gives
        /// "#FF8000", which is lowercased to "#ff8000".
        /// </summary>
        private string GetHexValueString( Color color )
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append( "#" );
            builder.Append( color.R.ToString( "X2" ) );
            builder.Append( color.G.ToString( "X2" ) );
            builder.Append( color.B.ToString( "X2" ) );
            return builder.ToString().ToLowerInvariant();
        }

        private string GetComboBoxSelection( string comboboxName )
        {
            string result = string.Empty;

            var controlArray = themePanel.Controls.Find( comboboxName, true );
            if( controlArray.Length > 0 )
            {
                var cb = controlArray[0] as ComboBox;
                if( cb != null )
                {
                    result = cb.Text;
                }
            }
            return result;
        }

        #region ColorDropDown Event Handlers
        private void colorChooser_DropDown( object sender, System.EventArgs e )
        {
            DisplayColorDialog();
            // The close is queued on the UI message loop, so it runs after this DropDown handler
            // returns and the list does not stay open.
            this.BeginInvoke( new DelCloseDropDown( CloseDropDown ) );
        }

        private delegate void DelCloseDropDown();
        private void CloseDropDown()
        {
            this.DroppedDown = false;
        }
        #endregion ColorDropDown Event Handlers
    }
}
