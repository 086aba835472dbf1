/*
 * Border style picker listing lowercase style names taken from ButtonBorderStyle members. It
 * preselects the part's current style and rebuilds the border text on each change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
    public class BorderTypeDropDown : BorderDropDown
    {
        private const int CONTROL_WIDTH = 135;
        private const int CONTROL_HEIGHT = 17;

        public BorderTypeDropDown( string name, Panel themePanel, ThemePart theme, int xPos, int yPos )
            : base( name, themePanel, theme, xPos, yPos )
        {
            this.Size = new Size( CONTROL_WIDTH, CONTROL_HEIGHT );
            // Lowercasing makes items such as "solid" and "dashed" go into the text field directly
            // as CSS border-style keywords.
            this.Items.Add( ButtonBorderStyle.Solid.ToString().ToLowerInvariant() );
            this.Items.Add( ButtonBorderStyle.Dashed.ToString().ToLowerInvariant() );
            this.Items.Add( ButtonBorderStyle.Dotted.ToString().ToLowerInvariant() );
            this.Items.Add( ButtonBorderStyle.Inset.ToString().ToLowerInvariant() );
            this.Items.Add( ButtonBorderStyle.Outset.ToString().ToLowerInvariant() );
            this.Items.Add( ButtonBorderStyle.None.ToString().ToLowerInvariant() );

            // This is called before subscribing, so the initial selection does not fire
            // UpdateBorderTextBox and overwrite the stored value.
            SetCurrentValue();

            this.SelectedValueChanged += new System.EventHandler( UpdateBorderTextBox );
        }

        private void SetCurrentValue()
        {
            ButtonBorderStyle? newBorderStyle;
            bool success = ThemeValidator.ValidateBorderStyle( associatedTheme.StyleValue, out newBorderStyle );
            if( success )
            {
                string currentValue = newBorderStyle.ToString();
                int itemsCount = this.Items.Count;
                for( int i = 0; i < itemsCount; i++ )
                {
                    string currentItem = this.Items[i].ToString();
                    // Case is ignored because the enum name is capitalised: Dashed yields
                    // "Dashed", which matches the item "dashed". A null result yields an empty
                    // string, which matches nothing.
                    if( currentItem.Equals( currentValue, StringComparison.InvariantCultureIgnoreCase ) )
                    {
                        this.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
    }
}
