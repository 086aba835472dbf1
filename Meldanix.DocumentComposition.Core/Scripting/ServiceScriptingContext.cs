/*
 * Holds what a composition script sees about its request: the session ID plus an optional source
 * document, WorkView object and XML.
 */
using System.Runtime.InteropServices;
using Meldanix.DocumentComposition.Scripting;

namespace Meldanix.DocumentComposition.Core.Scripting
{
	[ComVisible(true)]
	public class ServiceScriptingContext : IServiceScriptingContext
	{
		private string _sessionID;
		private DocumentContext _documentContext;
		private ObjectContext _objectContext;
		private string _xml;

		public string SessionID => this._sessionID;
		public object SourceDocument
		{
			get => this._documentContext;
			internal set
			{
				// Any value that is not a DocumentContext, null included, is ignored, so a source
				// that has been set cannot be cleared through this setter.
				DocumentContext docCtx = value as DocumentContext;
				if (docCtx != null)
				{
					this._documentContext = docCtx;
				}
			}
		}
		public object SourceObject
		{
			get => this._objectContext;
			internal set
			{
				ObjectContext objCtx = value as ObjectContext;
				if (objCtx != null)
				{
					this._objectContext = objCtx;
				}
			}
		}
		public string SourceXml
		{
			get => this._xml;
			internal set => this._xml = value;
		}

		public ServiceScriptingContext(string sessionID)
		{
			this._sessionID = sessionID;
		}
	}
}
