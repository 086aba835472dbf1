/*
 * Reads and writes status evaluator rows and looks up status step names, running static queries
 * that are built once, each on a new data operation. Evaluators can be fetched by scan process,
 * source step, target step or ID, and the step lookups come back ordered by ordinal position. Step
 * names come from an IN query that is split into chunks when the ID list exceeds the batch
 * utilities' limit. The session given at construction is handed to session states through
 * OnSessionAttach.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Core.Batch.Routing;
using FenteLor;

namespace Meldanix.Core.Scanning.Data
{
  public class StatusEvaluatorDataAccess : DataAccessBase, IStatusEvaluatorDataAccess
  {

    #region Private Fields

  private readonly Session _session; 

  #endregion

    #region Constructor

    public StatusEvaluatorDataAccess(Session session)
      : base(session.DataSourceName)
    {
      _session = session;
    }

    #endregion

    #region Public Methods


    /// <summary>
    /// The query has no ordering clause, unlike the two step lookups, so rows arrive in database
    /// order.
    /// </summary>
    public IList<Evaluator> GetEvaluatorsByScanProcessID(long scanProcessID)
    {
      return _getEvaluatorsByScanProcessID.ExecuteListAs<DataObjectList<Evaluator>>(this.NewDataOperation(), scanProcessID);
    }

    public EvaluatorList GetEvaluatorsBySourceStepInOrder(long sourceStepID)
    {
      return _getEvaluatorBySourceStepIDInOrder.ExecuteListAs<EvaluatorList>(this.NewDataOperation(), sourceStepID);
    }

    /// <summary>
    /// Sorted by ordinal position like the source-step lookup, although the method name leaves out
    /// "InOrder".
    /// </summary>
    public EvaluatorList GetEvaluatorsByTargetStep(long targetStepID)
    {
      return _getEvaluatorByTargetStepIDInOrder.ExecuteListAs<EvaluatorList>(this.NewDataOperation(), targetStepID);
    }

    public Evaluator GetEvaluatorByID(long id)
    {
      return _getEvaluatorByID.ExecuteAs<Evaluator>(this.NewDataOperation(), id);
    }

    /// <summary>
    /// An empty array returns an empty dictionary without touching the database; targetIDs must not
    /// be null, since its Length is read first.
    /// </summary>
    public Dictionary<long, string> GetStatusStepNamesByEvaluatorTargets(long[] targetIDs)
    {
      Dictionary<long, string> statusNameLookup = new Dictionary<long, string>();

      if (targetIDs.Length > 0) //if not empty we try to get matching statusstep names
      {
        DataObjectList<statusstep> statusSteps = null;
        // Each chunk from BatchDataUtilities.Chunk is queried separately. The first result becomes
        // the list and later results are appended, so the merged list covers every chunk.
        if (targetIDs.Count() > BatchDataUtilities.InClauseLimit)
        {
          foreach (IEnumerable<long> chunk in BatchDataUtilities.Chunk(targetIDs))
          {
            if (statusSteps == null)
            {
              statusSteps = _getStatusStepNamesByTargetIDs.ExecuteList<statusstep>(this.NewDataOperation(), new InClauseList(chunk));
            }
            else
            {
              statusSteps.AddRange(_getStatusStepNamesByTargetIDs.ExecuteList<statusstep>(this.NewDataOperation(), new InClauseList(chunk)));
            }
          }
        }
        else
        {
          statusSteps = _getStatusStepNamesByTargetIDs.ExecuteList<statusstep>(this.NewDataOperation(), new InClauseList(targetIDs));
        }
     
        // The first row seen for a step number wins. A repeated step number would otherwise make
        // Dictionary.Add throw.
        foreach (statusstep ss in statusSteps)
        {
          if (!statusNameLookup.ContainsKey(ss.statusstepnum)) //we only want to add statusstepnum once to the dictionary
          {
            statusNameLookup.Add(ss.statusstepnum, ss.statusname);
          } 
        }
      }

      return statusNameLookup;
    


    }

    /// <summary>
    /// Works as an upsert. It counts rows that match ID, type, value ID and, if present, value,
    /// then updates when any match and inserts when none do. A change to type, value or value ID
    /// therefore takes the insert branch.
    /// </summary>
    public void SaveEvaluator(Evaluator evaluator)
    {
      WhereClause whereClause = new WhereClause();
      whereClause.Add(statusevaluator.Columns.EVALUATORNUM, evaluator.StatusEvaluatorID);
      whereClause.Add(statusevaluator.Columns.EVALUATORTYPE, evaluator.Type);
      // A null Value leaves the value column out of the match, so any stored value counts.
      if (evaluator.Value != null)
      {
        whereClause.Add(statusevaluator.Columns.EVALUATORVALUE, evaluator.Value);
      }
      whereClause.Add(statusevaluator.Columns.VALUENUM, evaluator.ValueID);

      if (this.NewDataOperation().SelectCount<Evaluator>(whereClause) > 0)
      {
        this.NewDataOperation().Update(evaluator);
      }
      else
      {
        this.NewDataOperation().Insert(evaluator);
      }
      
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Copies the constructor's session onto the state only when one was supplied.
    /// </summary>
    protected internal override void OnSessionAttach(ISessionState session)
    {
      if (_session != null)
      {
        session.SessionObject = _session;
      }
    }

    #endregion

    #region Private Fields


    /// <summary>
    /// Each .Value placeholder is filled by an argument passed when the query is executed.
    /// </summary>
    private static readonly IQuery _getEvaluatorsByScanProcessID  =
      Select.From<statusevaluator>()
        .Where.Column(statusevaluator.Columns.SCANPROCESSXSQNUM).Equals.Value
      .EndQuery;
    
    private static readonly IQuery _getEvaluatorBySourceStepIDInOrder = 
      Select.From<statusevaluator>()
      .Where.Column(statusevaluator.Columns.SOURCENODENUM).Equals.Value
      .OrderAscendingBy.Column(statusevaluator.Columns.ORDINALPOSITION)
      .EndQuery;

    private static readonly IQuery _getEvaluatorByTargetStepIDInOrder = 
      Select.From<statusevaluator>()
      .Where.Column(statusevaluator.Columns.TARGETNODENUM).Equals.Value
      .OrderAscendingBy.Column(statusevaluator.Columns.ORDINALPOSITION)
      .EndQuery;

    private static readonly IQuery _getEvaluatorByID  = 
      Select.From<statusevaluator>()
      .Where.Column(statusevaluator.Columns.EVALUATORNUM).Equals.Value
      .EndQuery;

    private static readonly IQuery _getStatusStepNamesByTargetIDs = 
      Select.From<statusstep>()
      .Where.Column(statusstep.Columns.STATUSSTEPNUM).In.Values
      .EndQuery;


    #endregion
  }
}
