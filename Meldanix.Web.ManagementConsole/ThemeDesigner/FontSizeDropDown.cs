/*
 * Font size picker in pixels that preselects the part's current size and rebuilds the font text on
 * each change. Button fonts get a shorter list.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
    public class FontSizeDropDown : FontDropDown
    {
        private const int CONTROL_WIDTH = 55;
        private const int CONTROL_HEIGHT = 17;

        public FontSizeDropDown( string name, Panel themePanel, ThemePart theme, int xPos, int yPos )
            : base( name, themePanel, theme, xPos, yPos )
        {
            this.Size = new Size( CONTROL_WIDTH, CONTROL_HEIGHT );
            this.Items.Add( "8px" );
            this.Items.Add( "9px" );
            this.Items.Add( "10px" );
            this.Items.Add( "11px" );
            this.Items.Add( "12px" );
            this.Items.Add( "13px" );
            this.Items.Add( "14px" );
            // ButtonFont parts only offer 8px to 14px. Every other part also gets 16px to 28px in
            // steps of two, then 36px and 48px.
            if( theme.ThemePartType != ThemePartType.ButtonFont )
            {
                this.Items.Add( "16px" );
                this.Items.Add( "18px" );
                this.Items.Add( "20px" );
                this.Items.Add( "22px" );
                this.Items.Add( "24px" );
                this.Items.Add( "26px" );
                this.Items.Add( "28px" );
                this.Items.Add( "36px" );
                this.Items.Add( "48px" );
            }

            // This is called before SelectedValueChanged is subscribed, so setting the initial
            // index does not overwrite the stored value.
            SetCurrentValue();

            this.SelectedValueChanged += new System.EventHandler( UpdateFontTextBox );
        }

        private void SetCurrentValue()
        {
            float currentValue = 0;
            bool success = ThemeValidator.ValidateFontSize( associatedTheme.StyleValue, out currentValue );
            if( success )
            {
                // A parsed size of 16 becomes "16px". On a ButtonFont part, or for sizes such as
                // 15 or 10.5, no item matches and the box stays unselected.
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
