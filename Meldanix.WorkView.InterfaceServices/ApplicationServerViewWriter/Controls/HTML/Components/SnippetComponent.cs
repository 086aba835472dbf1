/*
 * Renders a snippet component as a div whose inner HTML is the content of a stored resource. The
 * resource is fetched by ID for the given data source through the non-cached lookup on each
 * PreRender.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Logging;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class SnippetComponent : HTMLElement
    {
        private ISnippet _snippetComponent;
        private string _dataSourceName;

        public SnippetComponent(ISnippet snippetComponent, string dataSourceName) : base("div")
        {
            Guard.VerifyArgumentNotNull(snippetComponent, nameof(SnippetComponent));
            Guard.VerifyArgumentNotNull(dataSourceName, "DataSourceName");
            _snippetComponent = snippetComponent;
            _dataSourceName = dataSourceName;
        }

        public override void PreRender()
        {
            base.PreRender();
            IResource resource = ServiceProvider.GetRequiredService<IResourceProvider>().FromIDNonCache(_dataSourceName, _snippetComponent.ResourceID);

            // A missing resource is logged to session diagnostics and reported to the error
            // viewer, and the div is rendered empty but still gets its classes and styles.
            if (resource == null)
            {
                string msg = $"Resource with ID {_snippetComponent.ResourceID} cannot be found for component with ID {_snippetComponent.ComponentID}.";
                SessionDiagnostics.LogToAll(_dataSourceName, Keywords.WebServices, msg, SessionLoggingType.Error);
                ErrorViewerWriter.WriteMessage(msg);
            }
            else
            {
                // The resource data is placed as inner HTML, so it is rendered as markup rather
                // than as text.
                InnerHTML = resource.ResourceData;
            }

            // Both classes go in as one space-separated string, for example "dranerel_wv_snippet
            // note" for a CSS class of note.
            Class.Add("dranerel_wv_snippet " + _snippetComponent.CSSClass);
            Styles.AddRange(_snippetComponent.Styles);
        }
    }
}
