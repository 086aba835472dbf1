/*
 * Reads and changes composite documents, the parent-child links between them, and their markup
 * rows through static queries built once over the item data, original file name, compound item and
 * markup item tables. Each lookup binds its arguments to the query's value slots in order.
 * Document lookups add the composite status value, so only composite items come back. The parent
 * query drives both the hierarchy walk and the ancestor search, and the link check uses that
 * search to refuse duplicate or looping links. Deleting a markup pairs a delete with a renumbering
 * update inside one transaction.
 */
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Public;
using Meldanix.Types;
using System.Linq;

namespace Meldanix.Core.Data
{
internal class CompositeDocumentDataAccess : DataAccessBase, ICompositeDocumentDataAccess
{
	/// <summary>
	/// Each Equals.Value is a positional slot filled from the Execute arguments in order: here the
	/// item number, then the status value.
	/// </summary>
	private static IQuery idQuery = 
		Select.Columns(itemdata.Columns.All, originalfilename.Columns.All)
			.From<originalfilename>().InnerJoin<itemdata>().On.Column(originalfilename.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
			.Where.Column(originalfilename.Columns.ITEMNUM).Equals.Value.And.Column(itemdata.Columns.STATUS).Equals.Value
		.EndQuery;
	private static IQuery nameQuery = 
		Select.Columns(itemdata.Columns.All, originalfilename.Columns.All)
			.From<originalfilename>().InnerJoin<itemdata>().On.Column(originalfilename.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
			.Where.Column(originalfilename.Columns.OFILENAME).Equals.Value.And.Column(itemdata.Columns.STATUS).Equals.Value
		.EndQuery;
    /// <summary>
    /// Matches both the full file path and the file name, so the same name under different paths
    /// yields different rows.
    /// </summary>
    private static IQuery pathQuery =
		Select.Columns(itemdata.Columns.All, originalfilename.Columns.All)
			.From<originalfilename>().InnerJoin<itemdata>().On.Column(originalfilename.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
            .Where.Column(originalfilename.Columns.ORIGINALFILEPATH).Equals.Value.And.Column(originalfilename.Columns.OFILENAME).Equals.Value.And.Column(itemdata.Columns.STATUS).Equals.Value
        .EndQuery;
	/// <summary>
	/// Slots in order: stripped path, file name, scope number, status.
	/// </summary>
	private static IQuery scopeDocQuery =
		Select.Columns(itemdata.Columns.All, originalfilename.Columns.All)
			.From<originalfilename>().InnerJoin<itemdata>().On.Column(originalfilename.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
			.Where.Column(originalfilename.Columns.STRIPPEDPATH).Equals.Value.And.Column(originalfilename.Columns.OFILENAME).Equals.Value.And.Column(originalfilename.Columns.CADSCOPENUM).Equals.Value.And.Column(itemdata.Columns.STATUS).Equals.Value
		.EndQuery;
	/// <summary>
	/// Joins the link's child item number to the file record, so each result describes a child
	/// rather than the parent.
	/// </summary>
	private static IQuery childrenQuery =
		Select.Columns(itemdata.Columns.All, originalfilename.Columns.All, compounditem.Columns.All)
			.From<compounditem>().InnerJoin<originalfilename>().On.Column(originalfilename.Columns.ITEMNUM).Equals.Column(compounditem.Columns.CHILDITEMNUM).
				InnerJoin<itemdata>().On.Column(originalfilename.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
			.Where.Column(compounditem.Columns.ITEMNUM).Equals.Value.And.Column(itemdata.Columns.STATUS).Equals.Value
		.EndQuery;
	/// <summary>
	/// Mirrors the children query: it joins on the link's own item number and filters by child item
	/// number, so the results describe parents.
	/// </summary>
	private static IQuery parentQuery =
        Select.Columns(itemdata.Columns.All, originalfilename.Columns.All, compounditem.Columns.All)
			.From<compounditem>().InnerJoin<originalfilename>().On.Column(originalfilename.Columns.ITEMNUM).Equals.Column(compounditem.Columns.ITEMNUM).
 				InnerJoin<itemdata>().On.Column(originalfilename.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
			.Where.Column(compounditem.Columns.CHILDITEMNUM).Equals.Value.And.Column(itemdata.Columns.STATUS).Equals.Value
		.EndQuery;
	/// <summary>
	/// Four slots forming (item, child) OR (item, child). Passing A, B, B, A matches a link in
	/// either direction.
	/// </summary>
	private static IQuery checkQuery =
		Select.From<compounditem>()
			.Where.BeginScope.Column(compounditem.Columns.ITEMNUM).Equals.Value.
					And.Column(compounditem.Columns.CHILDITEMNUM).Equals.Value.
					EndScope.
					Or.BeginScope.Column(compounditem.Columns.ITEMNUM).Equals.Value.
					And.Column(compounditem.Columns.CHILDITEMNUM).Equals.Value.
					EndScope
		.EndQuery;
	/// <summary>
	/// Sorted by page and then by sequence number, so markups come back grouped by page in sequence
	/// order.
	/// </summary>
	private static IQuery markupsQuery =
		Select.Columns(itemdata.Columns.All, markupitem.Columns.All)
			.From<markupitem>().InnerJoin<itemdata>().On.Column(markupitem.Columns.MARKUPITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
			.Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
			.OrderAscendingBy.Column(markupitem.Columns.ITEMPAGENUM)
			.OrderAscendingBy.Column(markupitem.Columns.SEQNUM)
		.EndQuery;
	private static IQuery chkMarkupQuery =
		Select.From<markupitem>().Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
			.And.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value
			.And.Column(markupitem.Columns.SEQNUM).Equals.Value
		.EndQuery;
	private static IQuery chkMarkupQuery_WithDocRevNum =
		Select.From<markupitem>().Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
			.And.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value
			.And.Column(markupitem.Columns.SEQNUM).Equals.Value
			.And.Column(markupitem.Columns.MINDOCREV).Equals.Value
		.EndQuery;
    /// <summary>
    /// Joins item data so it can also filter by the user number on the markup's own item record.
    /// </summary>
    private static IQuery chkMarkupQueryPerRevisionIdAndUserId =
        Select.Columns(itemdata.Columns.All, markupitem.Columns.All).From<markupitem>().
            InnerJoin<itemdata>().
                On.Column(itemdata.Columns.ITEMNUM).Equals.Column(markupitem.Columns.MARKUPITEMNUM).
            Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
            .And.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value
            .And.Column(markupitem.Columns.SEQNUM).Equals.Value            
            .And.Column(markupitem.Columns.MINDOCREV).Equals.Value            
            .And.Column(itemdata.Columns.USERNUM).Equals.Value                                
        .EndQuery;
	private static IModifierQuery<markupitem> _deleteMarkup =
			Meldanix.Data.Delete<markupitem>
			.Where
			.Column(markupitem.Columns.ITEMNUM).Equals.Value
					.And
			.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value
					.And
			.Column(markupitem.Columns.SEQNUM).Equals.Value
			.EndQuery;
	/// <summary>
	/// Decrements every sequence number above the given one on the same document page. For example,
	/// with sequences 1, 2, 3, 4 and 2 removed, 3 becomes 2 and 4 becomes 3, so no gap remains.
	/// </summary>
	private static IModifierQuery<markupitem> _updateMarkupQuery =
			Meldanix.Data.Update<markupitem>
			.Set
			.Column(markupitem.Columns.SEQNUM).Equals.ThisColumn.Minus.ConstantValue(1)			
			.Where
			.Column(markupitem.Columns.ITEMNUM).Equals.Value
					.And
			.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value
					.And
			.Column(markupitem.Columns.SEQNUM).GreaterThan.Value
			.EndQuery;

	/// <summary>
	/// Handed to the session state and used to build CompositeDocument wrappers around query rows.
	/// </summary>
	private Session _session;

	internal CompositeDocumentDataAccess(Session session) : base(session.DataSourceName)
	{
		_session = session;
	}

	protected internal override void OnSessionAttach(ISessionState obj)
	{
		obj.SessionObject = _session;
	}


	public AggregateDataObject GetCompositeDocument(string strippedpath, string filename, long scopeid)
	{
		return scopeDocQuery.Execute(NewDataOperation(), strippedpath, filename, scopeid, DocumentStatus.NVF_COMP);
	}

	[ObsoleteEx(Replacement = "Scope", TargetRemoveVersion = "12.0")]
	internal AggregateDataObject GetCompositeDocument(string path, string name)
	{
		return pathQuery.Execute(NewDataOperation(), path, name, DocumentStatus.NVF_COMP);
	}

	[ObsoleteEx(Replacement = "Scope", TargetRemoveVersion = "12.0")]
	public AggregateDataObject GetCompositeDocument(string name)
	{
		return nameQuery.Execute(NewDataOperation(), name, DocumentStatus.NVF_COMP);
	}	

	public AggregateDataObject GetCompositeDocument(long id)
	{
		return idQuery.Execute(NewDataOperation(), id, DocumentStatus.NVF_COMP);
	}

	public IEnumerable<AggregateDataObject> GetChildren(long parentID)
	{
		return childrenQuery.ExecuteList(NewDataOperation(), parentID, DocumentStatus.NVF_COMP);
	}

	public IEnumerable<AggregateDataObject> DirectParents(long id)
	{
		return parentQuery.ExecuteList(NewDataOperation(), id, DocumentStatus.NVF_COMP);
    }

	/// <summary>
	/// Flattens every ancestor into one list, depth first: each direct parent is added, then its
	/// own ancestors, before the next direct parent. Each element records the parent and the child
	/// it was reached from, so a parent reachable by two paths appears twice. Example: if C has
	/// parent B and B has parent A, the list holds B (child C) then A (child B).
	/// </summary>
	public ElementList ParentHierarchy(long id)
	{
		ElementList ParentStructure = new ElementList("ParentStructure");
		foreach (AggregateDataObject parentItem in DirectParents(id))
		{
			CompositeDocument parent = new CompositeDocument(_session, parentItem, false);
            Element e = new Element("Parent");
			e.SetProperty("DocumentId", parent.ID);
			e.SetProperty("ChildDocumentId", id);
			e.SetProperty("DocumentFileName", parent.FileName);
			e.SetProperty("DocumentName", parent.Document.Name);
			ParentStructure.Add(e);
			RecursiveParentHierarchy(parent.ID, ref ParentStructure);
		}
		return ParentStructure;
	}

	/// <summary>
	/// Builds the same elements for the parents of ParentId and keeps recursing upward until a
	/// document has no parents.
	/// </summary>
	private void RecursiveParentHierarchy(long ParentId, ref ElementList ParentStructure)
	{
		foreach (AggregateDataObject parentItem in DirectParents(ParentId))
		{
			CompositeDocument parent = new CompositeDocument(_session, parentItem, false);
			Element e = new Element("Parent");
			e.SetProperty("DocumentId", parent.ID);
			e.SetProperty("ChildDocumentId", ParentId);
			e.SetProperty("DocumentFileName", parent.FileName);
			e.SetProperty("DocumentName", parent.Document.Name);
            ParentStructure.Add(e);
			RecursiveParentHierarchy(parent.ID, ref ParentStructure);
		}       
	}

    /// <summary>
    /// True only when no link exists between the two documents in either direction and B is not
    /// already an ancestor of A, so inserting A-&gt;B is allowed.
    /// </summary>
    public bool DuplicateAndCyclicalReferenceCheck(long docAid, long docBid)
	{
		// An existing row for A->B or for B->A counts as a duplicate.
		if (checkQuery.Execute<compounditem>(NewDataOperation(), docAid, docBid, docBid, docAid) != null)
			return false;
		// If B already sits above A, the new link A->B would close a loop.
		return !IsAncestor(docBid, docAid);
    }

	/// <summary>
	/// Walks upward from id with an explicit stack and returns true as soon as a parent equals
	/// ancestorId. The visited set stops any parent from being expanded twice, so shared ancestors
	/// are queried once. Example: C's parent is B and B's parent is A; IsAncestor(A, C) pops C,
	/// finds and pushes B, then pops B, finds A and returns true.
	/// </summary>
	private bool IsAncestor(long ancestorId, long id)
	{
		HashSet<long> visited = new HashSet<long>();
		Stack<long> pending = new Stack<long>();
		pending.Push(id);
		while (pending.Count > 0)
		{
			foreach (AggregateDataObject parentItem in DirectParents(pending.Pop()))
			{
				long parentId = new CompositeDocument(_session, parentItem, false).ID;
				if (parentId == ancestorId)
					return true;
				if (visited.Add(parentId))
					pending.Push(parentId);
			}
		}
		return false;
	}
    public IEnumerable<AggregateDataObject> GetMarkups(long ID)
    {
		return markupsQuery.ExecuteList(NewDataOperation(), ID);
    }
	public markupitem NewMarkupCheck(long docID, long pageID, long layerID)
	{
        // The arguments bind to item number, page number and sequence number in that order; the
        // layer id fills the sequence slot.
        return chkMarkupQuery.Execute<markupitem>(NewDataOperation(), (object)docID, (object)pageID, (object)layerID);
	}
    public markupitem NewMarkupCheck(long docId, long pageID, long layerID, long revisionID, long userID)
	{
		// The row carries both item data and markup columns. Only the markup part is returned, or
		// null when no row matched.
		AggregateDataObject result = chkMarkupQueryPerRevisionIdAndUserId.Execute(NewDataOperation(), docId, pageID, layerID, revisionID, userID);
		markupitem markupItem = null;
		if (result != null)
		{
			markupItem = result.GetDataObject<markupitem>();
		}
		return markupItem;
	}
	public void DeleteMarkup(markupitem mi)
	{
        // Both statements run in one transaction scope, and Commit is reached only after both have
        // executed.
        using (var transaction = ObtainTransactionScope())
        {
            // The delete must run first. If the renumbering ran first, the row above would take
            // this sequence number and be deleted too.
            _deleteMarkup.Execute(NewDataOperation(), mi.itemnum, mi.itempagenum, mi.seqnum);
            _updateMarkupQuery.Execute(NewDataOperation(), mi.itemnum, mi.itempagenum, mi.seqnum);
            transaction.Commit();
        }
	}
    
	/// <summary>
	/// Thin typed wrappers over the base class's generic insert, update and delete.
	/// </summary>
	public bool Insert(originalfilename originalFileName) { return this.Insert<originalfilename>(originalFileName); }
    public bool Insert(compounditem compoundItem) { return this.Insert<compounditem>(compoundItem); }
	public long Update(markupitem markupItem) { return base.Update<markupitem>(markupItem); }
	public bool Insert(markupitem markupItem) { return this.Insert<markupitem>(markupItem); }    
	public bool Delete(compounditem compoundItem) { return this.Delete<compounditem>(compoundItem); }
}
}
