/*
 * Font family picker listing every font family installed on the machine. It preselects the part's
 * current family and rebuilds the font text on each change.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
    public class FontFamilyDropDown : FontDropDown
    {
        private const int CONTROL_WIDTH = 180;
        private const int CONTROL_HEIGHT = 17;
        private const int DROP_DOWN_WIDTH = 220;

        public FontFamilyDropDown( string name, Panel themePanel, ThemePart theme, int xPos, int yPos )
            : base( name, themePanel, theme, xPos, yPos )
        {
            this.Size = new Size( CONTROL_WIDTH, CONTROL_HEIGHT );
            // The open list is wider than the 180-pixel box so that longer family names can be
            // read.
            this.DropDownWidth = DROP_DOWN_WIDTH;

            //Add all the installed font families
            foreach( FontFamily family in FontFamily.Families )
            {
                this.Items.Add( family.Name );
            }

            // This runs before the handler is attached, so the initial selection does not rewrite
            // the text field.
            SetCurrentValue();

            this.SelectedValueChanged += new System.EventHandler( UpdateFontTextBox );
        }
        private void SetCurrentValue()
        {
            FontFamily currentFamily;
            bool success = ThemeValidator.ValidateFontFamily( associatedTheme.StyleValue, out currentFamily );
            if( success )
            {
                int itemsCount = this.Items.Count;
                for( int i = 0; i < itemsCount; i++ )
                {
                    string currentItem = this.Items[i].ToString();
                    // The comparison is exact and case-sensitive. A validated family whose Name is
                    // not among the items leaves nothing selected.
                    if( currentItem.Equals( currentFamily.Name ) )
                    {
                        this.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
    }
}
