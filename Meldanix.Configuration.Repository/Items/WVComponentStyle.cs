/*
 * Wraps an rmcomponentstyles row as a style name/value pair, copying each name or value change the
 * base reports back into that row, which GetDataObject then exposes.
 */
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Contains an individual style for a specific WVComponent
    /// </summary>
    public class WVComponentStyle : WVStyleBase
    {
        private rmcomponentstyles _style;

        public WVComponentStyle(rmcomponentstyles style) : base(style.rmname, style.value)
        {
            _style = style;
        }
        /// <summary>
        /// Builds a new row for the given component, taking a fresh ID from the repository for this
        /// item type.
        /// </summary>
        public WVComponentStyle(Repository repository, long componentID, string styleName, string styleValue)
            : base(styleName, styleValue)
        {
            _style = new rmcomponentstyles();
            _style.rmcomponentid = componentID;
            _style.rmcomponentstyleid = repository.AllocateNewID(RepositoryItemType.WorkViewComponentStyle);
            _style.rmname = styleName;
            _style.value = styleValue;
        }

        /// <summary>
        /// The row is updated before the base handler runs.
        /// </summary>
        protected override void OnStyleNameChanged()
        {
            _style.rmname = this.StyleName;

            base.OnStyleNameChanged();
        }

        protected override void OnStyleValueChanged()
        {
            _style.value = this.StyleValue;

            base.OnStyleValueChanged();
        }

        /// <summary>
        /// Returns the wrapped row itself, so later style edits also show up in it.
        /// </summary>
        public rmcomponentstyles GetDataObject()
        {
            return _style;
        }
    }
}
