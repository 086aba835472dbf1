/*
 * Renders a fixed progress overlay: a background div and an indicator div holding the given image
 * in a full-size table.
 */
using System.Web.UI;

namespace Meldanix.Controls.Web.UniversalListControl.Templates
{
    internal class ULCProgressTemplate : ITemplate
    {
        private string _imagePath = string.Empty;

        public ULCProgressTemplate(string imagePath)
        {
            _imagePath = imagePath;
        }

        /// <summary>
        /// Adds all the markup as one literal, inserting the image path exactly as it was passed.
        /// </summary>
        public void InstantiateIn(System.Web.UI.Control container)
        {
            LiteralControl icon =
                new LiteralControl(string.Format(@"<div class=""ULC_Progress_Indicator_Background""></div>
                <div class=""defaultBold ULC_Progress_Indicator"">
                    <table style=""height: 100%; width: 100%;"">
                        <tr>
                            <td>
                                <img src=""{0}"" alt="""" />
                            </td>
                        </tr>
                    </table>
                </div>", _imagePath));

            container.Controls.Add(icon);
        }
    }
}
