using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    /// <summary>
    /// Link element whose rel and type enum values are translated to their lower-case text before
    /// rendering.
    /// </summary>
    public class HTMLLink : HTMLElement
    {
        /// <summary>
        ///     default constructor
        /// </summary>
        public HTMLLink() : base("link")
        {
        }

        #region Properties

        /// <summary>
        ///     The URI of the aggregate file being linked
        /// </summary>
        public Uri Href
        {
            get => getAttributeValue<Uri> ("href");
            set => setAttributeValue ("href", value);
        }

        /// <summary>
        ///     The type of link relationship between the two documents
        /// </summary>
        [Required]
        public HTMLEnumerations.Relationship Rel
        {
            // Reads default(Relationship) when unset, so the first member is rendered if nothing
            // was assigned.
            get => getAttributeValue<HTMLEnumerations.Relationship> ("rel");
            set => setAttributeValue ("rel", value);
        }

        /// <summary>
        ///     The MIME type of the aggregate file being linked
        /// </summary>
        public HTMLEnumerations.MIMETypes? LinkType
        {
            get => getAttributeValue<HTMLEnumerations.MIMETypes?> ("type");
            set => setAttributeValue ("type", value);
        }

        #endregion Properties

        #region Methods
        
        public override void PreRenderAttributes()
        {
            base.PreRenderAttributes();

            setAttributeValue("rel", Rel.ToString().ToLowerInvariant());

            if (LinkType != null)
                setAttributeValue ("type", LinkType.ToString ().Replace ("_", "/").ToLowerInvariant ());
        }

        #endregion Methods
    }

    public class HTMLLinkCollection : List<HTMLLink>
    {
        
    }
}
