namespace Meldanix.Core
{
  using System.Collections.Generic;
  using Meldanix.Data;
  using Meldanix.Data.Legacy;
  using Meldanix.Data.StaticQuery;
  using FenteLor;
  
  /// <summary>
  /// Data acess object for Document Markups.
  /// </summary>
  internal class MarkupDataAccess : DataAccessBase, IMarkupDataAccess
  {
    private Session _session;

    /// <summary>
    /// Initializes a new instance of the MarkupDataAccess class.
    /// </summary>
    /// <param name="session">Session instance used to connect to the datasource.</param>
    internal MarkupDataAccess(Session session)
      : base(session.DataSourceName)
    {
      _session = session;
    }

    /// <summary>
    /// Retrieves the markup with the specified unique identifier.
    /// </summary>
    /// <param name="markupId">Identifier for the markup.</param>
    /// <returns>A markup data object for the given markup ID.</returns>
    public AggregateDataObject GetMarkup(long markupId)
    {
      return markupQuery.Execute(this.NewDataOperation(), markupId);
    }

    /// <summary>
    /// Retrieves the markups for the specified document.
    /// </summary>
    /// <param name="ID">Identifier for the document.</param>
    /// <returns>Markup data object for the given document ID.</returns>
    public IEnumerable<AggregateDataObject> GetMarkups(long ID)
    {
      return markupsQuery.ExecuteList(this.NewDataOperation(), ID);
    }

    /// <summary>
    /// Retrieves the number of markups for the specified document.
    /// </summary>
    /// <param name="documentID">Identifier for the document.</param>
    /// <returns>Count of markup for the specified document.</returns>
    public long GetNumberOfMarkups(long documentID)
    {
      JoinTable joinTableMarkupItem = new JoinTable(typeof(markupitem));
      JoinTable joinTableItemData = new JoinTable(typeof(itemdata));
      Join joinMarkupItem =
          new Join(joinTableMarkupItem, joinTableItemData, JoinType.Inner);
      // A markup is itself an item: its MARKUPITEMNUM joins to the itemdata row, so markups
      // without an itemdata row are not counted.
      joinMarkupItem.Condition.Add(joinTableMarkupItem[markupitem.Columns.MARKUPITEMNUM], joinTableItemData[itemdata.Columns.ITEMNUM]);
      joinMarkupItem.AddSelectColumns(joinTableMarkupItem.Columns);

      JoinWhereClause whereMarkupItem = new JoinWhereClause();
      // ITEMNUM on markupitem is the annotated document, not the markup's own item.
      whereMarkupItem.Add(joinTableMarkupItem[markupitem.Columns.ITEMNUM], documentID);
      return this.NewDataOperation().SelectCount(joinMarkupItem, whereMarkupItem);
    }

    /// <summary>
    /// Retrieves numbers of markups for a document's revision.
    /// </summary>
    /// <param name="documentID">Identifier for the document.</param>
    /// <param name="revisionID">Identifier for the doc's revision.</param>
    /// <returns>Number of markups for the document's revision.</returns>
    public long GetNumberOfMarkupsForRevision(long documentID, long revisionID)
    {
      JoinTable joinTableMarkupItem = new JoinTable(typeof(markupitem));
      JoinTable joinTableItemData = new JoinTable(typeof(itemdata));
      Join joinMarkupItem =
          new Join(joinTableMarkupItem, joinTableItemData, JoinType.Inner);
      joinMarkupItem.Condition.Add(joinTableMarkupItem[markupitem.Columns.MARKUPITEMNUM], joinTableItemData[itemdata.Columns.ITEMNUM]);
      joinMarkupItem.AddSelectColumns(joinTableMarkupItem.Columns);

      JoinWhereClause whereMarkupItem = new JoinWhereClause();
      whereMarkupItem.Add(joinTableMarkupItem[markupitem.Columns.ITEMNUM], documentID);
      // A markup applies to every revision from MINDOCREV through MAXDOCREV inclusive; with
      // MINDOCREV 2 and MAXDOCREV 5 it counts for revisions 2 to 5.
      whereMarkupItem.Add(joinTableMarkupItem[markupitem.Columns.MINDOCREV], revisionID, Operator.LessThanOrEqual);
      whereMarkupItem.Add(joinTableMarkupItem[markupitem.Columns.MAXDOCREV], revisionID, Operator.GreaterThanOrEqual);

      return this.NewDataOperation().SelectCount(joinMarkupItem, whereMarkupItem);
    }

    /// <summary>
    /// Retrieves a new markup data object.
    /// </summary>
    /// <param name="docID">Identifier for the document.</param>
    /// <param name="pageID">Identifier for the page number.</param>
    /// <param name="layerID">Identifier for the layer.</param>
    /// <returns>Markup data object.</returns>
    public markupitem NewMarkupCheck(long docID, long pageID, long layerID)
    {
      // The parameter named layerID is matched against SEQNUM, the markup's position on the page.
      return chkMarkupQuery.Execute<markupitem>(this.NewDataOperation(), docID, pageID, layerID);
    }

    /// <summary>
    /// Retrieves a new markup data object.
    /// </summary>
    /// <param name="docId">Identifier for the document.</param>
    /// <param name="pageID">Identifier for the page number.</param>
    /// <param name="layerID">Identifier for the layer.</param>
    /// <param name="revisionID">Identifier for the revision.</param>
    /// <param name="userID">Identifier for the user.</param>
    /// <returns>Markup data object.</returns>
    public markupitem NewMarkupCheck(long docId, long pageID, long layerID, long revisionID, long userID)
    {
      // Returns null when no row matches, and only matches markups whose first revision equals
      // revisionID exactly and whose itemdata belongs to userID.
      AggregateDataObject independentMarkupCheck = 
        chkMarkupQueryPerRevisionIdAndUserId.Execute(this.NewDataOperation(), docId, pageID, layerID, revisionID, userID);

      markupitem markup = null;
      if (independentMarkupCheck != null)
      {
        markup = independentMarkupCheck.GetDataObject<markupitem>(null);
      }

      return markup;
    }

    /// <summary>
    /// Removes a specified Markup from the system.
    /// </summary>
    /// <param name="mi">Markup to be removed.</param>
    public void DeleteMarkup(markupitem mi)
    {
      using (TransactionScope ts = this.ObtainTransactionScope())
      {
        // The delete and the renumbering share one transaction, so a failure in either leaves the
        // page's sequence numbers untouched; the commit must stay after both calls.
        _deleteMarkup.Execute(this.NewDataOperation(), mi.itemnum, mi.itempagenum, mi.seqnum);
        // Closes the gap left by the removed markup: every later markup on the same page moves
        // down by one, so sequence numbers 1,2,3,4 become 1,2,3 after deleting 2.
        _updateMarkup.Execute(this.NewDataOperation(), mi.itemnum, mi.itempagenum, mi.seqnum);
        ts.Commit();
      }
    }

    /// <summary>
    /// Removes a specified Markup from the system.
    /// </summary>
    /// <param name="documentID">Identifier of the document associated to the markup.</param>
    /// <param name="markupDocumentID">Identifier of the markup.</param>
    public void DeleteMarkup(long documentID, long markupDocumentID)
    {
      // Deletes only the markupitem row; the sequence numbers of the remaining markups on the page
      // are not renumbered here.
      WhereClause where = new WhereClause();
      where.Add(markupitem.Columns.ITEMNUM, documentID);
      where.Add(markupitem.Columns.MARKUPITEMNUM, markupDocumentID);
      this.NewDataOperation().Delete<markupitem>(where);
    }

    /// <summary>
    /// Updates a document markup's data source repository.
    /// </summary>
    /// <param name="documentID">Identifier for the document.</param>
    /// <param name="maxDocRevision">Maxserial revision value.</param>
    public void UpdateMaxDocRevisionForMarkup(long documentID, long maxDocRevision)
    {
      // Sets MAXDOCREV on every markup of the document, regardless of its page or current range.
      _updateMarkupMaxDovRevision.Execute(this.NewDataOperation(), maxDocRevision, documentID);
    }

    /// <summary>
    /// Updates a data source repository for the given markup item.
    /// </summary>
    /// <param name="markupItem">Markup data object to be updated.</param>
    /// <returns>The result of the update operation.</returns>
    public long Update(markupitem markupItem)
    {
      return base.Update<markupitem>(markupItem);
    }

    /// <summary>
    /// Inserts a new instance of a Markup Item onto the data base.
    /// </summary>
    /// <param name="markupItem">Markup data object to be inserted.</param>
    /// <returns>True if the insert is successful, false otherwise.</returns>
    public bool Insert(markupitem markupItem)
    {
      return base.Insert<markupitem>(markupItem);
    }

    /// <summary>
    /// Shifts sequence numbers down by one for markups on one page that sit after a given position;
    /// parameters are document, page, then the removed sequence number.
    /// </summary>
    private static IModifierQuery<markupitem> _updateMarkup =
      Meldanix.Data.Update<markupitem>.Set.Column(markupitem.Columns.SEQNUM).Equals.ThisColumn.Minus.ConstantValue(1)
        .Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
        .And.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value
        .And.Column(markupitem.Columns.SEQNUM).GreaterThan.Value
        .EndQuery;

    /// <summary>
    /// Ordered by page and then sequence number so callers receive markups in page display order.
    /// </summary>
    private static IQuery markupsQuery =
      Meldanix.Data.StaticQuery.Select.Columns(new DatabaseColumn[] { itemdata.Columns.All, markupitem.Columns.All })
        .From<markupitem>(null)
        .InnerJoin<itemdata>(null)
        .On.Column(markupitem.Columns.MARKUPITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
        .Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
        .OrderAscendingBy.Column(markupitem.Columns.ITEMPAGENUM)
        .OrderAscendingBy.Column(markupitem.Columns.SEQNUM)
        .EndQuery;

    /// <summary>
    /// Matches on the markup's own item number, not on the document it annotates.
    /// </summary>
    private static IQuery markupQuery =
      Meldanix.Data.StaticQuery.Select.Columns(new DatabaseColumn[] { itemdata.Columns.All, markupitem.Columns.All })
        .From<markupitem>(null)
        .InnerJoin<itemdata>(null)
        .On.Column(markupitem.Columns.MARKUPITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
        .Where.Column(markupitem.Columns.MARKUPITEMNUM).Equals.Value
        .EndQuery;

    private static IQuery chkMarkupQuery =
      Meldanix.Data.StaticQuery.Select.From<markupitem>(null)
        .Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
        .And.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value
        .And.Column(markupitem.Columns.SEQNUM).Equals.Value
        .EndQuery;

    /// <summary>
    /// Parameter order must follow the Where chain: document, page, sequence, first revision, user.
    /// </summary>
    private static IQuery chkMarkupQueryPerRevisionIdAndUserId =
      Meldanix.Data.StaticQuery.Select.Columns(new DatabaseColumn[] { itemdata.Columns.All, markupitem.Columns.All })
        .From<markupitem>(null)
        .InnerJoin<itemdata>(null)
        .On.Column(itemdata.Columns.ITEMNUM).Equals.Column(markupitem.Columns.MARKUPITEMNUM)
        .Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
        .And.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value
        .And.Column(markupitem.Columns.SEQNUM).Equals.Value
        .And.Column(markupitem.Columns.MINDOCREV).Equals.Value
        .And.Column(itemdata.Columns.USERNUM).Equals.Value
        .EndQuery;

    private static IModifierQuery<markupitem> _deleteMarkup =
      Meldanix.Data.Delete<markupitem>.Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
        .And.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value
        .And.Column(markupitem.Columns.SEQNUM).Equals.Value
        .EndQuery;

    /// <summary>
    /// Parameter order is the new MAXDOCREV value first, then the document, as passed by
    /// UpdateMaxDocRevisionForMarkup.
    /// </summary>
    private static IModifierQuery<markupitem> _updateMarkupMaxDovRevision =
      Meldanix.Data.Update<markupitem>.Set.Column(markupitem.Columns.MAXDOCREV).Equals.Value
        .Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
        .EndQuery;
  }
}
