/*
 * Writes a pair of profile messages around a database query through a ProfileWriter in the "db"
 * category at Debug level, and each message carries the SQL text and a Direction field. BeginQuery
 * and then EndQuery are called on the same instance.
 */
using System;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Data.Legacy
{
    /// <summary>
	/// This is obsolete.  Please use the ILoggerExtension methods instead.
    /// </summary>
    [Obsolete("QueryProfile will be deprecated in favor of the ILoggerExtension methods")]
    public class QueryProfile
    {
        private readonly string _sql;
        private readonly ProfileWriter _writer = new ProfileWriter("db", LogLevel.Debug);

        [Obsolete("QueryProfile will be deprecated in favor of the ILoggerExtension methods")]
        public QueryProfile( string sql )
        {
            _sql = sql;
        }

        [Obsolete("QueryProfile will be deprecated in favor of the ILoggerExtension methods")]
        public void BeginQuery()
        {
            IMessage diagInfo = BuildDiagInfoMessage( "In" );
            _writer.Begin( diagInfo );
        }

        [Obsolete("QueryProfile will be deprecated in favor of the ILoggerExtension methods")]
        public void EndQuery()
        {
            IMessage diagInfo = BuildDiagInfoMessage( "Out" );
            _writer.End( diagInfo );
        }

        private IMessage BuildDiagInfoMessage( string direction )
        {
            // The text given here is replaced by the SQL on the next line, and the Direction value
            // "In" or "Out" shows which of the two calls built the message.
            MessageObject info = _writer.CreateBasicMessage( string.Empty, LogLevel.None );
            info.Message = _sql;
            info["Direction"] = direction;
            return info;
        }
    }
}
