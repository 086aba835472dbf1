/*
 * ASP.NET data source control that lazily creates one SoaDataSourceView and forwards its Method,
 * Parameters, Provider and results-XML settings to it. The control also keeps a private Hashtable
 * in control state, which is saved only when it has entries. During init it reads the posted form.
 * On a first request, a CloseResults field cancels the query, closes those cached results and ends
 * the response. On a postback, an __EVENTARGUMENT beginning with "refresh" or "close" refreshes,
 * closes or rekeys the view's cached results. The forwarding accessors call EnsureView first, so
 * the view always exists before a value is read or written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.SqlClient;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using System.Web.Http.Hosting;
using System.Web.Http.Routing;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Caching;
using System.Security.Principal;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Xml.Linq;
using System.Xml.XPath;

using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Types;
using Meldanix.Logging;
using Meldanix.Services.Client;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.SOA;
using Meldanix.Common;
using FenteLor;

namespace Meldanix.Controls.Web.DataSources
{
    [PersistChildren(false)]
    [ParseChildren(true, "Parameters")]
    public class SoaDataSource : OBDataSource
    {
        /// <summary>
        /// Stays null until the ControlState getter or LoadControlState creates it.
        /// </summary>
        private Hashtable __ControlState = null;
        /// <summary>
        /// Only reported through ControlStateIgnoresCase; the Hashtable itself is built with the
        /// default comparer, so string keys are case-sensitive.
        /// </summary>
        private const bool __ControlStateKeysIgnoreCase = false;

        protected const string __OBSessionIDKey = "sessionID";

        /// <summary>
        /// The single view for this control, created by EnsureView or assigned through View.
        /// </summary>
        protected SoaDataSourceView __View;

        public SoaDataSource() : base() { }

        #region Properties

        /// <summary>
        /// Allocates the table on first use, so entries can be added before any state has been
        /// loaded.
        /// </summary>
        protected virtual Hashtable ControlState
        {
            get
            {
                if (__ControlState == null)
                {
                    __ControlState = new Hashtable(8);
                }
                return __ControlState;
            }
        }

        public virtual bool ControlStateIgnoresCase
        {
            get { return __ControlStateKeysIgnoreCase; }
        }

        /// <summary>
        /// Nothing is stored on the control itself; the value lives on the view, which is created
        /// on demand so markup-set values have somewhere to go.
        /// </summary>
        public virtual string Method
        {
            get { EnsureView(); return __View.Method; }
            set { EnsureView(); __View.Method = value; }
        }

        /// <summary>
        /// ParseChildren names this as the default inner property, so parameter elements nested in
        /// the control's markup are parsed straight into the view's collection.
        /// </summary>
        [DefaultValue("")]
        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public virtual ViewParameterCollection Parameters
        {
            get { EnsureView(); return __View.Parameters; }
        }

        public virtual string Provider
        {
            get { EnsureView(); return __View.Provider; }
            set { EnsureView(); __View.Provider = value; }
        }

        public virtual string ResultsXmlParameterName
        {
            get { EnsureView(); return __View.ResultsXmlParameterName; }
            set { EnsureView(); __View.ResultsXmlParameterName = value; }
        }

        public override OBDataSourceView View
        {
            get { return __View; }
            // The as-cast stores null when the value is not a SoaDataSourceView, and the next
            // EnsureView call then replaces it with a fresh default view.
            set { __View = (value as SoaDataSourceView); }
        }

        /// <summary>
        /// Gets whether or not the data source has access to another page of results
        /// </summary>
        public bool HasNextPage
        {
            get {
                EnsureView();
                // Returns the "hasNextPage" value the view keeps in its cache, converted to bool,
                // or false when there is no cache or no such entry.
                ICacheableResultsDataSourceView view = (ICacheableResultsDataSourceView)__View;
                if (view != null && view.Cache != null &&
                   view.Cache.ContainsKey("hasNextPage"))
                {
                    return Convert.ToBoolean(view.Cache["hasNextPage"]);
                }
                return false;
            }
        }

        #endregion

        public virtual void CancelQuery()
        {
            EnsureView();
            __View.CancelQuery();
        }

        protected virtual void EnsureView()
        {
            if (__View == null)
            {
                // The view gets the current HttpContext and the empty name that GetViewNames
                // reports.
                __View = new SoaDataSourceView(this, this.Context, string.Empty);
            }
        }

        protected override DataSourceView GetView(string viewName)
        {
            // The view name is ignored: every name yields the same single view.
            EnsureView();
            return __View;
        }

        protected override ICollection GetViewNames()
        {
            return new string[] { string.Empty };
        }

        protected override void LoadControlState(object savedState)
        {
            // Expects the two-slot array built by SaveControlState: slot 0 holds the base state
            // and slot 1 holds the table or null. A null slot becomes a fresh empty table, so
            // ControlState is never null after loading.
            object[] myState = (object[])savedState;
            base.LoadControlState(myState[0]);
            __ControlState = myState[1] as Hashtable;
            if (__ControlState == null)
            {
                __ControlState = new Hashtable(8);
            }
        }

        protected override object SaveControlState()
        {
            // Reading ControlState below allocates the table if needed. An empty table is saved as
            // null, and LoadControlState turns that back into an empty table.
            object[] state = new object[2];
            state[0] = base.SaveControlState();
            state[1] = null;
            if (ControlState.Count > 0)
            {
                state[1] = ControlState;
            }
            return state;
        }

        protected override void OnInit(EventArgs e)
        {
            try
            {
                // Registration must happen during init; without it, ASP.NET never calls
                // SaveControlState or LoadControlState for this control.
                base.Page.RegisterRequiresControlState(this);
                base.OnInit(e);
                // Uses the field rather than EnsureView, so this block runs only when the view
                // already exists, for example because a property was set from markup, and
                // implements the cacheable interface.
                ICacheableResultsDataSourceView view = __View as ICacheableResultsDataSourceView;
                if (view != null)
                {
                    if (!Page.IsPostBack)
                    {
                        string resultsKeyToClose = Context.Request.Form["CloseResults"];
                        string columnInfo = Context.Request.Form["ColumnWidthInfo"];
                        if (!string.IsNullOrEmpty(resultsKeyToClose))
                        {
                            // Stops any running query before closing its results. Response.End
                            // then ends the request, so this close-only post renders nothing else.
                            CancelQuery();
                            view.CloseResults(resultsKeyToClose, columnInfo);
                            Page.Response.End();
                        }
                    }
                    else
                    {
                        string eventArgValue = Context.Request.Form["__EVENTARGUMENT"];
                        if (!string.IsNullOrEmpty(eventArgValue))
                        {
                            // Parts are separated by '='. For example, "close=R1=a=b=R2=-1" gives
                            // resultsKey R1, serial "-1" (passed on as an empty string) and new
                            // key R2, so the query is not cancelled and ResultsKey becomes R2. A
                            // close argument needs at least six parts and a refresh argument at
                            // least two.
                            string[] args = eventArgValue.Split(new char[] { '=' });

                            if (args[0] == "refresh")
                            {
                                string refreshKey = args[1];
                                RefreshResults(view, refreshKey);
                            }
                            else if (args[0] == "close")
                            {
                                string resultsKey = args[1];
                                string serialNumber = args[5];
                                if (!string.IsNullOrEmpty(resultsKey))
                                    view.CloseResults(resultsKey, serialNumber != "-1" ? serialNumber : "");

                                // Cancel Query processing in case any Complete X Wait queries are running for paging
                                string newResultsKey = args[4];
                                if (StringUtils.IsNullOrEmpty(newResultsKey))
                                    CancelQuery();

                                // Assigned even when empty, after CancelQuery above has stopped
                                // any paging query.
                                view.ResultsKey = newResultsKey;
                            }
                        }
                    }
                }
            }
            catch (InvalidAppServerSessionException)
            {
                //ignore.  The master page will handle logging out.
            }
        }

        #region Private Methods

        private void RefreshResults(ICacheableResultsDataSourceView cacheable, string resultsKey)
        {
            // An empty key means there is nothing to refresh, so any running query is cancelled
            // instead.
            if (!string.IsNullOrEmpty(resultsKey))
            {
                cacheable.RefreshResults(resultsKey);
            }
            else
            {
                CancelQuery();
            }
        }

        #endregion
    }
}
