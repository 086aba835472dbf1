using System;
using Meldanix;
using Meldanix.Core;
using Meldanix.Core.Security;

namespace Meldanix.Services
{
	///<summary>
	///Base class to all service classes.
	///</summary>
	public abstract class ServiceClassBase : ServiceClassSkeleton
	{
		private object syncLock = new object();
		private ServiceClassCache _cache;

		///<summary>
		///Creates a service class.
		///</summary>
		public ServiceClassBase()
		{
			_cache = new ServiceClassCache(this);
		}

		public override void OnException(ServiceClassExceptionArgs e)
		{
			if (e.Exception is System.Runtime.InteropServices.COMException)
			{
				System.Runtime.InteropServices.COMException ce =
					(e.Exception as System.Runtime.InteropServices.COMException);
				Types.Response response = e.Response;
				Types.ServiceError serviceError = CoreUtility.CreateServiceErrorFromCOMException(ce);
				response.Error = Types.InformationDisclosureUtility.GenerateSafeServiceError(
					serviceError, response.Guid, System.Diagnostics.TraceLevel.Verbose);
			}
			else
			{
				base.OnException(e);
			}
		}

		protected void ValidateLicense(Types.Request r)
		{
			throw new NotImplementedException("Method not implemented.  WorkerMethodClass currently implements this functionality.");
		}

		///<summary>
		///Provides a mechanism to share information between service method invocations.
		///</summary>
		protected ServiceClassCache Cache
		{
			get { return _cache; }
		}

		/// <summary>
		/// return a valid session for the provided credentials,
		///  returns null if session is invalid
		///  throws exception for invalid attempts
		/// </summary>
		protected Session Session
		{
			get
			{
				var session = ServiceMethodContext.Current.Authenticator.Authenticate(true) as Session;
				if (session == null)
				{
					throw new InvalidOperationException("GetCredentials returned an object that was not a Session");
				}
				return session;

			}
		}

		/// <summary>
		/// Returns true if there's a session for this thread to get (via Session)
		/// </summary>
		protected bool HasSession
		{
			get
			{
				//if this isn't an AuthenticationContext than the Session getter would have thrown an exception if there's no session
				var authContext = ServiceMethodContext.Current.AuthenticationContext as AuthenticationContext;
				return authContext != null && authContext.HasSession;
			}
		}

		///<summary>
		///Provides the active core session or null.
		///</summary>
		protected CoreAccessToken CoreAccessToken
		{
			get
			{
				CoreAccessToken token = null;
				Session.Cache.TryGetItem(CacheKey.CoreAccessToken, out token);
				return token;
			}
		}

		/// <summary>
		/// Obsolete, please use EnsureClientPrivilegeAndSession
		/// </summary>
		public void EnsureValidSession()
		{
			if (Session == null)
				throw new Exception("Invalid session");
		}

		/// <summary>
		/// verifies that the user has the passed client privilege
		/// </summary>
		public void EnsureClientPrivilegeAndSession(ClientPrivilege clientPrivilege)
		{
			EnsureValidSession();
			if (!User.AccessPermissions(Session, clientPrivilege))
				throw new Exception("User does not have the necessary client privilege.");
		}
	}

	///<summary>
	///Provides a cache to share information between service methods.
	///</summary>
    ///<remarks>
	///Caches do not provide synchronized access.  Since sharing
	///information between invocations should typically be considered
	///"static", we think this is acceptable.
    ///</remarks>
	public class ServiceClassCache
	{
		private Type _type;

		private ServiceClassCache() { }

		///<summary>
		///Constructs a <see cref="ServiceClassCache"/>.
		///</summary>
		///<param name="w">Service Class.</param>
		public ServiceClassCache(ServiceClassBase w)
		{
			_type = w.GetType();
		}

		///<summary>
		///Gets/sets an item in the Cache.
		///</summary>
		///<returns>The value of the key.  <lang>null</lang> if the key not found.</returns>
		public object this[string key]
		{
			get { return Cache.Current.GetItem(_type, key); }
			set { Cache.Current.SetItem(_type, key, value); }
		}

		///<summary>
		///Gets/sets a scope item in the Cache.
		///</summary>
		///<returns>The value of the key.  <lang>null</lang> if the key not found.</returns>
		public object this[string key, Cache.CacheScope scope]
		{
			get { return Cache.Current.GetItem(_type, key, scope); }
			set { Cache.Current.SetItem(_type, key, value, scope); }
		}
	}
}
