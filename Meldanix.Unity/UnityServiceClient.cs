/*
 * Sends one request at a time to the service client, wrapping it in a request list that carries
 * the UI language and stamping it with the current authentication token. ServiceClient and
 * AuthenticationToken are set after construction, and both must be present before Execute runs.
 */
using System;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Unity
{
    internal class UnityServiceClient
    {
        internal event EventHandler SessionNotFoundHandler;

        public TranslationSettings TranslationSettings { get; }
        public AuthenticationToken AuthenticationToken { get; set; }
        public IServiceClient ServiceClient { get; set; }

        public UnityServiceClient( TranslationSettings translationSettings )
        {
            TranslationSettings = translationSettings;
        }

        public Request CreateRequest( string name )
        {
            // Requests without an explicit provider go to the Unity provider.
            return CreateRequest( "Unity", name );
        }

        public Request CreateRequest( string serviceProvider, string name )
        {
            return new Request()
            {
                ServiceProvider = serviceProvider,
                Name = name,
            };
        }

        public Response Execute( IRequest request )
        {
            if ( request == null ) throw ArgumentExceptions.ObjectNull( "request" );
            if ( ServiceClient == null ) throw new InvalidOperationException( "Cannot execute request without ServiceClient." );
            if ( AuthenticationToken == null ) throw new InvalidOperationException( "Cannot execute request without AuthenticationToken." );

            // Writes into the caller's request object, so the request keeps the token after the
            // call.
            request.AuthenticationToken = AuthenticationToken;

            RequestList requestList = new RequestList()
            {
                LanguageCodeUI = TranslationSettings.LanguageCode,
            };

            requestList.Add( request );

            ResponseList responseList = ServiceClient.Execute( requestList ) as ResponseList;
            // Exactly one response must come back for the single request sent; none or several
            // count as an invalid reply.
            if ( responseList == null || responseList.Count != 1 ) throw new InvalidOperationException( "A problem occurred while executing a request, an invalid response was returned." );

            Response response = responseList[0] as Response;

            if ( response.Error == null ) return response;

            // Subscribers run synchronously before the exception is thrown, so they see the lost
            // session first, and the exception is raised whatever they do.
            if ( response.Error.ErrorCode == "SESSION_NOT_FOUND" ) SessionNotFoundHandler?.Invoke( this, EventArgs.Empty );

            // Throw the correct type of UnityAPIException based on error code
            throw ServiceErrorUtility.CreateGeneralServiceException( response.Error );
        }
    }
}
