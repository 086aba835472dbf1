/*
 * Reports the work item property names that this save-as-document action's configuration refers
 * to. Names are gathered in this order: the document handle property, each keyword whose value
 * comes from a property, the extracted document property and the file extension property. Blank
 * names are left out.
 */
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SaveAsDocument
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService( ConfigurationModule module ) : base( module ) { }

		public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
		{
			var retVal = new List<string>( );

			string docHandleProperty;
			if( configuration.TryGetValue( "DocHandleProperty", out docHandleProperty )
				&& !string.IsNullOrWhiteSpace( docHandleProperty ) )
			{
				retVal.Add( docHandleProperty );
			}

			long keywordCount = 0;
			// The count sets how many indexed keyword entries are scanned; a count of zero or less
			// skips the loop.
			configuration.TryGetValue( "AddKeywordCount", out keywordCount );
			for( var i = 0; i < keywordCount; i++ )
			{
				// Each index i maps to a pair of keys; for example, i = 1 gives
				// KeywordValueSource$1 and AddKeywordValue$1. The value key is read as a property
				// name only when the source is Property.
				var keywordValueSourceKey = string.Format( "{0}{1}", "KeywordValueSource$", i );
				long keywordValueSource = 0;
				if( configuration.TryGetValue( keywordValueSourceKey, out keywordValueSource )
					&& keywordValueSource == (long) KeyValueSource.Property )
				{
					docHandleProperty = string.Format( "{0}{1}", "AddKeywordValue$", i );
					string propNameOfKeyword;

					// If there is no property configured then don't add it to the set of metadata property names to return
					if( configuration.TryGetValue( docHandleProperty, out propNameOfKeyword ) )
					{
						if( Meldanix.StringUtils.IsNotNullOrEmpty( propNameOfKeyword ) )
						{
							retVal.Add( propNameOfKeyword );
						}
					}
				}
			}

			string extractedDocumentPropValue = string.Empty;
			if( configuration.TryGetValue( "extractedDocumentPropValue", out extractedDocumentPropValue )
			&& !string.IsNullOrWhiteSpace( extractedDocumentPropValue ) )
			{
				retVal.Add( extractedDocumentPropValue );
			}

			string newExtProp = string.Empty;
			if( configuration.TryGetValue( "fileExtProp", out newExtProp ) &&
				!string.IsNullOrWhiteSpace( newExtProp ) )
			{
				retVal.Add( newExtProp );
			}

			return retVal;
		}
	}
}
