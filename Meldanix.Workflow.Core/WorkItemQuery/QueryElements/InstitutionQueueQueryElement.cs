using System;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery;
using ISession = Meldanix.ISession;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements
{
  /// <summary>
  /// Used when performing a queue query on a work queue that is an institution-based.
  /// </summary>
  /// <remarks>
  /// Joins keyitem54 to the query to filter on this queue's institution.  
  /// The institutionid is taken from the user of the session the query uses.
  /// </remarks>
  class InstitutionQueueQueryElement:CustomQueryElementBase, IEquatable<InstitutionQueueQueryElement>
  {
    /// <summary>
    /// The join below uses keyitem54's itemnum column and the where clause its keyvaluesmall
    /// column, so both must exist in this table.
    /// </summary>
    private const string _tableName = "dranerel.keyitem54";
    private const string _alias = "wfinst";
    private readonly ISession _session;
    private readonly IQueueQueryStrategy _queueQueryStrategy;

    /// <summary>
    /// Creates the query element.
    /// </summary>
    /// <param name="session">The session the query should use.</param>
    /// <param name="strategy">The strategy of the queuequery.</param>
    public InstitutionQueueQueryElement( ISession session, IQueueQueryStrategy strategy )
    {
      Guard.VerifyArgumentNotNull( session, "session" );
      Guard.VerifyArgumentNotNull( strategy, "strategy" );
      // The session is held rather than the institution id, so the id is read from the session's
      // user each time SQL, hash or equality is computed.
      _session = session;
      _queueQueryStrategy = strategy;
    }
    /// <summary>
    /// The alias of the table in the query.
    /// </summary>
    public override string Alias
    {
      get { return _alias; }
    }
    /// <summary>
    /// The name of the table being queried.
    /// </summary>
    public override string TableName
    {
      get { return _tableName; }
    }
    /// <summary>
    /// Whether to join this table to the main query on the work item table's item id column.
    /// </summary>
    public override bool JoinToPrimary
    {
      get
      {
        return true;
      }
    }
    /// <summary>
    /// Clone this object
    /// </summary>
    public override object Clone()
    {
      // A shallow copy shares the session and strategy with the original, which is fine because
      // both fields are read-only references.
      return MemberwiseClone() as InstitutionQueueQueryElement;
    }
    /// <summary>
    /// Returns a string representation of this element's join clause.
    /// </summary>
    /// <param name="queryState">The current state of the query so far.</param>
    /// <param name="desc">The description of the way this element joins to its primary.</param>
    /// <returns>True if the join was added to the query state, false if there is nothing to add to the string builder.</returns>
    public override bool GetFromClause( QueryGeneratorState queryState, QueryClauseDescription desc )
    {
      Guard.DoNotVerify( queryState );
      Guard.DoNotVerify( desc );
      // Registering the alias with the query state guards against the alias clashing with another
      // table already in the query.
      queryState.CheckTableAlias( _alias );
      // Joins on the main table's item id column as named by the strategy, so the same element
      // works with whichever main table the strategy uses.
      queryState.Builder.AppendFormat( "INNER JOIN {0} {1} ON ({1}.itemnum = {2}.{3})", _tableName, _alias, _queueQueryStrategy.MainTableInfo.TableAlias, _queueQueryStrategy.MainTableInfo.ItemIdColumnName );
      return true;
    }
    /// <summary>
    /// Returns a string representation of this element's where clauses.
    /// </summary>
    /// <param name="queryState">The current state of the query so far.</param>
    /// <param name="desc">The description of the way this element joins to its primary.</param>
    /// <returns>True if the where clause information was added to the query state, false if there is nothing to add to the string builder.</returns>
    public override bool GetWhereClause( QueryGeneratorState queryState, QueryClauseDescription desc )
    {
      Guard.DoNotVerify( queryState );
      Guard.DoNotVerify( desc );
      // The institution id is bound as a parameter rather than put into the SQL text, and this
      // placeholder must stay matched with the AddParameter call that follows.
      queryState.Builder.AppendFormat( "{0}.keyvaluesmall = ?", _alias );
      // The value comes from the current user at generation time, so the same element filters to
      // whichever institution that user belongs to.
      queryState.AddParameter( DataType.Integer, _session.User.InstitutionID );
      return true;
    }
    /// <summary>
    /// Returns a hashcode for this query element to use for equality checking and collection containment.
    /// </summary>
    public override int GetHashCode()
    {
      // Multiplication binds before XOR, so this is hash(strategy) XOR (hash(institution) * 29);
      // it agrees with Equals, which compares the same two values.
      return _queueQueryStrategy.GetHashCode() ^ _session.User.InstitutionID.GetHashCode() * 29;
    }
    /// <summary>
    /// Used for equality matching.
    /// </summary>
    /// <param name="obj">The object to test against.</param>
    /// <returns>True if the object is an InstitutionQueueQueryElement object that is equal to this one, false otherwise.</returns>
    public override bool Equals( object obj )
    {
      Guard.DoNotVerify( obj );
      return Equals<InstitutionQueueQueryElement>( obj, this );
    }
    /// <summary>
    /// Equality function used for restrictions.
    /// </summary>
    /// <param name="other">The other InstitutionQueueQueryElement to compare against.</param>
    /// <returns>True if the object is an InstitutionQueueQueryElement that is equal to this one, false otherwise.</returns>
    public bool Equals( InstitutionQueueQueryElement other )
    {
      Guard.DoNotVerify( other );
      // Two elements are equal when they have the same strategy and their users share an
      // institution, even when the sessions differ.
      if( _queueQueryStrategy.Equals( other._queueQueryStrategy ) && _session.User.InstitutionID == other._session.User.InstitutionID )
        return true;
      return false;
    }
  }
}
