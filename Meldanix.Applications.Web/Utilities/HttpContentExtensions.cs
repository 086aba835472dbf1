using System.Net.Http;
using Newtonsoft.Json;

namespace Meldanix.Applications.Web.Utilities
{
  /// <summary>
  /// Extension methods for HttpContent class.
  /// </summary>
  public static class HttpContentExtensions
  {
    /// <summary>
    /// Converts the HttpContent into an object specified.
    /// </summary>
    /// <typeparam name="T">The type of the object that the content is read into.</typeparam>
    /// <param name="content">The content of the message.</param>
    /// <returns>The deserialized object.</returns>
    public static T ReadAsJsonAsync<T>(this HttpContent content)
    {
      // Blocks on .Result. In a context with a synchronization context this can deadlock, and
      // failures arrive wrapped in AggregateException.
      string jsonString = content.ReadAsStringAsync().Result;

      // Empty or "null" JSON gives default(T).
      return JsonConvert.DeserializeObject<T>(jsonString);
    }
  }
}
