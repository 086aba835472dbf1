using FenteLor;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Category class representing a DC category.
    /// </summary>
    public class Category
    {
        /// <summary>
        /// The wrapped row is shared, not copied, so setting Name or ID here writes straight into
        /// the row that was passed in.
        /// </summary>
        internal readonly dccategory _dccategory;

        #region Constructors
        /// <summary>
        /// Instantiates a new Category
        /// </summary>
        public Category() : this (new dccategory())
        { }

        /// <summary>
        /// Instantiates a new Category
        /// </summary>
        /// <param name="dccategory">References the underlying OnBase database table.</param>
        public Category(dccategory dccategory)
        {
            // No null check is made here, so a null row only fails later, when a property is first
            // read or written.
            _dccategory = dccategory;
        }
        #endregion
        /// <summary>
        /// Gets or sets the name of the category.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return _dccategory.dccategoryname;
            }
            set
            {
                _dccategory.dccategoryname = value;
            }
        }
        /// <summary>
        /// Gets or sets the ID of the category.
        /// </summary>
        /// <value>The ID.</value>
        public long ID
        {
            get
            {
                return _dccategory.dccategorynum;
            }
            set
            {
                _dccategory.dccategorynum = value;
            }
        }
    }
}
