/*
 * Renders an image component as a void img element whose source is the referenced resource
 * embedded as a base64 string. PreRender sets the alt text, title and non-draggable state, then
 * fetches the resource by ID for the given data source through the non-cached lookup.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Logging;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using System.Collections.Generic;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class ImageComponent : HTMLVoidElement
    {
        private IImage _imageComponent;
        private string _dataSourceName;

        public ImageComponent(IImage imageComponent, string dataSourceName)
            : base("img")
        {
            Guard.VerifyArgumentNotNull(imageComponent, nameof(ImageComponent));
            Guard.VerifyArgumentNotNull(dataSourceName, "DataSourceName");
            _imageComponent = imageComponent;
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// AltText and Source read and write the alt and src attributes directly, so they share
        /// storage with the attribute collection.
        /// </summary>
        public string AltText
        {
            get
            {
                return getAttributeValue<string>("alt");
            }

            set
            {
                setAttributeValue("alt", value);
            }
        }

        public string Source
        {
            get
            {
                return getAttributeValue<string>("src");
            }

            set
            {
                setAttributeValue("src", value);
            }
        }

        public override void PreRender()
        {
            base.PreRender();
            AltText = _imageComponent.DisplayNameLocalized;
            Title = _imageComponent.HelpTextLocalized;
            Draggable = false;

            IResource resource = ServiceProvider.GetRequiredService<IResourceProvider>().FromIDNonCache(_dataSourceName, _imageComponent.ResourceID);

            // When the resource is missing, the error is logged to session diagnostics and written
            // to the error viewer. The img is still rendered, but src is left unset and the class
            // and styles are still applied.
            if (resource == null)
            {
                string msg = $"Resource with ID {_imageComponent.ResourceID} cannot be found for component with ID {_imageComponent.ComponentID}.";
                SessionDiagnostics.LogToAll(_dataSourceName, Keywords.WebServices, msg, SessionLoggingType.Error);
                ErrorViewerWriter.WriteMessage(msg);
            }
            else
            {
                Source = resource.GenerateBase64String();
            }

            Class.Add(_imageComponent.CSSClass);
            Styles.AddRange(_imageComponent.Styles);
        }
    }
}
