using System;

namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public class WriterSettings {
        /// <summary>The root URL of the HTTP services the written page calls.</summary>
        public string HttpServiceRoot { get; set; }
        /// <summary>The URL the page's static resources are served from.</summary>
        public string StaticResourcePath { get; set; }
        /// <summary>The URL the page's dynamic resources are served from.</summary>
        public string DynamicResourcePath { get; set; }
        /// <summary>Whether the page is written for debugging.</summary>
        public bool Debug { get; set; }
    }
}
