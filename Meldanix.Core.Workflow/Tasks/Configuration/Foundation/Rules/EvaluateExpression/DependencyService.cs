/*
 * Scans the evaluate-expression rule's expression text for tokens that refer to other
 * configuration. Both public methods run the same regular expression: "%K" followed by five or
 * more digits becomes a keyword type ItemID, and "%V" followed by word characters becomes a
 * property name. The pattern string is built on first use and cached in a static field shared by
 * every instance. A missing, empty or whitespace expression yields no dependencies.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.EvaluateExpression
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService( ConfigurationModule module )
            : base( module )
        {

        }

        /// <summary>
        /// Example: "%K00123 &gt; 0" gives one match "%K00123"; its digits parse to 123, giving
        /// ItemID(KeywordType, 123). A digit run too long for a long fails TryParse and is skipped.
        /// </summary>
        public override Task<IEnumerable<ItemID>> GetDependenciesAsync( IRepository repository, Meldanix.Workflow.Tasks.ITaskConfiguration configuration, CancellationToken cancellation )
        {
            List<ItemID> ids = new List<ItemID>();

            string expression;
            if( configuration.TryGetValue( "Expression", out expression ) && !string.IsNullOrWhiteSpace( expression ) )
            {
                // Each match is limited to one second; going over throws
                // RegexMatchTimeoutException while the matches are enumerated.
                Regex ex = new Regex( GetRegExprString(), RegexOptions.None, TimeSpan.FromSeconds( 1 ) );
                foreach( Match match in ex.Matches( expression ) )
                {
                    long keywordTypeId;
                    if( match.Value.Length > 2 && match.Value.StartsWith( "%K" ) && long.TryParse( match.Value.Substring( 2 ), out keywordTypeId ) )
                    {
                        ids.Add( new ItemID( RepositoryItemType.KeywordType, keywordTypeId ) );
                    }
                }
            }

            return Task.FromResult( ( IEnumerable<ItemID> ) ids );
        }

        // The data model for this task uses properties to store most type metadata and property information.
        // This means that we need to look into the expression string for property names to track down the dependencies
        public override IEnumerable<string> GetPropertyNames( Meldanix.Workflow.Tasks.ITaskConfiguration configuration )
        {
            string expression;
            if( configuration.TryGetValue( "Expression", out expression ) && !string.IsNullOrWhiteSpace( expression ) )
            {
                Regex ex = new Regex( GetRegExprString(), RegexOptions.None, TimeSpan.FromSeconds( 1 ) );
                foreach( Match match in ex.Matches( expression ) )
                {
                    // A bare "%V" matches with no word characters, has length 2 and is skipped;
                    // "%VTotal" yields "Total". Names are produced lazily as the caller
                    // enumerates.
                    if( match.Value.Length > 2 && match.Value.StartsWith( "%V" ) )
                    {
                        yield return match.Value.Substring( 2 );
                    }
                }
            }
        }

        private string GetRegExprString()
        {
            // Double-checked locking: the unlocked test skips the lock once the pattern is cached,
            // and the second test inside stops a waiting thread from building it again.
            if( String.IsNullOrEmpty( _regExprString ) )
            {
                lock( _slock )
                {
                    if( String.IsNullOrEmpty( _regExprString ) )
                    {
                        System.Text.StringBuilder builder = new System.Text.StringBuilder();

                        //Match on Keywords
                        builder.Append( @"%K\d{5,}|" );

                        //Match on Property
                        builder.Append( @"%V(\w)*" );

                        _regExprString = builder.ToString();
                    }
                }
            }

            return _regExprString;
        }

        private static object _slock = new object();
        private static string _regExprString;
    }
}
