/*
 * Builds a table with fixed sections: a colgroup, a thead, a tfoot and a tbody, each created once
 * in the constructor and placed straight into the table's children. Each section keeps its own
 * Rows collection and copies those rows into its children during PreRender, so rows added to
 * Header, Body or Footer only become part of the children when that section is pre-rendered.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLHeaderedTable
        : HTMLBaseTable
    {
        public HTMLHeaderedTable()
        {
            _colGroup = new HTMLColGroup();
            // The children keep the order in which the sections are added here: colgroup, thead,
            // tfoot, then tbody.
            _children.Add(_colGroup);

            _header = new HTMLTableHeader(this);
            _children.Add(_header);

            _footer = new HTMLTableFooter(this);
            _children.Add(_footer);

            _body = new HTMLTableBody(this);
            _children.Add(_body);


        } //constructor

        #region Instance Fields
        private HTMLColGroup _colGroup;
        private HTMLTableHeader _header;
        private HTMLTableBody _body;
        private HTMLTableFooter _footer;
        #endregion
        #region Properties
        public HTMLColGroup ColGroup
        {
            get
            {
                return _colGroup;
            }
            set
            {
                _colGroup = value;
            }
        } //prop ColGroup

        /// <summary>
        /// Header, Body and Footer have no setters, so the section objects created in the
        /// constructor stay the ones the table holds.
        /// </summary>
        public HTMLTableHeader Header
        {
            get
            {
                return _header;
            }
        } //prop Header
        
        public HTMLTableBody Body
        {
            get
            {
                return _body;
            }
        } //prop Body

        public HTMLTableFooter Footer
        {
            get
            {
                return _footer;
            }
        } //prop Footer
        #endregion
        #region Render
        public override void PreRender()
        {
            //no need to add them to the children collection, since they're already accounted for in the constructor of this type
            base.PreRender();
        }
        #endregion
    } //class HTMLHeaderedTable



    public abstract class HTMLTableSection
        : HTMLElement
    {
        /// <summary>
        /// The tagname argument picks the element, such as thead, tbody or tfoot, and the Rows
        /// collection is parented to the section itself rather than to the table.
        /// </summary>
        public HTMLTableSection(HTMLHeaderedTable table, string tagname)
            : base(tagname)
        {
            Rows = new HTMLTableRowCollection(this);
        }

        #region Properties
        public HTMLTableRowCollection Rows
        {
            get;
            set;
        } //prop Rows
        #endregion
        #region Render
        /// <summary>
        /// Rows are copied into _children before base.PreRender, so the base pass already sees
        /// them.
        /// </summary>
        public override void PreRender()
        {
            _children.AddRange(Rows);

            base.PreRender();
        }
        #endregion
    } //class HTMLTableSection



    public class HTMLTableHeader
        : HTMLTableSection
    {
        public HTMLTableHeader(HTMLHeaderedTable table)
            : base(table, "thead")
        {

        } //constructor
    } //class HTMLTableHeader


    public class HTMLTableBody
        : HTMLTableSection
    {
        public HTMLTableBody(HTMLHeaderedTable table)
            : base(table, "tbody")
        {

        } //constructor
    } //class HTMLTableBody


    public class HTMLTableFooter
        : HTMLTableSection
    {
        public HTMLTableFooter(HTMLHeaderedTable table)
            : base(table, "tfoot")
        {

        } //constructor
    } //class HTMLTableFooter
} //namespace
