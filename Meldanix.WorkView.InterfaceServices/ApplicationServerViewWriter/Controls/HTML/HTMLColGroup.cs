/*
 * Models a colgroup element whose col children live in a separate Cols collection and are only
 * moved into the rendered children when PreRender runs.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLColGroup
        : HTMLElement
    {
        public HTMLColGroup()
            : base("colgroup")
        {
            _cols = new HTMLColCollection(this);
        } //constructor

        #region Instance Fields

        private HTMLColCollection _cols;

        #endregion

        #region Properties

        public HTMLColCollection Cols
        {
            get
            {
                return _cols;
            }
            set
            {
                _cols = value;
            }
        } //prop Cols

        #endregion
        #region Render

        /// <summary>
        /// Cols are appended to _children before the base PreRender so they end up inside the
        /// colgroup tag.
        /// </summary>
        public override void PreRender()
        {
            _children.AddRange(Cols);

            base.PreRender();
        }

        #endregion
    } //class HTMLColGroup
} //namespace
