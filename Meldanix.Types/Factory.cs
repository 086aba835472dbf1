/*
 * Factory maps a public Meldanix interface type to a new instance of its concrete class in this
 * assembly, so callers can build requests, responses, tokens, elements, keywords, query records,
 * streamed files and a SOAP client through IFactory alone.
 */
using System;

namespace Meldanix.Types
{
    public class Factory : Meldanix.Public.IFactory
    {
        public Object CreateObject(Type type)
        {
            Object obj = null;

            // Matching uses exact Type equality, so a concrete class, a derived interface or any
            // unlisted type falls through to the exception at the end.
            if (type == typeof(Meldanix.Public.IRequest))
            {
                obj = new Request();
            }
            else if (type == typeof(Meldanix.Public.IRequestList))
            {
                obj = new RequestList();
            }
            else if (type == typeof(Meldanix.Public.IResponse))
            {
                obj = new Response();
            }
            else if (type == typeof(Meldanix.Public.IResponseList))
            {
                obj = new ResponseList();
            }
            else if (type == typeof(Meldanix.Public.IAuthenticationToken))
            {
                obj = new AuthenticationToken();
            }
            else if (type == typeof(Meldanix.Public.IQueryToken))
            {
                obj = new QueryToken();
            }
            else if (type == typeof(Meldanix.Public.IArchivalToken))
            {
                obj = new ArchivalToken();
            }
            else if (type == typeof(Meldanix.Public.IElement))
            {
                obj = new Element();
            }
            else if (type == typeof(Meldanix.Public.IElementList))
            {
                obj = new ElementList();
            }
            else if (type == typeof(Meldanix.Public.IKeyword))
            {
                obj = new Keyword();
            }
            else if (type == typeof(Meldanix.Public.IKeywordRecord))
            {
                obj = new KeywordRecord();
            }
            else if (type == typeof(Meldanix.Public.ISoapServiceClient))
            {
                obj = new Meldanix.Types.InternalMeldanixTypesSoapServiceClient();
            }
            else if(type == typeof(Meldanix.Public.IQueryKeyword))
            {
                obj = new Meldanix.Types.QueryKeyword();
            }
            else if(type == typeof(Meldanix.Public.IQueryRecord))
            {
                obj = new Meldanix.Types.QueryRecord();
            }
            else if (type == typeof(Meldanix.Public.IStreamedFileList))
            {
                obj = new Meldanix.Types.StreamedFileList();
            }
            else if (type == typeof(Meldanix.Public.IStreamedFile))
            {
                obj = new Meldanix.Types.StreamedFile();
            }
            else
            {
                // The exception is a plain System.Exception, so callers must catch Exception to
                // handle an unsupported type.
                throw new Exception(String.Format("Object of type {0} either does not exist or is not externally creatable.", type.Name));
            }

            return obj;
        }
    }
}
