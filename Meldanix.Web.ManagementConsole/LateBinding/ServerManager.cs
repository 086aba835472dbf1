using System;
using System.Reflection;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allows you to create a ServerManager object and use it to manage an
    /// installation of IIS running on the local machine or a remote machine. This
    /// class uses weak references to the Microsoft Web Administration library so that
    /// this application can run on an IIS 8 server and an IIS 10 server without needing
    /// a version-specific compilation.
    /// </summary>
    class ServerManager : LateBound, IDisposable
    {
        /// <summary>
        /// Creates a ServerManager object used to manage a local installation
        /// of IIS.
        /// </summary>
        public ServerManager() : this("localhost") { }

        /// <summary>
        /// Compared with "localhost" to choose between a local instance and a remote connection.
        /// </summary>
        private string _serverName = string.Empty;

        /// <summary>
        /// Creates a ServerManager object used to manage an installation of IIS
        /// running on a local or remote server.
        /// </summary>
        /// <param name="serverName">Name of the server you wish to manage</param>
        public ServerManager(string serverName)
        {
            // The name has to be set before the objects are loaded, since LoadMicrosoftObjects
            // reads it.
            _serverName = serverName;
            // The assembly has to be loaded before the objects, which resolve their type from it.
            LoadMicrosoftAssembly();
            LoadMicrosoftObjects();
        }

        /// <summary>
        /// Not used to resolve this type, since this constructor skips LoadType and sets the type
        /// itself.
        /// </summary>
        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.ServerManager";
            }
        }

        public Assembly MicrosoftAssembly
        {
            get
            {
                return _microsoftAssembly;
            }
        }

        /// <summary>
        /// Returns a ApplicationPoolCollection object.
        /// </summary>
        public ApplicationPoolCollection ApplicationPools
        {
            get
            {
                // A fresh wrapper over the live collection on every read.
                return new ApplicationPoolCollection(this, GetProperty<object>("ApplicationPools"));
            }
        }

        /// <summary>
        /// Returns a SiteCollection object.
        /// </summary>
        public SiteCollection Sites
        {
            get
            {
                // A fresh wrapper over the live site collection each time.
                return new SiteCollection(this, GetProperty<object>("Sites"));
            }
        }

        /// <summary>
        /// Returns a Configuration object that represents machine level configuration
        /// information in an XML format. Use this to manage configuration information.
        /// </summary>
        /// <returns>Configuration object</returns>
        public Configuration GetApplicationHostConfiguration()
        {
            return new Configuration(this, InvokeMethod("GetApplicationHostConfiguration"));
        }

        /// <summary>
        /// Returns a Configuration object that represents the configuration file
        /// for the specified web site. Use this to manage configuration information.
        /// </summary>
        /// <param name="siteName">Site name</param>
        /// <returns>Configuration object</returns>
        public Configuration GetWebConfiguration(String siteName)
        {
            return new Configuration(this, InvokeMethod("GetWebConfiguration", new object[] { siteName }));
        }

        /// <summary>
        /// Commit all changes AppHostConfig.
        /// </summary>
        public void CommitChanges()
        {
            // Commits with commit set to false, so this call does not recurse into itself.
            InvokeMethod("CommitChanges");
        }

        // Load the Microsoft.Web.Administration Assembly
        private void LoadMicrosoftAssembly()
        {
            // A strong name is given, so the load can be redirected to whatever version is
            // installed.
            _microsoftAssembly = System.Reflection.Assembly.Load("Microsoft.Web.Administration, Version=7.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
        }

        // Create the base Microsoft.Web.Administration objects
        private void LoadMicrosoftObjects()
        {
            // This is set directly, since the base constructor is bypassed.
            _lateBoundType = _microsoftAssembly.GetType("Microsoft.Web.Administration.ServerManager");

            // Only the exact word localhost, in any case, gives a local instance; a machine name
            // or an address goes through OpenRemote.
            if (_serverName.Equals("localhost", StringComparison.CurrentCultureIgnoreCase) == true)
            {
                // An empty member name with CreateInstance calls the parameterless constructor.
                _lateBoundObject = _lateBoundType.InvokeMember(string.Empty, BindingFlags.CreateInstance, null, null, new object[] { });
            }
            else
            {
                _lateBoundObject = OpenRemote(_serverName);
            }
        }

        private Object OpenRemote(string serverName)
        {
            // Calls the library's static OpenRemote with the server name.
            return InvokeStaticMethod("OpenRemote", new object[] { serverName });
        }

        public void Dispose()
        {
            // Only the wrapped library object is disposed, and only if it implements IDisposable.
            var disposable = _lateBoundObject as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }
    }
}
