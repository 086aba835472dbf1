using System;
using System.Reflection;
using Meldanix.Common;
using Meldanix.Core.UnityAPI;

namespace Meldanix.Core.UnityAPI
{
    /// <summary>
    /// Class to execute an OnBase Unity Client event script.
    /// </summary>
    public class UnityClientEventHandler
    {
        /// <summary>
        /// The assembly is loaded from the executing directory, so the file must sit next to the
        /// running binaries.
        /// </summary>
        private const string ASSEMBLY = "Meldanix.Unity.Scripts.Engine.Core.dll";
        private const string CLASS = "Meldanix.Unity.Scripts.Engine.Core.UnityScriptCompatibilityServices";
        private const string METHOD = "ExecuteClientEvent";
        private const string UNITY_FORM_METHOD = "ExecuteUnityFormEvent";
        private const string SCAN_QUEUE_METHOD = "ExecuteScanQueueEvent";

        private static UnityClientEventHandler _instance;

        private readonly MethodInfo _unityClientEventHandler;
        private readonly MethodInfo _unityFormEventHandler;
        private readonly MethodInfo _scanQueueEventHandler;

        /// <summary>
        /// An instance of the Unity client event handler.
        /// </summary>
        public static UnityClientEventHandler Instance
        {
            get
            {
                // Not synchronized, so concurrent first calls can each load the assembly and build
                // an instance; the last assignment wins.
                if ( _instance == null )
                {
                    // GetType with true throws if the class is missing, so a wrong assembly fails
                    // here rather than later. The script engine is built into this assembly where it
                    // is no file of its own.
                    string path = FilePathUtils.CurrentExecutingDirectory + ASSEMBLY;
                    Type utils = ( System.IO.File.Exists( path ) ? Assembly.LoadFrom( path ) : typeof( UnityClientEventHandler ).Assembly ).GetType( CLASS, true );
                    // All three handlers must take exactly (Session, UnityClientEventArguments);
                    // GetMethod returns null on a signature mismatch and the later Invoke then
                    // throws.
                    _instance = new UnityClientEventHandler( utils.GetMethod( METHOD, new Type[] { typeof( Session ), typeof( UnityClientEventArguments ) } ), utils.GetMethod( UNITY_FORM_METHOD, new Type[] { typeof( Session ), typeof( UnityClientEventArguments ) } ), utils.GetMethod( SCAN_QUEUE_METHOD, new Type[] { typeof( Session ), typeof( UnityClientEventArguments ) } ) );
                }

                return _instance;
            }
        }

        private UnityClientEventHandler( MethodInfo unityClientEventHandler, MethodInfo unityFormEventHandler, MethodInfo scanQueueEventHandler )
        {
            _unityClientEventHandler = unityClientEventHandler;
            _unityFormEventHandler = unityFormEventHandler;
            _scanQueueEventHandler = scanQueueEventHandler;
        }

        /// <summary>
        /// Executes an OnBase Unity Client method within the Unity scripts engine assembly.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="args">The arguments that need to be executed</param>
        public void ExecuteClientEvent( Session session, UnityClientEventArguments args )
        {
            // Static method, so the target is null; exceptions from the script come back wrapped
            // in TargetInvocationException.
            _unityClientEventHandler.Invoke( null, new object[] { session, args } );
        }

        /// <summary>
        /// Executes a Unity Form event script that was configured in AppServer.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="args">The arguments that need to be executed</param>
        public void ExecuteUnityFormEvent( Session session, UnityClientEventArguments args )
        {
            // Same calling rules as ExecuteClientEvent.
            _unityFormEventHandler.Invoke( null, new object[] { session, args } );
        }

        /// <summary>
        /// Executes a Scan Queue event script event that was configured in AppServer.
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="args">The arguments that need to be executed</param>
        public void ExecuteScanQueueEvent( Session session, UnityClientEventArguments args )
        {
            // Same calling rules as ExecuteClientEvent.
            _scanQueueEventHandler.Invoke( null, new object[] { session, args } );
        }
    }
}
