using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp;
    
namespace Meldanix.SMS.SDK
{
    /// <summary>
    /// Each helper returns the same request so calls can be chained.
    /// </summary>
    internal static class ExtensionMethods
    {
        private const string UNDEFINED = "undefined";

        ///<summary>Sends a RestSharp request as a PUT</summary>
        ///<param name="client">RestSharp client instance</param>
        ///<param name="request">RestSharp request instance</param>
        ///<returns>The response</returns>
        public static Task<IRestResponse> ExecutePutTaskAsync(this IRestClient client, IRestRequest request)
        {
            return client.ExecuteTaskAsync(request, CancellationToken.None, Method.PUT);
        }
        ///<summary>Sets the HTTP method for a RestSharp request</summary>
        ///<param name="request">RestSharp request instance</param>
        ///<param name="method">The HTTP method to set</param>
        ///<returns>RestSharp request instance</returns>
        public static IRestRequest SetMethod(this IRestRequest request, Method method)
        {
            request.Method = method;
            return request;
        }
        ///<summary>Sets the resource path for a RestSharp request</summary>
        ///<param name="request">RestSharp request instance</param>
        ///<param name="resource">The resource path to set</param>
        ///<returns>RestSharp request instance</returns>
        public static IRestRequest SetResource(this IRestRequest request, string resource)
        {
            request.Resource = resource;
            return request;
        }
        ///<summary>Sets the body for a RestSharp request</summary>
        ///<typeparam name="T">POCO used to generate body</typeparam>
        ///<param name="request">RestSharp request instance</param>
        ///<param name="body">Object representing values set to body</param>
        ///<returns>RestSharp request instance</returns>
        public static IRestRequest SetBodyParameter<T>(this IRestRequest request, T body)
        {
            // A null body adds no parameter at all, so the request goes out without a body instead
            // of with the JSON text "null".
            if(body is null)
                return request;
            // RestSharp sends a RequestBody parameter's value as the raw body, so the name is only
            // a placeholder; the object is serialized to JSON here.
            return request.AddParameter(UNDEFINED, JsonConvert.SerializeObject(body), ParameterType.RequestBody);
        }
        ///<summary>Sets the query string parameters for a RestSharp request</summary>
        ///<param name="request">RestSharp request instance</param>
        ///<param name="query">
        ///  <see cref="Dictionary{string,string}"/> used to generate query string
        ///</param>
        ///<returns>RestSharp request instance</returns>
        public static IRestRequest SetQueryParameters(this IRestRequest request, IEnumerable<KeyValuePair<string,string>> query)
        {
            // A null sequence throws here; an empty one leaves the request unchanged.
            foreach(var by in query)
                request.SetQueryParameter(by);
            return request;
        }
        ///<summary>Sets a query string parameter for a RestSharp request</summary>
        ///<param name="request">RestSharp request instance</param>
        ///<param name="query">
        ///  <see cref="KeyValuePair{TKey,TValue}"/> instance used to create query string parameter
        ///</param>
        ///<returns>RestSharp request instance</returns>
        public static IRestRequest SetQueryParameter(this IRestRequest request, KeyValuePair<string,string> query)
        {
            // A default pair has a null Key and null Value, so such an entry is skipped rather
            // than added as a null-named query parameter; a pair with only a null value still
            // matches nothing here and is added.
            if(!query.Equals(default(KeyValuePair<string,string>)))
                return request.AddParameter(query.Key, query.Value, ParameterType.QueryString);
            return request;
        }
    }
}
