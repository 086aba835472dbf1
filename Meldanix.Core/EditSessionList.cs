/*
 * Keeps edit-session records, each tying a user and an item or temporary cache entry to an access
 * token, lock data, status and expiry time, and creates or updates them when a file is opened for
 * editing. The two public entry points pass three callbacks to createOrUpdateSessionObj. That
 * method looks up any existing record and then calls exactly one of them: update an existing
 * session, create a new one, or report a conflict. The update and create paths write the incoming
 * stream into a temporary cache item and persist the record through the WOPI data access for the
 * session's data source. Each write goes through UpdateExpiryTime, so a stored expiry moves
 * strictly forward.
 */
using System;using System.IO;using Meldanix.StateStore.Abstractions;using Meldanix.Data.Legacy;using Meldanix.ServiceModel;
    
namespace Meldanix.Core {
    public class EditSession : Meldanix.Data.Legacy.DataObjectContainer<global::FenteLor.editsession>{
            
        /// <summary>
        /// Used as minutes by every AddMinutes call in this class, so new and extended sessions
        /// expire 30 minutes after the call.
        /// </summary>
        public static readonly Int64 LockTimeout = 30; //30 min expiration by default for new Edit Sessions
        Session session;
        String dataSourceName;

        /// <summary>
        /// Marking this obsolete with error set to true turns any call to the parameterless
        /// constructor into a compile error, so callers must pass a Session.
        /// </summary>
        [Obsolete( "Do not use", true )]
        public EditSession() {
        }

        /// <summary>
        /// Keeps the caller's session and its data source name with the record.
        /// </summary>
        public EditSession( Session _session ) {
            session = _session;
            dataSourceName = _session.DataSourceName;
        }

        public Int64 ItemNum {
            get {
                return dataObject.itemnum;
        }
            set {
                dataObject.itemnum = value;
        }
    }

        public String Guid {
            get {
                return dataObject.guid;
            }
            set {
                dataObject.guid = value;
            }
        }

        public String AccessToken {
            get {
                return dataObject.accesstoken;
            }
            set {
                dataObject.accesstoken = value;
            }
        }

        /// <summary>
        /// The ID of the temporary cache item, if any.
        /// </summary>
        public Int64 TempCacheItemId {
            get {
                return dataObject.tempcacheitemnum;
        }
            set {
                dataObject.tempcacheitemnum = value;
        }
    }

        public Int64 UserId {
            get {
                return dataObject.usernum;
            }
            set {
                dataObject.usernum = value;
            }
        }

        public Int64 Status {
            get {
                return dataObject.status;
            }
            set {
                dataObject.status = value;
            }
        }

        public DateTime ExpiryTime {
            get {
                return dataObject.expirytime;
            }
            set {
                dataObject.expirytime = value;
            }
        }

        public String Lock {
            get {
                return dataObject.xwopilock;
            }
            set {
                dataObject.xwopilock = value;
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

        /// <summary>
        /// True only for a positive cache item id, so both zero and negative ids mean there is no
        /// cached file.
        /// </summary>
        public Boolean HasCacheFile {
            get {
                return dataObject.tempcacheitemnum > 0;
            }
        }

        /// <summary>
        /// Returns the session's lock Guid when it has one, otherwise its access token. It returns
        /// String.Empty when the lookup reports a conflict or when any exception occurs, including
        /// the "awaiting archival" exception thrown inside the update callback, because that
        /// exception travels out of createOrUpdateSessionObj into the catch below.
        /// </summary>
        public static String CreateOrUpdateSession( String lockGuid, String accessToken, 
            Int64 itemnum, Int64 usernum, Stream file, String fileName, Session session, Boolean isWebDav = false, Int64 flags = 0, String wopilock = "" ) {
                WopiSettings wopiSettings;
                EditSession editSession;
                Meldanix.Core.Data.IWOPIDataAccess da;
                try {
                    // The data access and WOPI settings are resolved before the lookup because
                    // both callbacks below capture them.
                    da = global::Meldanix.Core.Data.WOPIDataAccessRegistry.Instance.GetService().Create( session.DataSourceName );
                    wopiSettings = WopiSettings.GetWopiSettings( session.DataSourceName );

                    // Passing true lets a missed token lookup fall back to matching by item and
                    // user number, and then by any open session on the document.
                    return createOrUpdateSessionObj( accessToken, itemnum, usernum, session, true, ( e ) => {
                editSession = e;

                        // A session in a close-and-save or archive state can only be touched again
                        // when a new file is supplied.
                        if( hasSaveStatus( editSession ) && file == null ) {
                            throw new System.ApplicationException( "Document is already locked and awaiting archival" );
                        }

                        //Adding a file with an existing edit session
                        if( editSession.Status != EditSessionStatus.NEW && editSession.TempCacheItemId > 0 ) {
                            // An established session that already owns a cache item gets that
                            // item's contents overwritten, and its status is left as it is.
                            TemporaryCacheItem temporaryCacheItem = TemporaryCache.GetFileFromCache( session.DataSourceName, editSession.TempCacheItemId );

                            if( temporaryCacheItem != null && file != null ) {
                                writeStreamToCache( session, file, temporaryCacheItem );
                            }
                        } else if( file != null ) {
                            // Otherwise a new cache item is created with ManualDelete, so it stays
                            // until CleanUpEditSession or the cleanup timer removes it. A NEW
                            // session is promoted to WEBDAV or OPEN, depending on the caller.
                            TemporaryCacheItem temporaryCacheItem = TemporaryCache.AddFileToCache( session, file, fileName, wopiSettings.CacheID, TemporaryCacheFlags.ManualDelete );
                            editSession.TempCacheItemId = temporaryCacheItem.ID;
                            if( editSession.Status == EditSessionStatus.NEW ) {
                                editSession.Status = isWebDav ? EditSessionStatus.WEBDAV : EditSessionStatus.OPEN;
                            }
                        }

                        // The expiry is extended before saving, so every successful update also
                        // renews the lock.
                        editSession.UpdateExpiryTime();
                        da.UpdateEditSession( editSession );

                        return Meldanix.StringUtils.IsNotNullOrEmpty( editSession.Guid ) ? editSession.Guid : editSession.AccessToken;
                    }, () => {
                        if( file != null ) {
                            // The new record is created with the cache item id, an OPEN or WEBDAV
                            // status and an expiry of now plus LockTimeout minutes.
                            TemporaryCacheItem temporaryCacheItem = TemporaryCache.AddFileToCache( session, file, fileName, wopiSettings.CacheID, TemporaryCacheFlags.ManualDelete );
                                da.CreateEditSession( itemnum, usernum, lockGuid, accessToken, temporaryCacheItem.ID,
                                isWebDav ? EditSessionStatus.WEBDAV : EditSessionStatus.OPEN,
                                    DateTime.Now.AddMinutes( LockTimeout ), flags, wopilock
                            );
                        } else {
                                // With no file to store, the record is created with 0 for both the
                                // cache item and the status.
                                da.CreateEditSession( itemnum, usernum, lockGuid, accessToken, 0, 0,
                                DateTime.Now.AddMinutes( LockTimeout ), flags, wopilock
                            );
                        }

                        return Meldanix.StringUtils.IsNotNullOrEmpty( lockGuid ) ? lockGuid : accessToken;
                    }, ( msg ) => {
                        Meldanix.Logging.DiagnosticsLogger.WriteErrorMessage( msg );
                        return String.Empty;
                    }
                            );

            } catch( Exception e ) {
                Meldanix.Logging.DiagnosticsLogger.WriteError( e );
                return String.Empty;
            }
        }

        /// <summary>
        /// Variant for content already held in temporary cache item cacheitem rather than in a
        /// document. It passes -1 as the item number and false for checkitemnum, so only the access
        /// token is used for lookup. With no matching token it always creates a new record, and the
        /// return value is the access token, or String.Empty on conflict or exception.
        /// </summary>
        public static String CreateOrUpdateTemporarySession( String accessToken, Int64 cacheitem, Int64 usernum, Stream file, String fileName, Session session,
            Int64 flags = 0, String wopilock = "" ) {

                Core.Data.IWOPIDataAccess da;
                try {
                    da = global::Meldanix.Core.Data.WOPIDataAccessRegistry.Instance.GetService().Create( session.DataSourceName );
                WopiSettings.GetWopiSettings( session.DataSourceName );

                return createOrUpdateSessionObj( accessToken, -1, usernum, session, false, ( e ) => {
                    EditSession editSession = e;

                        if( hasSaveStatus( editSession ) && file == null ) {
                            throw new System.ApplicationException( "Document is already locked and awaiting archival" );
                        }

                        //Adding a file with an existing edit session
                        if( editSession.Status != EditSessionStatus.NEW && editSession.TempCacheItemId > 0 ) {
                            TemporaryCacheItem temporaryCacheItem = TemporaryCache.GetFileFromCache( session.DataSourceName, editSession.TempCacheItemId );

                            if( temporaryCacheItem != null && file != null ) {
                                writeStreamToCache( session, file, temporaryCacheItem );
                            }
                        } else if( file != null ) {
                            // Unlike CreateOrUpdateSession, this path reuses the caller's existing
                            // cache item instead of adding a new one, and overwrites its contents.
                            TemporaryCacheItem temporaryCacheItem = TemporaryCache.GetFileFromCache( session.DataSourceName, cacheitem );
                            writeStreamToCache( session, file, temporaryCacheItem );
                            editSession.TempCacheItemId = temporaryCacheItem.ID;
                            if( editSession.Status == EditSessionStatus.NEW ) {
                                editSession.Status = EditSessionStatus.OPEN;
                            }
                        }

                    editSession.UpdateExpiryTime();
                    da.UpdateEditSession( editSession );

                        return accessToken;
                    }, () => {
                        if( file != null ) {
                            // A seekable stream is rewound to position 0 before copying, so bytes
                            // already read by the caller are still stored.
                            TemporaryCacheItem temporaryCacheItem = TemporaryCache.GetFileFromCache( session.DataSourceName, cacheitem );
                            //Storing a new editsession for a temporarycacheitem, store the file
                            if( file.CanSeek ) file.Position = 0;
                            writeStreamToCache( session, file, temporaryCacheItem );
                            // The record gets a freshly generated legacy key in the item-number
                            // slot, and the access token fills both the lock-guid and token slots.
                            da.CreateEditSession( global::FenteLor.KeyGenerator.GenerateLegacyKey( session.DataSourceName, global::FenteLor.LegacyKeys.EditSession ),
                                usernum, accessToken, accessToken, temporaryCacheItem.ID,
                                EditSessionStatus.OPEN,
                            DateTime.Now.AddMinutes( LockTimeout ), flags, wopilock );
                    } else {
                            // Without a file, the given cacheitem id is recorded as is.
                            da.CreateEditSession( global::FenteLor.KeyGenerator.GenerateLegacyKey( session.DataSourceName, global::FenteLor.LegacyKeys.EditSession ),
                                usernum, accessToken, accessToken, cacheitem,
                                EditSessionStatus.OPEN,
                                DateTime.Now.AddMinutes( LockTimeout ), flags, wopilock );
                    }

                        return accessToken;
                    }, ( msg ) => {
                        Meldanix.Logging.DiagnosticsLogger.WriteErrorMessage( msg );
                        return string.Empty;
                    } );

            } catch( Exception e ) {
                Meldanix.Logging.DiagnosticsLogger.WriteError( e );
                return String.Empty;
            }
        }

        /// <summary>
        /// Pushes the expiry forward with UpdateExpiryTime and saves this record through the data
        /// access for the given session's data source.
        /// </summary>
        public void ExtendExpiration( Session _session ) {
            UpdateExpiryTime();
            global::Meldanix.Core.Data.WOPIDataAccessRegistry.Instance.GetService().Create( _session.DataSourceName ).UpdateEditSession( this );
           }

        /// <summary>
        /// Copies the source in 8192-byte chunks, starting at its current position, until Read
        /// returns 0. If the stream returned by GetTruncatedStream is not writable, nothing is
        /// copied and no error is raised. The using block disposes the cache stream but not the
        /// source stream.
        /// </summary>
        static void writeStreamToCache( Session session, Stream file, TemporaryCacheItem cacheItem ) {
            using( Stream cacheItemStream = cacheItem.GetTruncatedStream( session ) ) {
                if( cacheItemStream.CanWrite ) {
                    const int BUFFERSIZE = 8192;
                    Byte[] buffer = new Byte[ BUFFERSIZE ];
                    Int64 position = file.Position;
                    Int32 bytesRead;
                    while( ( bytesRead = file.Read( buffer, 0, BUFFERSIZE ) ) != 0 ) {
                        cacheItemStream.Write( buffer, 0, bytesRead );
                    }
                }
            }
        }

        /// <summary>
        /// Decides which callback runs. It tries the access token first, and a hit goes to update.
        /// With checkitemnum set, it then tries this user's session on the item: an expired one is
        /// saved, or else removed together with its user rows, and then create runs, while a live
        /// one returns an error. Last it tries any open session on the document: an expired one is
        /// saved, or else cleaned up, and then create runs, while a live one returns an error. With
        /// nothing found, create runs. With checkitemnum false, any token miss goes straight to
        /// create.
        /// </summary>
        public static string createOrUpdateSessionObj( string accessToken, Int64 itemnum, Int64 usernum, Session session, bool checkitemnum,
            Func<EditSession, string> update,
            Func<String> create,
            Func<String, String> error ) {

                Meldanix.Core.Data.IWOPIDataAccess da = global::Meldanix.Core.Data.WOPIDataAccessRegistry.Instance.GetService().Create( session.DataSourceName );
                EditSession editSession;
                EditSession outputEditSession = da.GetEditSessionByToken( accessToken );

                if( outputEditSession == null ) {
                    // Second shot at grabbing edit session by item/user number -- Only done if checkitemnum == true, used by WOPI
                    
                    outputEditSession = ( checkitemnum) ? da.GetEditSession( itemnum, usernum ) : null;

                    if( outputEditSession != null ) {
                        if( DateTime.Now > outputEditSession.ExpiryTime ) { //editsession record is there, but expired without being removed.
                            editSession = outputEditSession;
                            // TrySaveEditSession returns true only after it stores the cached
                            // content to the document. The old record is removed here only when
                            // that save fails.
                            if( !EditSessionManager.TrySaveEditSession( editSession, editSession.ItemNum, da, session.DataSourceName ) ) {
                                da.RemoveEditSession( editSession );
                                da.RemoveUserXEditSessions( editSession.ItemNum );
                                editSession = null;
                            }

                            return create();
                        } else { //This user shouldn't be able to open this doc, they already have it in another app or window.
                            return error( "Current user is already editing this file" );
                        }
                    } else { //Null at this point are sessions that don't have a user number & item number.  Or don't exist at all.

                        outputEditSession = ( checkitemnum ) ? da.GetOpenSessionForDocument( itemnum ) : null;

                        if( outputEditSession != null ) {
                            if( DateTime.Now > outputEditSession.ExpiryTime ) { //editsession record is there, but expired without being removed.
                                editSession = outputEditSession;
                                if( !EditSessionManager.TrySaveEditSession( editSession, editSession.ItemNum, da, session.DataSourceName ) ) {
                                    // In this branch a failed save also removes the cache file and
                                    // the checkout, through CleanUpEditSession.
                                    CleanUpEditSession( editSession, session );
                                outputEditSession = null;
                            }

                                return create();
                        } else { //Another user is already editing this document.
                                return error( "Another user is already editing this file" );
                            }
                        } else {
                            return create();
                        }
                    }
                } else {
                    return update( outputEditSession );
                }
        }

        /// <summary>
        /// Removes everything tied to a session in order: the cached file if there is one, the
        /// checkout when a Guid is set, the edit-session record, and all user rows for the item.
        /// </summary>
        public static void CleanUpEditSession( EditSession editSession, Session session ) {
            Meldanix.Core.Data.IWOPIDataAccess da = global::Meldanix.Core.Data.WOPIDataAccessRegistry.Instance.GetService().Create( session.DataSourceName );

            //If the session is a temporary checkout, do not go through the CheckIn function
            //it will attempt to create a new temporary checkout item.  This function is only
            //called when the edit session is about to be deleted anyway
            if( editSession.TempCacheItemId > 0 ) {
                TemporaryCache.RemoveFileFromCache( session.DataSourceName, editSession.TempCacheItemId );
            }

            if( Meldanix.StringUtils.IsNotNullOrEmpty( editSession.Guid ) ) {
                da.RemoveCheckout( editSession.Guid );
            }

            da.RemoveEditSession( editSession );
            da.RemoveUserXEditSessions( editSession.ItemNum );

            editSession = null;
        }

        /// <summary>
        /// True for the six close-and-save statuses and for ARCHIVE. Any other status, including
        /// OPEN, WEBDAV, NEW and EXPIRED, gives false.
        /// </summary>
        public static Boolean hasSaveStatus( EditSession editSession ) {
            return ( editSession.Status == Core.EditSessionStatus.CLOSEANDSAVE || editSession.Status == Core.EditSessionStatus.CLOSEANDSAVENEWTAB ||
                editSession.Status == Core.EditSessionStatus.CLOSEANDSAVEREFRESH || editSession.Status == Core.EditSessionStatus.CLOSEANDSAVEREFRESHNEWTAB ||
                editSession.Status == Core.EditSessionStatus.CLOSEANDSAVEASYNC || editSession.Status == Core.EditSessionStatus.CLOSEANDSAVENEWTABASYNC || editSession.Status == EditSessionStatus.ARCHIVE );
        }

        /// <summary>
        /// Sets the expiry to now plus LockTimeout minutes, but always strictly later than the
        /// current expiry. For example, if the current expiry is 10:30:05 and the candidate is
        /// 10:30:00, the loop adds one second at a time through 10:30:05, where the two are equal,
        /// and stops at 10:30:06.
        /// </summary>
        public void UpdateExpiryTime() {
            DateTime now = DateTime.Now.AddMinutes( LockTimeout );

            while( ExpiryTime.Equals( now ) || ExpiryTime > now ) {
                now = now.AddSeconds( 1.0 );
            }

            ExpiryTime = now;
        }
    }
    
        /// <summary>
        /// Collection type used when the data access returns several edit sessions.
        /// </summary>
        public class EditSessionList : Meldanix.Data.Legacy.DataObjectList<EditSession> {
        public EditSessionList() {
        }
    }

}
