/*
 * Repository error with an optional offending key; HttpExceptionHandler answers it with 400 Bad
 * Request.
 */
namespace Meldanix.OWIN.Core.Diagnostics
{
    public class KeyValueException : RepositoryException
    {
        public string Key { get; private set; }

        public KeyValueException(string message) : base(message)
        {
        }

        public KeyValueException(string message, string key) : base(message)
        {
            this.Key = key;
        }
    }
}
