using Meldanix.Core.ServiceHandlers.Enumerations;
using System;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Stores Client Configuration
    /// Parameters are used to instantiate new clients by forming initial client request urls
    /// </summary>
    [Serializable]
    public struct ClientInstanceConfig
    {
        // If the client is a view only client or an edit client
        public bool ViewOnlyMode;

        // A file type that the caller specifies that the new client will try to convert documents to when executed through a client service
        public FileTypes? ConversionFileType;
        
        // The context that the client will be executed with
        public Contexts Context;
    }
}
