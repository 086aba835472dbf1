/*
 * Builds the query-string URL for a chart pop window from a PopURLProperties object: the virtual
 * root and target page form the path, and the parameters follow in a fixed order. ChartID is
 * required and is the only parameter written with "?". Every other optional parameter starts with
 * "&" and is added only when it has a value. Only UserName, Password, Context and ContextFramePage
 * are escaped with Uri.EscapeDataString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using System.Data.SqlClient;
    using System.Text;

    /// <summary>
    /// Provides Pop URL Property configuration for test dx
    /// </summary>
    public static class ChartPopURL
    {
        /// <summary>
        /// Creates a URL from the specified properties, do no use this for internal testdx.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <exception cref="System.InvalidOperationException">ChartID is a required parameter</exception>
        public static string CreateURL(PopURLProperties properties)
        {
            // The target page is virtual, so an InternalPopURLProperties yields
            // "/MainContainer.aspx" and the base class yields "/ChartPop.aspx".
            StringBuilder urlBuilder = new StringBuilder(string.Format("{0}{1}", properties.VirtualRoot, properties.TargetPage));
            // ChartID must be checked first because it opens the query string with "?", and every
            // later parameter assumes that "?" is already there.
            if (properties.ChartID.HasValue)
            {
                urlBuilder.AppendFormat("?chartID={0}", properties.ChartID);
            }
            else
            {
                // The builder is thrown away, so no partial URL is returned.
                throw new System.InvalidOperationException("Required Property ChartID not found.");
            }

            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.Checksum))
            {
                // Checksum, SessionID and Datasource are inserted unescaped, so any reserved URL
                // characters in them pass through as-is.
                urlBuilder.AppendFormat("&chksum={0}", properties.Checksum);
            }

            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.SessionID))
            {
                urlBuilder.AppendFormat("&sessionID={0}", properties.SessionID);
            }

            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.Datasource))
            {
                urlBuilder.AppendFormat("&dataSource={0}", properties.Datasource);
            }

            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.UserName))
            {
                urlBuilder.AppendFormat("&userName={0}", System.Uri.EscapeDataString(properties.UserName));
            }

            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.Password))
            {
                urlBuilder.AppendFormat("&password={0}", System.Uri.EscapeDataString(properties.Password));
            }

            // The nullable numeric parameters are written only when set, and their value formats
            // as a plain number.
            if (properties.DocumentID.HasValue)
            {
                urlBuilder.AppendFormat("&docID={0}", properties.DocumentID);
            }

            if (properties.PageNumber.HasValue)
            {
                urlBuilder.AppendFormat("&pageNumber={0}", properties.PageNumber);
            }

            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.Context))
            {
                urlBuilder.AppendFormat("&context={0}", System.Uri.EscapeDataString(properties.Context));
            }

            // This parameter is always written. For example, VirtualRoot "/app", base target page,
            // ChartID 42 and IsChildWindow false give
            // "/app/ChartPop.aspx?chartID=42&isChildWindow=False".
            urlBuilder.AppendFormat("&isChildWindow={0}", properties.IsChildWindow);

            if (!Meldanix.StringUtils.IsNullOrEmpty(properties.ContextFramePage))
            {
                urlBuilder.AppendFormat("&contextFramePage={0}", System.Uri.EscapeDataString(properties.ContextFramePage));
            }

            return urlBuilder.ToString();
        }
    }
}
