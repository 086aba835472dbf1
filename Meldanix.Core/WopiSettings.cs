/*
 * Holds the WOPI settings read from one data source and exposes their paths, cache number, flags
 * and system ID as properties on the wrapped data object. GetWopiSettings passes a data source
 * name, a shared static loader and a cache key to CoreUtility.GetDatasourceCollection. When the
 * loader runs, it asks the WOPI data access service for the settings and stores them as the only
 * item of a list under key 1. GetWopiSettings then reads key 1 and returns that list's first item,
 * or null.
 */
using System;using System.Collections.Generic;using Meldanix.Data.Legacy;
    
namespace Meldanix.Core {
    public class WopiSettings : Meldanix.Data.Legacy.DataObjectContainer<global::FenteLor.wopisettings>{
        Session session;
        String dataSourceName;
            
        /// <summary>
        /// Static, so all instances share one loader, which calls loadWopiSettings with the data
        /// source name it is given.
        /// </summary>
        static DatasourceLoader<Dictionary<Int64,WopiSettingsList>> wopiSettingsLoader = new DatasourceLoader<Dictionary<Int64,WopiSettingsList>>( loadWopiSettings );

        /// <summary>
        /// Passing true makes any call to this constructor a compile error.
        /// </summary>
        [Obsolete( "Do not use", true )]
        public WopiSettings() {
        }

        public WopiSettings( Session _session ) {
            session = _session;
        }

        public String WopiOwaPath {
            get {
                return dataObject.wopiowapath;
        }
            set {
                dataObject.wopiowapath = value;
        }
    }

        public String WopiServerPath {
            get {
                return dataObject.wopiserverpath;
            }
            set {
                dataObject.wopiserverpath = value;
            }
        }

        public Int64 CacheID {
            get {
                return dataObject.tempcachenum;
        }
            set {
                dataObject.tempcachenum = value;
        }
    }

        public Int64 Flags {
            get {
                return dataObject.flags;
            }
            set {
                dataObject.flags = value;
            }
        }

        public String CustomerGUID {
            get {
                return dataObject.systemid;
            }
            set {
                dataObject.systemid = value;
            }
        }

        /// <summary>
        /// DataSourceName and Session live in fields of this object, not in the wrapped data
        /// object.
        /// </summary>
        public string DataSourceName {
            get {
                return dataSourceName;
            }
            set {
                dataSourceName = value;
            }
        }

        public Session Session {
            get {
                return session;
            }
            set {
                session = value;
            }
        }

        /// <summary>
        /// Builds a dictionary with exactly one entry, key 1, whose list holds the single settings
        /// object; GetWopiSettings relies on that key.
        /// </summary>
        private static Dictionary<Int64, WopiSettingsList> loadWopiSettings( string datasourceName ) {
            WopiSettings settings = Core.Data.WOPIDataAccessRegistry.Instance.GetService().Create( datasourceName ).GetWopiSettings();
            Dictionary<Int64,WopiSettingsList> temp = new Dictionary<Int64,WopiSettingsList>();
            WopiSettingsList wopiSettings = new WopiSettingsList();
            wopiSettings.Add( settings );
            temp.Add( (Int64)1, wopiSettings );

            return temp;
        }

        public static WopiSettings GetWopiSettings( String dataSourceName ) {
            Dictionary<Int64, WopiSettingsList> wopiSettingsList = CoreUtility.GetDatasourceCollection( dataSourceName, wopiSettingsLoader, Meldanix.Core.CacheKey.WopiSettingsList );
    
            if( wopiSettingsList != null && wopiSettingsList.Count > 0 ) {
                // The indexer throws KeyNotFoundException if a non-empty dictionary lacks key 1;
                // this loader always adds it.
                WopiSettingsList wopisettings = wopiSettingsList[(Int64)1]; //Only one instance of WOPI Settings
    
                if( wopisettings.Count > 0 )
                    return wopisettings[0];
            }
    
            // Reached when the collection is null or empty, or when the list under key 1 is empty.
            return null;
        }
    }
        
    public class WopiSettingsList : Meldanix.Data.Legacy.DataObjectList<WopiSettings> {
        public WopiSettingsList() {
        }
    }
    
}
