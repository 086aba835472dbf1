using System;using System.Collections.Generic;using Meldanix.Data.Legacy;
    
    
namespace Meldanix.Core {
    
    
    //-------------------------------------------------------------------------------
    public class UserInfoList : DataObjectList<UserInfo> {
        UserInfoList _activeUsers = null;
        // This is used to synchronize operations on both this list and the _activeUsers list
        object _syncLock = new object();
    	
        //---------------------------------------------------------------------------
        public UserInfoList() {
        }
    
        //---------------------------------------------------------------------------
        public UserInfoList( List<UserInfo> users ) : base( users ){
        }
    
        //---------------------------------------------------------------------------
        public UserInfoList( IEnumerable<UserInfo> users ) : base( users ) {
        }
    
        internal object SyncLock {
            get {
                return _syncLock;
            }
        }

        //---------------------------------------------------------------------------
        public static UserInfoList GetUserInfoFromDatabase( System.String dataSourceName ) {
    		Core.Data.UserDataAccess userDataAccess = new Core.Data.UserDataAccess( dataSourceName );
            UserInfoList users = userDataAccess.GetAllUserInfoOrderByUserName();
            for( int i = users.Count - 1; i >= 0; i-- ) {
                if( User.UserSettings.IsSet( users[ i ].DataObject, User.UserSetting.DeletedUser ) ) {
                    users.RemoveAt( i );
            }
    
        }
            return users;
        }

        //---------------------------------------------------------------------------
        public static CachedUserInfoProvider GetCachedUserInfo( String dataSourceName ) {
            return Core.CachedUserInfoProvider.GetCachedUserInfo( dataSourceName );
            }
    
        //---------------------------------------------------------------------------
        public static UserInfoList FindUserByPartialValue( Session session,
            String partialName, Boolean onlyActive ) {
            UserInfoList allUsers = GetCachedUserInfo( session.DataSourceName ).GetAllowedUsers( session );
            Predicate<UserInfo> findDisplayName = delegate( UserInfo i ) {
                return i.DisplayName.StartsWith( partialName, true, System.Globalization.CultureInfo.InvariantCulture );
    };

            UserInfoList outputList = null;
            if( partialName.Length > 0 ) {
                outputList = new UserInfoList();
                outputList.AddRange( allUsers.FindAll( findDisplayName ) );
            }
            else {
                outputList = allUsers;
            }

            outputList.SortByDisplayName( session.DataSourceName );

            if( onlyActive ) {
                return outputList.ActiveUsers;
            }
            else {
                return outputList;
            }
        }

        public override void Add( UserInfo item ) {
            lock( _syncLock ) {
                // If the active list has been initialized, we need to make sure the active list is kept up to date.
                if( _activeUsers != null ) { 
                    UserInfoList tempActiveUsers = new UserInfoList();
                    if( !User.UserSettings.IsSet( item.DataObject, User.UserSetting.DeletedUser ) ) {
                        tempActiveUsers.AddRange( _activeUsers );
                        tempActiveUsers.Add( item );
                        tempActiveUsers.SortByDisplayName( item.DataSourceName );

                        // We ensure the new list is not null when we declare it, so this assignment
                        // is safe from nulls.  It is also done atomically.
                        System.Threading.Interlocked.Exchange( ref _activeUsers, tempActiveUsers );
                    }
                }
                base.Add( item ); 
            }
        }

        public override bool Remove( UserInfo item ) {
            lock( _syncLock ) {
                // If the active list has been initialized, we need to make sure the active list is kept up to date.
                if( _activeUsers != null ) {
                    UserInfoList tempActiveUsers = new UserInfoList();
                    tempActiveUsers.AddRange( _activeUsers );
                    tempActiveUsers.Remove( item );

                    // We ensure the new list is not null when we declare it, so this assignment
                    // is safe.  It is also done atomically.
                    System.Threading.Interlocked.Exchange( ref _activeUsers, tempActiveUsers );
                }
                return base.Remove( item ); 
            }
        }

        public void SortByDisplayName( System.String datasourcename ) {
            if ( SystemProperties.GetSystemProperties( datasourcename ).UseRealName ) {
                Sort( new RealNameComparer() );
            } else {
                base.SortByName();
            }
        }

        public void SortByEmailName( System.String datasourcename ) {
            if ( SystemProperties.GetSystemProperties( datasourcename ).UseRealNameForInternalMail ) {
                Sort( new RealNameComparer() );
            } else {
                base.SortByName();
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// The derived list of User's that are active
        /// </summary>
        public virtual UserInfoList ActiveUsers {
            get {
                if( _activeUsers == null ) {
                    lock( _syncLock ) {
                        // Once we get the lock, we need to make sure no-one else initialized the _activeUsers
                        if( _activeUsers == null ) {
            UserInfoList activeUsers = new UserInfoList();
                    foreach( UserInfo user in this ) {
                        if( !User.UserSettings.IsSet( user.DataObject, 
                            Core.User.UserSetting.DeletedUser ) && !User.UserSettings.IsSet( user.DataObject, Core.User.UserSetting.ServiceAccount ) ) {
                            activeUsers.Add( user );
                            }
                    }
            _activeUsers = activeUsers;
                        }
                }
                }
                return _activeUsers;
            }
        }
		
        private class RealNameComparer : IComparer<UserInfo> {
            public Int32 Compare( UserInfo x, UserInfo y ) {
                //If the real name is empty, will return blank...use the alternate Name property
                System.String xname = ( x.RealName.Length > 0 ? x.RealName : x.Name );
                System.String yname = ( y.RealName.Length > 0 ? y.RealName : y.Name );
                return xname.CompareTo( yname );
            }
        }
    }
}
