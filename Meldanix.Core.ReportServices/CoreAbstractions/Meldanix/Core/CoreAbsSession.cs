/*
 * Wraps a core Session behind ICoreAbsSession and forwards its members to that session. The inner
 * Session is resolved once, at construction, through SafelyCastToSession. CoreAbsCoreUtility,
 * CoreAbsLockManager and CoreAbsLockableItem also call that static helper to turn an accepted
 * ISession into the core Session. No value is cached on the wrapper. Each getter reads the inner
 * session when it is called, and the two setters write through to it.
 */
using Meldanix.Keywords;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	public class CoreAbsSession : ICoreAbsSession
	{
		internal Session InnerSession { get; }

		/// <summary>
		/// Accepts either a concrete Session or this wrapper. Any other ISession throws
		/// ArgumentException.
		/// </summary>
		public static Session SafelyCastToSession(ISession session)
		{
			// A null session gives null from both `as` casts. It therefore falls through both
			// checks and ends in the ArgumentException, not a NullReferenceException.
			var realSession = session as Session;
			if (realSession != null)
			{
				return realSession;
			}

			// Unwraps a CoreAbsSession so that wrapping an already wrapped session still yields
			// the inner Session.
			CoreAbsSession outerSession = session as CoreAbsSession;
			if (outerSession != null)
			{
				return outerSession.InnerSession;
			}

			throw new System.ArgumentException("Tried to use an ISession that was neither a Session nor a CoreAbsSession.", "session");
		}

		public CoreAbsSession(ISession session)
		{
			// InnerSession is set only here and never reassigned. Every member below therefore
			// reads the same core Session for the wrapper's whole lifetime.
			InnerSession = SafelyCastToSession(session);
		}

		public ICoreAbsServerCache Cache
		{
			// Each access creates a new adapter over the session's cache.
			get { return new CoreAbsServerCache(InnerSession.Cache); }
		}

		public long SessionID
		{
			get { return InnerSession.SessionID; }
		}
		public string ID
		{
			get { return InnerSession.ID; }
		}
		public string DataSourceName
		{
			get { return InnerSession.DataSourceName; }
		}
		public long UserID
		{
			// Some members are reached through an ISession cast because Session exposes them only
			// as explicit interface implementations.
			get { return ((ISession)InnerSession).UserID; }
		}
		public IUser User
		{
			get { return InnerSession.User; }
		}
        public global::Meldanix.IDataSource DataSource
        {
            get { return ((ISession)InnerSession).DataSource; }
        }
		public ISecurityManager SecurityManager
		{
			get { return ((ISession)InnerSession).SecurityManager; }
		}
		public ICoreContext Context
		{
			get { return InnerSession.Context; }
		}
		public IPrivilegeProvider PrivilegeProvider
		{
			get { return InnerSession.PrivilegeProvider; }
		}
		public ICurrencyFormatProvider CurrencyFormatProvider
		{
			get { return InnerSession.CurrencyFormatProvider; }
		}
		public string DateTimeFormat
		{
			get { return InnerSession.DateTimeFormat; }
		}
		public ISecurityOverride Security
		{
			get { return InnerSession.Security; }
		}

		public bool HasPermission(ClientPrivilege privilege)
		{
			return InnerSession.HasPermission(privilege);
		}
		public bool HasPermission(ConfigurationRight privilege)
		{
			return InnerSession.HasPermission(privilege);
		}

		public bool IsClientPrivilegeOverridden(ClientPrivilege privilege)
		{
			return ((ISession)InnerSession).IsClientPrivilegeOverridden(privilege);
		}
		public T EncryptValueIfNecessary<T>(T unencryptedValue, IKeywordType keywordType, KeywordEncryption encryptionMode)
		{
			return ((ISession)InnerSession).EncryptValueIfNecessary<T>(unencryptedValue, keywordType, encryptionMode);
		}
		public bool DisconnectIfRevoked()
		{
			return ((ISession)InnerSession).DisconnectIfRevoked();
		}
		/// <summary>
		/// Two SessionID members exist. The public one returns the Session's long value, while this
		/// explicit ISession member returns the interface's string form. Which one a caller gets
		/// depends on whether it holds this object as CoreAbsSession or as ISession.
		/// </summary>
		string ISession.SessionID
		{
			get { return ((ISession)InnerSession).SessionID; }
		}
		public string Username
		{
			get { return InnerSession.Username; }
		}
		public string[] CollectionSpecifierList
		{
			get { return InnerSession.CollectionSpecifierList; }
		}
		public System.Globalization.CultureInfo CurrentCultureInfo
		{
			get { return InnerSession.CurrentCultureInfo; }
			// The value is written onto the inner Session itself, so anything else holding that
			// Session sees the new culture.
			set { InnerSession.CurrentCultureInfo = value; }
		}
		public global::Meldanix.ISessionCredentialsProvider CredentialsProvider
		{
			get { return InnerSession.CredentialsProvider; }
		}
		public object VarcharEncodingCodePage
		{
			get { return InnerSession.VarcharEncodingCodePage; }
			set { InnerSession.VarcharEncodingCodePage = value; }
		}
	}
}
