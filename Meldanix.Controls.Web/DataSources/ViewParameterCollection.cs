namespace Meldanix.Controls.Web.DataSources
{
    using System.Web.UI;

    /// <summary>
    /// Represents a view's collection of selection parameters. This is typically used with the ObjectListControl's OBDataSource
    /// object.
    /// </summary>
    /// <remarks>Some core libraries require this class: Meldanix.Controls.Web.</remarks>
    [ParseChildren(true, "Items")]
    public class ViewParameterCollection : AddOnlyParameterCollection
    {
        #region Fields (2) 

        private string __ViewName;
        /// <summary>
        /// A shared instance created once per app domain; changes to it are visible to every user.
        /// </summary>
        public static ViewParameterCollection Empty;

        #endregion Fields 

        #region Constructors (2) 

        static ViewParameterCollection()
        {
            ViewParameterCollection.Empty = new ViewParameterCollection();
        }

        public ViewParameterCollection()
        {
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Returns the collection itself so markup child elements are parsed straight into it.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public ViewParameterCollection Items
        {
            get { return this; }
        }

        /// <summary>
        /// Gets or sets the name of the view.
        /// </summary>
        /// <value>The name of the view.</value>
        public string ViewName
        {
            get { return __ViewName; }
            set { __ViewName = value; }
        }

        #endregion Properties 
    }
}
