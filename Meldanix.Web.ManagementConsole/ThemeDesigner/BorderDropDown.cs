/*
 * Base combo box for the border editors of one theme part. It places and styles itself on the
 * theme panel. Its UpdateBorderTextBox handler reads the size, style and color pickers for the
 * same part by name and writes them into that part's text field as one CSS border value.
 * Subclasses fill in the items and attach the handler.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
	public class BorderDropDown : ComboBox
	{
		protected Panel themePanel = null;
		protected ThemePart associatedTheme = null;

		public BorderDropDown( string name, Panel themePanel, ThemePart theme, int xPos, int yPos )
		{
			this.themePanel = themePanel;
			this.associatedTheme = theme;

			this.Name = name;
			this.Location = new Point( xPos, yPos );
			this.Font = new Font( themePanel.Font, FontStyle.Regular );
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.TabStop = false;
		}

		/// <summary>
		/// Builds "size style color" from sibling controls found by name, so "2px", "solid" and
		/// "#336699" give "2px solid #336699". A picker that is not found adds an empty string but
		/// keeps its space.
		/// </summary>
		protected void UpdateBorderTextBox( object sender, System.EventArgs e )
		{
			string borderSize = GetComboBoxSelection( "cbBorderSize" + associatedTheme.ThemePartType.ToString() );
			string borderType = GetComboBoxSelection( "cbBorder" + associatedTheme.ThemePartType.ToString() );
			string borderColor = GetColorSelection( "cbColor" + associatedTheme.ThemePartType.ToString() );

			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append( borderSize );
			builder.Append( " " );
			builder.Append( borderType );
			builder.Append( " " );
			builder.Append( borderColor );

			associatedTheme.TextField.Text = builder.ToString();
		}

        private string GetComboBoxSelection(string comboboxName)
		{
			string result = string.Empty;

			// Passing true also searches nested child controls, and only the first match is used.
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

        private string GetColorSelection(string comboboxName)
        {
            string result = string.Empty;

            var controlArray = themePanel.Controls.Find(comboboxName, true);
            if (controlArray.Length > 0)
            {
                var colorDropDown = controlArray[0] as ColorDropDown;
                if (colorDropDown != null)
                {
                    result = colorDropDown.GetSelectedColorString();
                }
            }
            return result;
        }
    }
}
