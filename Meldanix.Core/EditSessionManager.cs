/*
 * Saves and expires edit sessions for the data sources registered through addDataSource. A static
 * timer starts when the class is first used and then runs every five minutes. For each registered
 * data source it loads every edit session whose expiry has passed. Sessions still holding cached
 * changes are first passed to TrySaveEditSession, which impersonates the session's user and writes
 * the cached file back as a new revision or as an overwrite. Unsaveable sessions are marked
 * EXPIRED and kept for 24 more hours. Other expired sessions lose their cache file, checkout, user
 * rows and record.
 */
using System;using System.Threading;using System.Collections.Generic;using System.Configuration;using Meldanix.Common.Core;using Meldanix.Data.Legacy;using Meldanix.Logging;
    
namespace Meldanix.Core {
    public static class EditSessionManager{
        /// <summary>
        /// A due time of TimeSpan.Zero makes the first sweep start as soon as the static fields are
        /// initialized, before any data source may have been added. Later sweeps follow every 5
        /// minutes.
        /// </summary>
        readonly static System.Threading.Timer _CleanupTimer =
            new System.Threading.Timer( cleanupTimer, null, TimeSpan.Zero, TimeSpan.FromMinutes( 5 ) );
        /// <summary>
        /// Compared with OrdinalIgnoreCase, so names differing only in case count as one data
        /// source and a duplicate add does nothing.
        /// </summary>
        readonly static HashSet<String> _Datasources = new HashSet<string>( StringComparer.OrdinalIgnoreCase );

        public static void addDataSource( String datasource ) {
            _Datasources.Add( datasource );
        }

        /// <summary>Call when the caller thinks a document needs to be checked In.Returns True if the document
        /// was closed.</summary>
        public static Boolean TrySaveEditSession( EditSession editSession,
                                                    Int64 itemNum,
                                                    Meldanix.Core.Data.IWOPIDataAccess da,
                                                    String datasource = null ) {
            // Only sessions with a positive cache item id can be saved; any other session returns
            // false at once.
            try {
                if( editSession.TempCacheItemId > 0 ) {
                    // The save runs as the session's own user, rebuilt from its user id and access
                    // token.
                    Session impSession = GetSession( editSession.UserId, editSession.AccessToken, datasource );

                    if( impSession != null ) {
                        Document toCheckIn = Document.FromID( impSession, itemNum );
                        if( toCheckIn != null ) {
                            //Get rendition -- the very least the application can do is append text.  An error will be thrown if this is not allowed.
                            //But, if PDF is configured for default DT.  This means we should have edit privs. Only hit server if version is Append Only.
                            Meldanix.ISecurityOverride security = impSession.Security;
                            List<DocumentPrivilege> privileges = new List<DocumentPrivilege>();
                            privileges.Add( DocumentPrivilege.DocumentDeleteAnnotation );
                            privileges.Add( DocumentPrivilege.DocumentCreateAnnotation );
                            Rendition render;
                            // The annotation privilege checks are overridden only for the
                            // rendition lookup inside this using block.
                            using( security.OverrideDocumentTypePrivilegeChecks( privileges ) ) {
                                render = toCheckIn.GetRenditionForRevision( toCheckIn.LatestRevisionID, toCheckIn.DefaultRenditionOfLatestRevision.ID );
                            }

                            CheckOutItemPersistent checkout;

                        // Without a checkout for the document, nothing is stored and the method
                        // returns false.
                        if( CheckOutItemPersistent.TryGetCheckOutItem( impSession, toCheckIn, out checkout ) ) {
                                // Revisable document types get a new revision; other types get
                                // their stored file overwritten.
                                if( toCheckIn.DocumentType.Options.Revisable ) {
                            Meldanix.Core.Wopi.WopiModule.StoreRevision( impSession, toCheckIn, render.FileExtension, checkout, da, editSession );
                                } else {
                                    Meldanix.Core.Wopi.WopiModule.StoreDocumentOverwrite( impSession, toCheckIn, render.FileExtension, checkout, da, editSession );
                                }

                                //Send Notification for each modification from users to main editor
                                if( Meldanix.Core.Wopi.WopiModule.CoAuthEnabled ) {
                                    // Every user row for the document is removed. Only users other
                                    // than the impersonated one also get a co-authoring audit
                                    // entry.
                                    foreach( UserXEditSession session1 in da.GetUserXEditSessions( toCheckIn.ID ) ) {
                                        if( session1.UserNum != impSession.User.ID ) {
                                            Meldanix.Core.Audit.LogTransactionItem.DocModModifiedInCoauth doccoauth = Core.Audit.AuditEntry.NewEntry<Core.Audit.LogTransactionItem.DocModModifiedInCoauth>( impSession.DataSourceName );
                                            doccoauth.UserID = session1.UserNum;
                                            doccoauth.Document = toCheckIn;
                                            doccoauth.Save();
                                        }

                                    da.RemoveUserXEditSession( session1 );
                                }
                            }

                            // True here means the cached content was handed to the store call, not
                            // that the edit-session record was removed.
                            return true;
                    }

                }
                        } else {
                            DiagnosticsLogger.WriteErrorMessage( "Could not retrieve session while trying to save expired edit session" );
                        }

                    } //if length > 0
            } catch( Exception e ) {
                // Exceptions are logged and reported as false, so callers treat them like any
                // other failed save.
                DiagnosticsLogger.WriteError( e );
            }

            return false;

        } //TrySaveEditSession()


        //---------------------------------------------------------------------------
        //This thread runs and cleans up old edit session records and temporary cache items
        //runs once every 5 minutes
        private static void cleanupTimer( Object state ) {
            try {
                foreach( String datasource in _Datasources ) {
                    Meldanix.Core.Data.IWOPIDataAccess da = global::Meldanix.Core.Data.WOPIDataAccessRegistry.Instance.GetService().Create( datasource );
                    EditSessionList sessions = da.GetEditSessions();
                    foreach( EditSession editSession in sessions ) {
                        // Only sessions whose expiry is strictly in the past are handled; the
                        // others are left alone until a later sweep.
                        if( retentionPeriodHasElapsed( DateTime.Now, editSession.ExpiryTime ) ) {
                            Int64 itemNum = editSession.ItemNum;
                            DiagnosticsLogger.WriteTraceMessage( "Expired edit session found for document: {0}", itemNum );

                            // Active or close-and-save sessions with cached changes get one save
                            // attempt. On success the record is left in place, and on failure it
                            // is marked EXPIRED rather than deleted.
                            if( editSession.TempCacheItemId > 0 && ( editSession.Status == EditSessionStatus.OPEN || editSession.Status == EditSessionStatus.WEBDAV ||
                                    editSession.Status == EditSessionStatus.CLOSEANDSAVE || editSession.Status == EditSessionStatus.CLOSEANDSAVENEWTAB
                                    ) ) {
                                if( EditSessionManager.TrySaveEditSession( editSession, itemNum, da, datasource ) ) {
                                    continue;
                                }
                                DiagnosticsLogger.WriteTraceMessage( "Document cannot be saved. Removing edit session for document: {0}", itemNum );
                                MarkEditSessionExpired( da, editSession, itemNum );
                                continue;
                            }

                            //Expired sessions that still hold changes are kept for another 24 hours
                            if( editSession.TempCacheItemId > 0 && editSession.Status == EditSessionStatus.EXPIRED ) {
                                if( !retentionPeriodHasElapsed( DateTime.Now, editSession.ExpiryTime.AddHours( 24 ) ) ) {
                                    continue;
                                }
                            }

                            if( editSession.TempCacheItemId > 0 ) {
                                TemporaryCache.RemoveFileFromCache( datasource, editSession.TempCacheItemId );
                            }

                            // User rows are removed here only when the session had a Guid.
                            if( Meldanix.StringUtils.IsNotNullOrEmpty( editSession.Guid ) ) {
                                da.RemoveCheckout( editSession.Guid );
                                da.RemoveUserXEditSessions( editSession.ItemNum );
                            }

                            da.RemoveEditSession( editSession );
                            DiagnosticsLogger.WriteWarning( "Edit Session for document: {0}, has expired and has been removed", itemNum );


                        }
                    }

                }

            } catch( Exception e ) {
                // A single try wraps the whole sweep, so an exception stops the remaining sessions
                // and data sources until the next tick.
                ErrorViewerWriter.Write( e, null, Microsoft.Extensions.Logging.LogLevel.Error );
            }
        }

        //---------------------------------------------------------------------------
        private static void MarkEditSessionExpired( Meldanix.Core.Data.IWOPIDataAccess da, EditSession editSession, Int64 itemNum ) {
            if( Meldanix.StringUtils.IsNotNullOrEmpty( editSession.Guid ) ) {
                da.RemoveCheckout( editSession.Guid );
                editSession.Guid = string.Empty;
            }

            editSession.Status = EditSessionStatus.EXPIRED;
            da.UpdateEditSession( editSession );

            DiagnosticsLogger.WriteWarning( "Edit Session for document: {0}, has expired but changes are present", itemNum );
        }

        //---------------------------------------------------------------------------

        private static Session GetSession( Int64 _userId, String _accessToken, String _datasource ) {
            try {
                AuthenticationProperties.AccessToken accessToken = new AuthenticationProperties.AccessToken();
                accessToken.Usernum = _userId;
                accessToken.UID = _accessToken;
                accessToken.TokenType = CoreAccessTokenType.Normal;
                accessToken.Product = CoreAccessTokenProduct.AAI;
                Session sessionImp = Session.Connect( new AuthenticationProperties() {
                    Token = accessToken,
                    Datasource = _datasource ?? ConfigurationManager.AppSettings.Get( "dmsdatasource" ),
                    SignedProperties = { ConsumeLicense = false }
                } );
                if( sessionImp != null ) {
                    return sessionImp;
                }

            } catch( Exception e ) {
                DiagnosticsLogger.WriteError( e );
            }

            return null;
        }

        //---------------------------------------------------------------------------
        static Boolean retentionPeriodHasElapsed( DateTime now, DateTime expiryDate ) {
            return ( now > expiryDate );
        }
    }
}
