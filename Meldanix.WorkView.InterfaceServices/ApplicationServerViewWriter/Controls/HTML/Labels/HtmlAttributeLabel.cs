/*
 * Label for an attribute field. After the base checks, PreRender adds the field-label class
 * string, then "ellipsis" unless told to skip it, then "required" when the attribute is required.
 */
using Meldanix.Common;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Labels
{
    public class HtmlAttributeLabel : HtmlWorkViewLabelBase
    {
        #region Constructor
        public HtmlAttributeLabel(Meldanix.ISession session, string labeltext, bool required, bool shouldSkipAddingEllipsis)
            : base(session, labeltext)
        {
            this.IsRequired = required;
            ShouldSkipAddingEllipsis = shouldSkipAddingEllipsis;
        }
        #endregion

        #region Accessors
        public bool IsRequired { get; set; }
        public bool ShouldSkipAddingEllipsis { get; set; }
        #endregion

        #region PreRender
        public override void PreRender()
        {
            base.PreRender();
            // GetAutoLabelStyle returns one space-separated string and it is added as a single
            // entry. Example: with a global style of "bold" the entry is "dranerel_wv_field_label
            // bold".
            this._class.Add(GetAutoLabelStyle());

            if (!ShouldSkipAddingEllipsis)
            {
                this._class.Add("ellipsis");
            }

            if (IsRequired)
            {
                this.Class.Add("required");
            }
        }
        #endregion
    }
}
