using Meldanix.Common.Core.WorkView;
using Meldanix.Core;
using Meldanix.Common.Core.Html;
using System;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary>
    /// PageData class to support sending WorkView images, documents, etc. to the viewer
    /// </summary>
    internal sealed class PageDataWorkViewResource : HtmlResource
    {
        #region Private Variables

        PageData _pageData;

        #endregion // Private Variables

        #region Constructors

        /// <summary>
        /// A null pageData survives the content-type lookup but fails when pageData.Stream is read.
        /// In practice, pageData must not be null.
        /// </summary>
        public PageDataWorkViewResource(string identifier, PageData pageData) 
            : base(identifier,
                GetResourceContentType(pageData != null ? pageData.GeneralProperties.Extension : string.Empty), 
                    false, null, null, pageData.Stream)
        {
            // This resource owns the page data and disposes it along with itself.
            _pageData = pageData;
        }

        /// <summary>
        /// This overload lets the caller control caching and the expiry time. The other constructor
        /// always disables caching.
        /// </summary>
        public PageDataWorkViewResource(string identifier, PageData pageData, bool allowCacheing, DateTime expires)
            : base(identifier,
                   GetResourceContentType(pageData != null ? pageData.GeneralProperties.Extension : string.Empty), 
                        allowCacheing, expires, null, pageData.Stream)
        {
            _pageData = pageData;
        }
        #endregion // Constructors

        #region Public Methods

        /// <summary>
        /// Disposes the resources used by this resource.
        /// </summary>
        /// <param name="disposing">Indicates if explicitly disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // dispose of this pagedata object
            if (_pageData != null)
            {
                // The page data is disposed before the base class cleans up its own resources.
                _pageData.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Get content type based on the resource type.
        /// </summary>
        /// <param name="resourceExtension">Resource type.</param>
        /// <returns>The content type</returns>
        private static string GetResourceContentType(string resourceExtension) 
        {
            //for unsupported images types set the content type to "image", this returns an unknown file
            string contentType = "image";

            ResourceType resourceType = ResourceContentType.GetResourceTypeFromFileExtension(resourceExtension);

            // Only image types that browsers can display get their real content type. Every other
            // extension, including non-image files, is sent with the generic type "image".
            if (ResourceContentType.IsContentTypeImage(resourceType) && ResourceContentType.IsContentTypeImageSupportedByBrowsers(resourceType))
            {                
                contentType = ResourceContentType.GetContentType(resourceType);
            }
            return contentType;
        }
        #endregion           
    }
}
