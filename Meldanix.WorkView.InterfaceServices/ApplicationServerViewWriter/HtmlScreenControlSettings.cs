/*
 * Carries the inputs for rendering a screen: session, class, screen, object and viewer type, plus
 * optional views, actions, resource paths and diagnostics. The Required attributes only supply
 * messages for a DataAnnotations validator. Nothing here checks or fills values itself.
 */
using Meldanix.WorkView.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
	[DisplayName("Screen settings")]
	class HtmlScreenControlSettings : IWorkViewScreenSettings, IWorkViewControlSettings
	{
		/// <summary>
		/// Nullable and not required, so an absent application is left as null.
		/// </summary>
		public long? ApplicationID { get; set; }

		[Required(ErrorMessage = "Session: A valid OnBase session is required for screen rendering.")]
		public ISession Session { get; set; }

		[Required(ErrorMessage = "Class: A valid WorkView Class is required for screen rendering.")]
		public IClass wvClass { get; set; }

		[Required(ErrorMessage = "Screen: A valid WorkView Screen is required for screen rendering.")]
		public IScreen Screen { get; set; }

		[Required(ErrorMessage = "Object: A valid WorkView Object is required for screen rendering.")]
		public IObject wvObject { get; set; }
		public long? DefaultViewID { get; set; }

		[Required(ErrorMessage = "ViewerType: A valid ViewerType is required for screen rendering.")]
		public ViewerType ViewerType { get; set; }

		/// <summary>
		/// Not marked required, so validation accepts a null list.
		/// </summary>
		public IReadOnlyList<IView> Views { get; set; }

		/// <summary>
		/// DefaultValue is metadata only and does not set the property. It starts false because
		/// that is the bool default.
		/// </summary>
		[DefaultValue(false)]
		public bool Debugging { get; set; }

		/// <summary>
		/// Nothing here creates a helper, so the property stays null until a caller assigns one.
		/// </summary>
		[DefaultValue(false)]
		public Meldanix.Core.OnDemandDiagnostics.SessionDiagnosticsHelper LoggingHelper { get; set; }

		[DefaultValue(false)]
		public bool External { get; set; }
		public WebBrowserType BrowserType { get; set; }

		public string HttpServiceRoot { get; set; }
		public string DynamicResourcePath { get; set; }
		public string StaticResourcePath { get; set; }
		public string ObjectServiceProviderData { get; set; }
		public ICoreObjectList<IAction> ScreenActions { get; set; }
		public IList<(long, long)> HiddenActions { get; set; }
	}
}
