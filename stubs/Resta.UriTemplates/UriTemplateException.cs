// Stand-in for Resta.UriTemplates.UriTemplateException (Resta.UriTemplates is not served).
using System;

namespace Resta.UriTemplates
{
    public class UriTemplateException : Exception
    {
        public UriTemplateException(string message) : base(message)
        {
        }
    }
}
