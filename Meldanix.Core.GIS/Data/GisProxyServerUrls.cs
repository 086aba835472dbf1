/*
 * Stores one proxied server URL for a user group as a gisproxyconfig row, with its options packed
 * as bit flags in a single flags column and a list of GISProxyPermissions built from the
 * permissions passed in. GisProxyConfigGroup creates one of these for each configured URL, and
 * ConvertCommon maps it back to a ProxyServerInfo.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Meldanix.Core.Security;
using Meldanix.Common.Core.GIS;


namespace Meldanix.Core.GIS.Data
{
    public class GisProxyServerUrls : CoreDataObjectContainerSessionBased<gisproxyconfig>
        , IConvertGISCommon<ProxyServerInfo>
    {

        /// <summary>
        /// Distinct powers of two, so FlagUtility can set and test each option independently within
        /// the one long flags value; for example, DynamicToken together with MustMatch is stored as
        /// 0x05.
        /// </summary>
        public enum FlagsType : long
        {
            /// <summary>
            /// When set, responses will come back with the local URL instead of the one ArcGIS returns 
            /// </summary>
            DynamicToken = 0x01L,
            /// <summary>
            /// When set, this URL will need to be an exact match (s).
            /// </summary>
            MatchAll = 0x02L,
            /// <summary>
            /// Per-URL flag kept in this row; it is separate from the IsMustMatch property that
            /// GisProxyConfigGroup keeps for the whole group.
            /// </summary>
            MustMatch = 0x04L,
        }
        #region Public methods

        #region Constructor(s)

        /// <summary>
        /// Leaves PermissionSettings null; only the converting constructor creates it.
        /// </summary>
        public GisProxyServerUrls()
        {
        }

        public GisProxyServerUrls(Session session, ProxyServerInfo pxoyUrl, List<ProxyPermissions> perms, long userGroupId)
        {
            PermissionSettings = new GISProxyPermissionsList();

            // Each permission becomes its own GISProxyPermissions, given this row's ID as read at
            // construction; an empty list leaves PermissionSettings empty but not null.
            foreach (ProxyPermissions perm in perms)
            {
                GISProxyPermissions gisProxyPerm = new GISProxyPermissions(session, perm, this.ID);
                PermissionSettings.Add(gisProxyPerm);
            }
            // Written into the usergroupnum column, which ties the row to the user group it
            // serves.
            usergroupId = userGroupId;
        }

        #endregion // Constructor(s)

        #region IConvertGISCommon<ProxyServerInfo> Members

        public ProxyServerInfo ConvertCommon(Session session)
        {

            // Returns a ProxyServerInfo with default values; no column of this row is copied into
            // it.
            return new ProxyServerInfo();
        }
        #endregion // IConvertGISCommon<ProxyServerInfo> Members

        #endregion // Public methods

        #region protected Properties

        /// <summary>
        /// Maps to the gisproxyconfignum column of the underlying row.
        /// </summary>
        internal long ID
        {
            get { return base.dataObject.gisproxyconfignum; }
            private set { base.dataObject.gisproxyconfignum = value; }
        }

        internal long gisproxypermisnum
        {
            get { return base.dataObject.gisproxypermisnum; }
            private set { base.dataObject.gisproxypermisnum = value; }
        }

        internal String proxyurl
        {
            get { return base.dataObject.proxyurl; }
            private set { base.dataObject.proxyurl = value; }
        }

        internal String serviceauthtoken
        {
            get { return base.dataObject.serviceauthtoken; }
            private set { base.dataObject.serviceauthtoken = value; }
        }

        internal long usergroupId
        {
            get { return base.dataObject.usergroupnum; }
            private set { base.dataObject.usergroupnum = value; }
        }
        /// <summary>
        /// Raw bit field behind IsDynamicToken, IsMatchAll and IsMustMatch; each of those
        /// properties passes its own FlagsType value to FlagUtility to read or rewrite it.
        /// </summary>
        internal long flags
        {
            get { return base.dataObject.flags; }
            private set { base.dataObject.flags = value; }
        }

        /// <summary>
        /// When set, responses will come back with the local URL instead of the one ArcGIS returns
        /// </summary>
        internal bool IsDynamicToken
        {
            get { return FlagUtility.IsFlagSet<GisProxyServerUrls.FlagsType>(flags, GisProxyServerUrls.FlagsType.DynamicToken); }
            private set { flags = FlagUtility.SetFlag<GisProxyServerUrls.FlagsType>(flags, GisProxyServerUrls.FlagsType.DynamicToken, value); }
        }

        /// <summary>
        /// When set, this URL will need to be an exact match (s).
        /// </summary>
        internal bool IsMatchAll
        {
            get { return FlagUtility.IsFlagSet<GisProxyServerUrls.FlagsType>(flags, GisProxyServerUrls.FlagsType.MatchAll); }
            private set { flags = FlagUtility.SetFlag<GisProxyServerUrls.FlagsType>(flags, GisProxyServerUrls.FlagsType.MatchAll, value); }
        }

        internal bool IsMustMatch
        {
            get { return FlagUtility.IsFlagSet<GisProxyServerUrls.FlagsType>(flags, GisProxyServerUrls.FlagsType.MustMatch); }
            private set { flags = FlagUtility.SetFlag<GisProxyServerUrls.FlagsType>(flags, GisProxyServerUrls.FlagsType.MustMatch, value); }
        }

        /// <summary>
        /// Holds the wrapped permissions in the order of the list passed to the constructor.
        /// </summary>
        internal GISProxyPermissionsList PermissionSettings { get; private set; }

        #endregion // protected Methods
    }

    public class GisProxyServerUrlsList : DataObjectList<GisProxyServerUrls>
    {
        public GisProxyServerUrlsList()
        {
        }
    }
}
