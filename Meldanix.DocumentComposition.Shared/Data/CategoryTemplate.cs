using System.Collections.Generic;
using FenteLor;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// CategoryTemplate maps templates to a category.
    /// </summary>
    public class CategoryTemplate
    {
        /// <summary>
        /// The wrapped row is shared with the caller, so CategoryID and TemplateID write straight
        /// into it.
        /// </summary>
        internal dccategorytmpl _dccategorytmpl;

        #region Constructors
        /// <summary>
        /// Instantiates a new CategoryTemplate
        /// </summary>
        public CategoryTemplate() : this(new dccategorytmpl())
        { }

        /// <summary>
        /// Instantiates a new CategoryTemplate
        /// </summary>
        /// <param name="dccategorytmpl">Reference to the underlying database table</param>
        public CategoryTemplate(dccategorytmpl dccategorytmpl)
        {
            // Null is not rejected here, so a null row only fails on the first property access.
            _dccategorytmpl = dccategorytmpl;
        }
        #endregion

        /// <summary>
        /// Gets or sets the CategoryID - The category associated with this map instance.
        /// </summary>
        /// <value>The CategoryID</value>
        public long CategoryID
        {
            get
            {
                return _dccategorytmpl.dccategorynum;
            }
            set
            {
                _dccategorytmpl.dccategorynum = value;
            }
        }
        /// <summary>
        /// Gets or sets the TemplateID - The template associated with this map instance.
        /// </summary>
        /// <value>The TemplateID</value>
        public long TemplateID
        {
            get
            {
                return _dccategorytmpl.dctemplatenum;
            }
            set
            {
                _dccategorytmpl.dctemplatenum = value;
            }
        }
    }
    /// <summary>
    /// Represents a list of CategoryTemplate.
    /// </summary>
    public class CategoryTemplateList : List<CategoryTemplate> { }
}
