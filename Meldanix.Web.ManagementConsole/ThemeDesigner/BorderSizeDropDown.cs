/*
 * Border width picker offering 0px to 5px. It preselects the part's current width and then
 * rewrites the border text whenever the user picks a value.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
   public class BorderSizeDropDown : BorderDropDown
   {
        private const int CONTROL_WIDTH = 55;
        private const int CONTROL_HEIGHT = 17;

        public BorderSizeDropDown( string name, Panel themePanel, ThemePart theme, int xPos, int yPos )
            : base( name, themePanel, theme, xPos, yPos )
        {
            this.Size = new Size( CONTROL_WIDTH, CONTROL_HEIGHT );
            this.Items.Add( "0px" );
            this.Items.Add( "1px" );
            this.Items.Add( "2px" );
            this.Items.Add( "3px" );
            this.Items.Add( "4px" );
            this.Items.Add( "5px" );

            // This runs before the handler is attached, so setting SelectedIndex here does not
            // overwrite the text field with a rebuilt border value.
            SetCurrentValue();

            this.SelectedValueChanged += new System.EventHandler( UpdateBorderTextBox );
        }

        private void SetCurrentValue()
        {
            float currentValue = 0;
            bool success = ThemeValidator.ValidateBorderSize( associatedTheme.StyleValue, out currentValue );
            if( success )
            {
                // A parsed width of 2 becomes "2px" and selects that item. A value such as 2.5 or
                // 7 matches no item and leaves nothing selected.
                string currentValuePx = currentValue.ToString() + "px";
                int itemsCount = this.Items.Count;
                for( int i = 0; i < itemsCount; i++ )
                {
                    string currentItem = this.Items[i].ToString();
                    if( currentItem.Equals( currentValuePx ) )
                    {
                        this.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
    }
}
