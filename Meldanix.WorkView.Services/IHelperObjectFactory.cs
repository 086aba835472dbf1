/*
 * Turns data objects into WorkView model objects. Most members take a data source name and one
 * data object (rmscreen, rmview, rmcomponent, rmstyle, the mobile and header-footer kinds and
 * others) and return the matching interface. Other members build name-value maps from columns or
 * from an object, find transient info for an attribute, and create a post-processed XML object.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.Core;
using Meldanix.Data.StaticQuery;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Core.Mobile;
using Meldanix.WorkView.Core.Solutions;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Services;
using Microsoft.Extensions.Logging;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of HelperObjectFactory that its callers use.
    /// </summary>
    public interface IHelperObjectFactory
    {
        /// <summary>
        /// resolvingTransientValues defaults to false in both overloads; sourceContext is typed as
        /// object.
        /// </summary>
        INameValueMap CreateNameValueMap(ISession session, Dictionary<string, object> columns, object sourceContext, bool resolvingTransientValues = false);
        INameValueMap CreateNameValueMap(IObject obj, bool resolvingTransientValues = false);
        /// <summary>
        /// Transient info can be reached three ways: by class and data address, by attribute ID, or
        /// by the attribute itself.
        /// </summary>
        ITransientInfo GetTransientInfo(ISession session, IClass wvClass, string dataAddress);
        ITransientInfo GetTransientInfo(ISession session, long attrID);
        ITransientInfo GetTransientInfo(IAttribute attr);
        ISystemNotification CreateNotification(string dataSourceName, rmnotification dObj);
        ILegacyScreen CreateLegacyScreen(string dataSourceName, rmscreen dObj);
        IComponentProp CreateComponentProp(string dataSourceName, rmcomponentprop dObj);
        IV3Component CreateV3Component(string dataSourceName, rmcomponent dObj);
        ILegacyView CreateLegacyView(string dataSourceName, rmview dObj);
        IV2Style CreateV2Style(string dataSourceName, rmstyle dObj);
        /// <summary>
        /// The only creator that takes two data objects, a view item and its label.
        /// </summary>
        IV2ViewItemLabel CreateV2ViewItemLabel(string dataSourceName, rmviewitem viewItem, rmviewitemlabel label);
        IWsdlInfo CreateWsdlInfo(string dataSourceName, rmwsdlinfo dObj);
        ILobInfo CreateLobInfo(string dataSourceName, rmlobinfo dObj);
        /// <summary>
        /// Takes an AggregateDataObject instead of a single data object.
        /// </summary>
        IV2ViewItem GetViewItemFromDataObject(string dataSourceName, AggregateDataObject ado);
        IMobileAppPage CreateMobileAppPage(string dataSourceName, rmmobileapppage dObj);
        IMobileAppProp CreateMobileAppProp(string dataSourceName, rmmobileappprop dObj);
        IMobileComponent CreateMobileComponent(string dataSourceName, rmmobilecomponent dObj);
        IMobileComponentProp CreateMobileComponentProp(string dataSourceName, rmmobilecomponentprop dObj);
        IMobileApp CreateMobileApp(string dataSourceName, rmmobileapp dObj);
        IMobileFab CreateMobileFab(string dataSourceName, rmmobilefab dObj);
        IMobileFabProp CreateMobileFabProp(string dataSourceName, rmmobilefabprop dObj);
        IObjectHeaderFooter CreateObjectHeaderFooter(string dataSourceName, rmobjheadfoot dObj);
        IObjectHeaderFooterCell CreateObjectHeaderFooterCell(string dataSourceName, rmobjheadfootcell dObj);
        /// <summary>
        /// Takes no data source name; it is built from a format provider and a logging helper.
        /// </summary>
        IPostProcessedXmlObject CreatePostProcessedXmlObject(IXmlFormatProvider formatProvider, Fake.ISessionDiagnosticsHelper loggingHelper);
        /// <summary>
        /// Full names pick the Solutions IResource and the FenteLor rmresource.
        /// </summary>
        Meldanix.WorkView.Solutions.IResource CreateResource(string dataSourceName, FenteLor.rmresource dObj);
        IFilterBarItemUserSettings CreateFilterBarItemUserSettings(string dataSourceName, rmfilterbaritemusersettings dObj);
    }
}
