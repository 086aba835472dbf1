using System;
using System.Collections.Generic;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    /// <summary>
    /// Label whose for attribute is taken from the ID of the target element at render time.
    /// </summary>
    public class HTMLLabel : HTMLElement
    {
        /// <summary>
        ///     default constructor
        /// </summary>
        public HTMLLabel ()
            : base ("label")
        {

        }

        #region Properties

        /// <summary>
        ///     Gets or sets the element this label is for.
        /// </summary>
        public HTMLElement For
        {
            // Holds the target element itself until PreRenderAttributes replaces it with an ID
            // string. After that, this getter fails the cast.
            get => getAttributeValue<HTMLElement>("for");
            set => setAttributeValue("for", value);
        }

        /// <summary>
        ///     A property that provides access to the child HTML elements
        /// </summary>
        public new HTMLElementCollection Children
        {
            get => _children;
            set => _children = value;
        }

        /// <summary>
        ///     A property that provides access to the <tt>ClassList</tt> of the HTML element
        /// </summary>
        public new HTMLClassCollection Class
        {
            get => _class;
            set => _class = value;
        }

        #endregion Properties

        #region Methods

        private void updateForAttributeForRendering ()
        {
            if (For != null)
            {
                // A target with no ID is given a new GUID as its ID so that the label can
                // reference it. The target's ID therefore changes as a side effect of rendering
                // the label.
                if (For.ID == null)
                {
                    For.ID = Guid.NewGuid ().ToString ();
                }

                _attributes.Add("for", HttpUtility.HtmlAttributeEncode(For.ID));
            }
            else
            {
                _attributes.Remove ("for");
            }
        }

        public override void PreRenderAttributes ()
        {
            // Runs before the base hook so that the for value is a string by the time attributes
            // are written.
            updateForAttributeForRendering ();

            base.PreRenderAttributes ();
        }

        #endregion Methods
    }
}
