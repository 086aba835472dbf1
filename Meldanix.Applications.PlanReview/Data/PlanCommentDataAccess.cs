/*
 * Reads, writes and links plan review comments, each with its user text and optional resolved
 * text, using prebuilt static queries and fresh data operations from the base class. Writes that
 * touch several tables run in a transaction scope and call Commit before leaving it. New comments
 * get a per project and department display number from GetNextCommentKey, which commits its own
 * transaction first. Audit entries go through PlanCommentLogItem once the rows are written. List
 * readers wrap each row in a CommentDetails object and label it with a review cycle from
 * GetCommentReviewCycle. Other methods manage comment-to-markup links and the mapping of
 * predefined comments to review types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Applications.PlanReview.Data
{
  /// <summary>
  /// Data access for plan comments tied to one session. That session supplies the current user, the
  /// data source time and the context passed to domain objects and audit calls.
  /// </summary>
  public class PlanCommentDataAccess : DataAccessBase
  {
    private const long MAX_NEW_COMMENT_ID = 100;
    /// <summary>
    /// Session given to the constructor. It supplies the user ID for new and resolved comments, the
    /// data source name for timestamps, and the context for PlanComment, Document and the log
    /// calls.
    /// </summary>
    private Session _session;

    /// <summary>
    /// The base class is built from the session's data source name, so every data operation created
    /// here targets that source.
    /// </summary>
    public PlanCommentDataAccess( Session session )
      : base( session.DataSourceName )
    {
      this._session = session;
    }

    /// <summary>
    /// Places the stored session on the attached state object as its session object. Nothing is set
    /// when no session is stored.
    /// </summary>
    protected internal override void OnSessionAttach( ISessionState obj )
    {
      if( this._session != null )
        obj.SessionObject = ( object ) this._session;
    }

    /// <summary>
    /// Runs a single-row query by comment ID that joins department, user text, resolved text, plan
    /// document and markup link. From the row it gets the project's last closed review cycle end
    /// time and returns DocumentCommentDetails or plain CommentDetails. Unlike the list readers, it
    /// leaves the ReviewCycle label unset.
    /// </summary>
    public CommentDetails GetCommentDetailsForCommentID( long commentID )
    {
      AggregateDataObject result1 = StaticQueryExt.Execute( PlanCommentDataAccess._reviewCommentQueryByCommentID, this.NewDataOperation(), new object[1]
      {
        commentID
      } );
      // This PlanComment is built only to read ProjectID and IsDocumentComment. The returned
      // details object is built from the full aggregate row.
      PlanComment result2 = new PlanComment( this._session, result1.GetDataObject<eplancomment>() );

      PlanReviewDataAccess reviewDataAccess = new PlanReviewDataAccess(_session);

      // Passed to the details constructor along with the row. The list readers fetch the same
      // value once per project, not once per comment.
      DateTime lastDateInReviewCycle = reviewDataAccess.GetEndDateTimeOfLastClosedReviewCycle(result2.ProjectID);

      // Document comments get the DocumentCommentDetails subtype, which is cast to the base type
      // so both branches of the conditional return one type.
      return !result2.IsDocumentComment ? new CommentDetails( this._session, result1, lastDateInReviewCycle ) : (CommentDetails) new DocumentCommentDetails( this._session, result1, lastDateInReviewCycle );
    }

    /// <summary>
    /// Hands out the next display number for a project and department pair, using a counter row in
    /// eplancommentkey. If the row exists its KeyValue is raised by one and saved. If not, a row
    /// holding 1 is inserted. For example, a stored value of 7 becomes 8 and 8 is returned, while a
    /// pair with no row returns 1. Each call consumes a number whether or not the caller later
    /// saves a comment with it.
    /// </summary>
    public long GetNextCommentKey( long projectID, long departmentID )
    {
      WhereClause whereClause = new WhereClause();
      whereClause.Add( eplancommentkey.Columns.EPPROJECTNUM, ( object ) projectID );
      whereClause.Add( eplancommentkey.Columns.EPDEPARTMENTNUM, ( object ) departmentID );
      PlanCommentKey objectToUpdate = ( PlanCommentKey ) null;
      // The read, the increment and the write share one transaction scope, so the new counter
      // value is committed as a unit.
      using( TransactionScope transactionScope = this.ObtainTransactionScope() )
      {
        objectToUpdate = this.NewDataOperation().Select<PlanCommentKey>( whereClause );
        if( objectToUpdate != null )
        {
          ++objectToUpdate.KeyValue;
          this.NewDataOperation().Update<PlanCommentKey>( objectToUpdate, whereClause );
        }
        else
        {
          objectToUpdate = new PlanCommentKey();
          objectToUpdate.ProjectID = projectID;
          objectToUpdate.DepartmentID = departmentID;
          objectToUpdate.KeyValue = 1L;
          this.NewDataOperation().Insert<PlanCommentKey>( objectToUpdate );
        }
        transactionScope.Commit();
      }
      return objectToUpdate == null ? 0L : objectToUpdate.KeyValue;
    }

    /// <summary>
    /// Inserts a comment with its user text and, when given, its resolved text, then reports the
    /// result. Before the transaction it fills any missing user ID, display number, revision,
    /// timestamp, resolved user and plan document ID. InsertSuccessful stays false unless all
    /// inserts report success.
    /// </summary>
    public AddReviewCommentResultInfo AddReviewComment( ProjectCommentWithUserAndResolved reviewComment )
    {
      AddReviewCommentResultInfo commentResultInfo = new AddReviewCommentResultInfo();
      commentResultInfo.InsertSuccessful = false;
      // The caller's ID is recorded before the insert changes it. NewID is set from the ID read
      // back after the insert, so the caller can pair the two.
      commentResultInfo.CommentNumberLink.OldID = reviewComment.Comment.ID;
      // A user ID of 0 counts as unset and is replaced with the session user's ID.
      if( reviewComment.Comment.UserID == 0L )
        reviewComment.Comment.UserID = Convert.ToInt64( this._session.User.ID );
      // The display number is taken before the main transaction. GetNextCommentKey commits on its
      // own, so the counter has advanced even if the later inserts fail.
      reviewComment.Comment.DisplayIDPart = this.GetNextCommentKey( reviewComment.Comment.ProjectID, reviewComment.Comment.DepartmentID );
      // For document comments, a RevisionID of -1 counts as unset and is replaced with the
      // document's latest revision.
      if( reviewComment.Comment.IsDocumentComment && reviewComment.UserComment.RevisionID == -1L )
        reviewComment.UserComment.RevisionID = Document.FromID( this._session, reviewComment.Comment.ItemNum ).LatestRevisionID;
      // An empty text date is replaced with the current time of the session's data source, so
      // stored timestamps come from one clock.
      if( BelviZaEmptyTime.IsBelviZaNull( reviewComment.UserComment.TextDate ) )
        reviewComment.UserComment.TextDate = DataSource.GetDataSourceTime( this._session.DataSourceName );
      // Supplying resolved text marks the current session user as the resolver on the comment
      // itself.
      if( reviewComment.ResolvedComment != null )
        reviewComment.Comment.ResolvedUserID = this._session.User.ID;
      // Document comments are tied to the non-deleted eplandoc row with the same item and project.
      // If no such row exists, PlanDocID keeps the value the caller set.
      if( reviewComment.Comment.IsDocumentComment )
      {
        WhereClause whereClause = new WhereClause();
        whereClause.Add( eplandoc.Columns.ITEMNUM, ( object ) reviewComment.Comment.ItemNum );
        whereClause.Add( eplandoc.Columns.EPPROJECTNUM, ( object ) reviewComment.Comment.ProjectID );
        whereClause.Add( eplandoc.Columns.DELETEDITEM, ( object ) 0 );
        eplandoc first = this.NewDataOperation().Select<eplandoc>( whereClause );
        if( first != null )
          reviewComment.Comment.PlanDocID = first.eplandocnum;
      }
      // The flags start true, so a resolved insert that is skipped because there is no resolved
      // text does not count as a failure.
      bool commentInserted = true;
      bool userCommentInserted = true;
      bool resolvedCommentInserted = true;
      using( TransactionScope transactionScope = this.ObtainTransactionScope() )
      {
        // An incoming ID at or below 100 is cleared to 0 before the insert, and larger IDs are
        // kept. For example, ID 42 goes in as 0, while ID 5000 goes in unchanged.
        if( (long) reviewComment.Comment.ID <= 100L )
          reviewComment.Comment.ID = 0L;
        commentInserted = this.NewDataOperation().Insert<PlanComment>( reviewComment.Comment );
        // The user text row takes the comment ID read after the insert, so it must be written
        // after the comment row.
        reviewComment.UserComment.CommentID = reviewComment.Comment.ID;
        commentResultInfo.CommentNumberLink.NewID = reviewComment.Comment.ID;
        userCommentInserted = this.NewDataOperation().Insert<PlanUserComment>( reviewComment.UserComment );
        // The resolved row gets the same fill-ins as the user text: comment ID, data source time
        // for an empty date, and the latest document revision for -1.
        if( reviewComment.ResolvedComment != null )
        {
          reviewComment.ResolvedComment.CommentID = reviewComment.Comment.ID;
          if( BelviZaEmptyTime.IsBelviZaNull( reviewComment.ResolvedComment.TextDate ) )
            reviewComment.ResolvedComment.TextDate = DataSource.GetDataSourceTime( this._session.DataSourceName );
          if( reviewComment.Comment.IsDocumentComment && reviewComment.ResolvedComment.RevisionID == -1L )
            reviewComment.ResolvedComment.RevisionID = Document.FromID( this._session, reviewComment.Comment.ItemNum ).LatestRevisionID;
          resolvedCommentInserted = this.NewDataOperation().Insert<PlanResolvedComment>( reviewComment.ResolvedComment );
        }
        // Commit runs whatever the three insert results were. The flags below only decide
        // InsertSuccessful and whether a create entry is logged.
        transactionScope.Commit();
      }
      if( commentInserted && userCommentInserted && resolvedCommentInserted )
      {
        commentResultInfo.InsertSuccessful = true;
        PlanCommentLogItem.LogCommentCreate( this._session, reviewComment.Comment.ID );
      }
      return commentResultInfo;
    }

    /// <summary>
    /// Writes changes to an existing comment and its user text, and updates or inserts its resolved
    /// text. It then logs reopen, resolve or modify. Afterwards it may add an empty resolved row
    /// for a comment with status 2. The comment row must already exist, because its stored
    /// department is read without a null check.
    /// </summary>
    public void UpdateReviewComment( ProjectCommentWithUserAndResolved reviewComment )
    {
      WhereClause whereClause1 = new WhereClause();
      whereClause1.Add( eplancomment.Columns.EPCOMMENTNUM, ( object ) reviewComment.Comment.ID );
      // Column list passed with the comment update. It starts as status, department and flags. The
      // other two lists name the four text, date, revision and page columns given to the user and
      // resolved updates.
      List<string> exclusionColumns = new List<string>() { eplancomment.Columns.STATUS, eplancomment.Columns.EPDEPARTMENTNUM, eplancomment.Columns.FLAGS };
      WhereClause whereClause2 = new WhereClause();
      whereClause2.Add( eplanusercomment.Columns.EPLANCOMMENTNUM, ( object ) reviewComment.Comment.ID );
      string[] userCommentColumns = new string[4]
      {
        eplanusercomment.Columns.EPTEXT,
        eplanusercomment.Columns.EPTEXTDATE,
        eplanusercomment.Columns.DOCREVNUM,
        eplanusercomment.Columns.PAGENUM
      };
      WhereClause whereClause3 = new WhereClause();
      whereClause3.Add( eplanresolvedcomment.Columns.EPLANCOMMENTNUM, ( object ) reviewComment.Comment.ID );
      string[] resolvedCommentColumns = new string[4]
      {
        eplanresolvedcomment.Columns.EPTEXT,
        eplanresolvedcomment.Columns.EPTEXTDATE,
        eplanresolvedcomment.Columns.DOCREVNUM,
        eplanresolvedcomment.Columns.PAGENUM
      };
      // User text alone leaves the comment column list as it was. Resolved text adds the
      // resolved-user column and sets the resolver to the session user. With both, the list is the
      // same as with resolved text alone.
      bool hasUserComment = false;
      if( reviewComment.UserComment != null )
      {
        exclusionColumns = new List<string>() { eplancomment.Columns.STATUS, eplancomment.Columns.EPDEPARTMENTNUM, eplancomment.Columns.FLAGS };
        hasUserComment = true;
      }
      bool hasResolvedComment = false;
      if( reviewComment.ResolvedComment != null )
      {
        exclusionColumns = new List<string>() { eplancomment.Columns.RESOLVEDUSERNUM, eplancomment.Columns.STATUS, eplancomment.Columns.EPDEPARTMENTNUM, eplancomment.Columns.FLAGS };
        reviewComment.Comment.ResolvedUserID = this._session.User.ID;
        hasResolvedComment = true;
      }
      if( hasUserComment && hasResolvedComment )
        exclusionColumns = new List<string>() { eplancomment.Columns.RESOLVEDUSERNUM, eplancomment.Columns.STATUS, eplancomment.Columns.EPDEPARTMENTNUM, eplancomment.Columns.FLAGS };
      // Reads the stored comment to compare departments and to get the project number for the
      // counter.
      eplancomment first = this.NewDataOperation().Select<eplancomment>( whereClause1 );
      // On a department change, a new display number is drawn from the incoming department's
      // counter, which advances that counter. The display part column is then added to the column
      // list.
      if( (long) first.epdepartmentnum != reviewComment.Comment.DepartmentID )
      {
        reviewComment.Comment.DisplayIDPart = this.GetNextCommentKey( first.epprojectnum, reviewComment.Comment.DepartmentID );
        exclusionColumns.Add( eplancomment.Columns.EPDISPLAYIDPART );
      }
      // The comment, user text and resolved text writes share one transaction. The log call runs
      // after Commit but still inside the scope.
      using( TransactionScope transactionScope = this.ObtainTransactionScope() )
      {
        this.NewDataOperation().Update<PlanComment>( reviewComment.Comment, whereClause1, exclusionColumns.ToArray() );
        if( hasUserComment )
        {
          // User text gets the same fill-ins as in AddReviewComment: data source time for an empty
          // date, and the latest revision for -1 on document comments.
          if( BelviZaEmptyTime.IsBelviZaNull( reviewComment.UserComment.TextDate ) )
            reviewComment.UserComment.TextDate = DataSource.GetDataSourceTime( this._session.DataSourceName );
          if( reviewComment.Comment.IsDocumentComment && reviewComment.UserComment.RevisionID == -1L )
            reviewComment.UserComment.RevisionID = Document.FromID( this._session, reviewComment.Comment.ItemNum ).LatestRevisionID;
          this.NewDataOperation().Update<PlanUserComment>( reviewComment.UserComment, whereClause2, userCommentColumns );
        }
        if( hasResolvedComment )
        {
          if( BelviZaEmptyTime.IsBelviZaNull( reviewComment.ResolvedComment.TextDate ) )
            reviewComment.ResolvedComment.TextDate = DataSource.GetDataSourceTime( this._session.DataSourceName );
          if( reviewComment.Comment.IsDocumentComment && reviewComment.ResolvedComment.RevisionID == -1L )
            reviewComment.ResolvedComment.RevisionID = Document.FromID( this._session, reviewComment.Comment.ItemNum ).LatestRevisionID;
          // If the update of the resolved row reports zero, the comment has no resolved row yet.
          // One is then inserted with the comment ID set, so resolving a comment for the first
          // time works through this method.
          if( this.NewDataOperation().Update<PlanResolvedComment>( reviewComment.ResolvedComment, whereClause3, resolvedCommentColumns ) == 0L )
          {
            reviewComment.ResolvedComment.CommentID = reviewComment.Comment.ID;
            this.NewDataOperation().Insert<PlanResolvedComment>( reviewComment.ResolvedComment );
          }
        }
        transactionScope.Commit();
        // StatusChange picks the audit entry: 5 logs a reopen, 6 logs a resolve, and any other
        // value logs a plain modify.
        if( reviewComment.Comment.StatusChange == 5L )
          PlanCommentLogItem.LogCommentReopen( this._session, reviewComment.Comment.ID );
        else if( reviewComment.Comment.StatusChange == 6L )
          PlanCommentLogItem.LogCommentResolve( this._session, reviewComment.Comment.ID );
        else
          PlanCommentLogItem.LogCommentModify( this._session, reviewComment.Comment.ID );
      }
      // The rest runs only for status 2 without supplied resolved text. It makes sure a resolved
      // row exists, and it runs outside the transaction above.
      if( reviewComment.Comment.Status != 2L || hasResolvedComment )
        return;
      WhereClause whereClause4 = new WhereClause();
      whereClause4.Add( eplanresolvedcomment.Columns.EPLANCOMMENTNUM, ( object ) reviewComment.Comment.ID );
      PlanResolvedComment objectToUpdate = this.NewDataOperation().Select<PlanResolvedComment>( whereClause4 );
      // An existing resolved row is kept as it is. Only a missing one is created, with empty text.
      if( objectToUpdate != null )
        return;
      // The placeholder row has empty text, the data source time and, for document comments, the
      // document's latest revision.
      PlanResolvedComment planResolvedComment = new PlanResolvedComment();
      planResolvedComment.CommentID = reviewComment.Comment.ID;
      planResolvedComment.Text = string.Empty;
      planResolvedComment.TextDate = DataSource.GetDataSourceTime( this._session.DataSourceName );
      if( reviewComment.Comment.IsDocumentComment )
        planResolvedComment.RevisionID = Document.FromID( this._session, reviewComment.Comment.ItemNum ).LatestRevisionID;
      this.NewDataOperation().Insert<PlanResolvedComment>( planResolvedComment );
    }

    /// <summary>
    /// Sets the comment's status to 3, deletes its standard-comment link rows and logs the delete.
    /// The comment, user text and resolved rows remain, but the document and project list queries
    /// exclude status 3. The three steps run without a shared transaction.
    /// </summary>
    public void DeleteReviewComment( long reviewCommentNumber )
    {
      StaticQueryExt.Execute( ( IModifierQuery ) PlanCommentDataAccess._markReviewCommentDeleted, this.NewDataOperation(), new object[1]
      {
        reviewCommentNumber
      } );
      StaticQueryExt.Execute( ( IModifierQuery ) PlanCommentDataAccess._deleteCommentxStandardComment, this.NewDataOperation(), new object[1]
      {
        reviewCommentNumber
      } );
      PlanCommentLogItem.LogCommentDelete( this._session, reviewCommentNumber );
    }

    /// <summary>
    /// Returns every comment with status other than 3 on non-deleted documents of the project,
    /// ordered by department prefix and then display number. Each comment is labelled with the
    /// review cycle that holds its user text date.
    /// </summary>
    public List<CommentDetails> GetDocumentCommentsForProjectID( long projectID, PlanReviewCycleList reviewCycleList )
    {
      List<CommentDetails> commentDetailsList = new List<CommentDetails>();
      PlanReviewDataAccess reviewDataAccess = new PlanReviewDataAccess(_session);
      // Fetched once and shared by every row's details object.
      DateTime lastDateInReviewCycle = reviewDataAccess.GetEndDateTimeOfLastClosedReviewCycle(projectID);
      foreach ( AggregateDataObject result in StaticQueryExt.ExecuteList(PlanCommentDataAccess._documentCommentsQuery, this.NewDataOperation(), new object[1]
      {
        projectID
      }) )
      {
        DocumentCommentDetails commentDetails = new DocumentCommentDetails( this._session, result, lastDateInReviewCycle);
        // The cycle label comes from the user text date, not the comment row. See
        // GetCommentReviewCycle for how the label and a trailing star are chosen.
        commentDetails.ReviewCycle = this.GetCommentReviewCycle( reviewCycleList, commentDetails.UserComment.TextDate );
        commentDetailsList.Add(commentDetails);
      }
      return commentDetailsList;
    }

    /// <summary>
    /// Same as GetDocumentCommentsForProjectID, but for comments whose ITEMNUM is 0, so they are
    /// tied to no document item. Each becomes a plain CommentDetails.
    /// </summary>
    public List<CommentDetails> GetProjectCommentsForProjectID( long projectID, PlanReviewCycleList reviewCycleList )
    {
      List<CommentDetails> commentDetailsList = new List<CommentDetails>();
      PlanReviewDataAccess reviewDataAccess = new PlanReviewDataAccess(_session);
      DateTime lastDateInReviewCycle = reviewDataAccess.GetEndDateTimeOfLastClosedReviewCycle(projectID);
      foreach ( AggregateDataObject result in StaticQueryExt.ExecuteList(PlanCommentDataAccess._projectCommentsQuery, this.NewDataOperation(), new object[1]{projectID}))
      {
        CommentDetails commentDetails = new CommentDetails( this._session, result, lastDateInReviewCycle );
        commentDetails.ReviewCycle = this.GetCommentReviewCycle( reviewCycleList, commentDetails.UserComment.TextDate );
        commentDetailsList.Add(commentDetails);
      }
      return commentDetailsList;
    }

    /// <summary>
    /// Comments on one document, matched by the document's item number, with status 3 and deleted
    /// documents excluded. The two query values are passed as project ID, then document ID.
    /// </summary>
    public List<CommentDetails> GetReviewCommentsForDocument( long projectID, long documentID, PlanReviewCycleList reviewCycleList )
    {
      List<CommentDetails> commentDetailsList = new List<CommentDetails>();
      PlanReviewDataAccess reviewDataAccess = new PlanReviewDataAccess(_session);
      DateTime lastDateInReviewCycle = reviewDataAccess.GetEndDateTimeOfLastClosedReviewCycle(projectID);
      foreach ( AggregateDataObject result in StaticQueryExt.ExecuteList(PlanCommentDataAccess._projReviewCommentsQueryForDocument, this.NewDataOperation(), new object[2]
      {
        projectID,
        documentID
      }) )
      {
        DocumentCommentDetails commentDetails = new DocumentCommentDetails( this._session, result, lastDateInReviewCycle );
        commentDetails.ReviewCycle = this.GetCommentReviewCycle( reviewCycleList, commentDetails.UserComment.TextDate );
        commentDetailsList.Add( ( CommentDetails ) commentDetails );
      }
      return commentDetailsList;
    }

    /// <summary>
    /// Returns mindocrev of the markup item that is linked to the comment through
    /// eplancommentxmarkup.
    /// </summary>
    public long GetLinkedMarkupItemRevision( long commentID )
    {
      return StaticQueryExt.Execute( PlanCommentDataAccess._markupRevisionQuery, this.NewDataOperation(), new object[1]
      {
        commentID
      } ).GetDataObject<markupitem>().mindocrev;
    }

    /// <summary>
    /// Builds the displayed comment ID as the department prefix followed by the display number. For
    /// example, prefix "B" with display part 12 gives "B12".
    /// </summary>
    public string RenderCommentID( PlanComment comment, PlanDepartment department )
    {
      return string.Format( "{0}{1}", department.Prefix, comment.DisplayIDPart );
    }

    /// <summary>
    /// Loads the comment and its department in one query, then formats them with the overload
    /// above.
    /// </summary>
    public string RenderCommentID( long commentID )
    {
      AggregateDataObject result = StaticQueryExt.Execute( PlanCommentDataAccess._commentAndDepartmentQuery, this.NewDataOperation(), new object[1]
      {
        commentID
      } );
      PlanComment comment = new PlanComment( this._session, result );
      PlanDepartment department = new PlanDepartment( result.GetDataObject<eplandepartment>() );
      return this.RenderCommentID( comment, department );
    }

    /// <summary>
    /// Parses docList as comma-separated IDs, and Convert.ToInt64 throws on any entry that is not a
    /// number, including an empty one. The IDs go to Slice with 512, and the query runs once per
    /// slice with that slice as the IN list. The result collects the documents, their open
    /// comments, a comment-to-document map and a page index per document.
    /// </summary>
    public ProjectDocumentsAndComments GetSelectedProjectDocumentsAndOpenComments( long projectID, string docList )
    {
      IEnumerable<IEnumerable<long>> sourceLists = EnumerableUtils.Slice<long>( EnumerableUtils.Convert<string, long>( ( IEnumerable<string> ) docList.Split( ',' ),  ( Func<string, long>)( ( s => Convert.ToInt64( s ) ) ) ), 512 );
      ProjectDocumentsAndComments documentsAndComments = new ProjectDocumentsAndComments();
      foreach ( IEnumerable<long> values in sourceLists )
      {
        // The status 1 filter sits in the join condition, not in WHERE. So every requested
        // non-deleted document comes back even when it has no open comment.
        foreach ( AggregateDataObject result in StaticQueryExt.ExecuteList( PlanCommentDataAccess._selectedDocumentReviewCommentsQuery, this.NewDataOperation(), new object[2]
        {
          projectID,
          ( object ) new InClauseList( ( IEnumerable ) values )
        } ) )
        {
          PlanDoc planDoc = new PlanDoc( result.GetDataObject<eplandoc>() );
          // A document repeats on one row per comment, so it is added only the first time its ID
          // is seen.
          if( documentsAndComments.Documents.Find( planDoc.ID ) == null)
            documentsAndComments.Documents.Add(planDoc);
          PlanComment planComment = new PlanComment( this._session, result.GetDataObject<eplancomment>() );
          // Rows for documents without an open comment add only the document. A comment is added
          // when it is not internal-only and has a positive ID.
          if( !planComment.IsInternalOnly && planComment.ID > 0L)
          {
            documentsAndComments.CommentToDocumentMap.Add(planComment.ID, planDoc);
            documentsAndComments.Comments.Add(new ProjectCommentWithUserAndResolved()
            {
              Comment = planComment,
              UserComment = new PlanUserComment( this._session, result.GetDataObject<eplanusercomment>() ),
              ResolvedComment = new PlanResolvedComment( this._session, result.GetDataObject<eplanresolvedcomment>() )
            });
          }
        }
      }
      ( ( DataObjectListBase<PlanDoc> ) documentsAndComments.Documents ).Sort( ( IComparer<PlanDoc> ) new PlanDocCompareByBookmarkName() );
      // After sorting by bookmark name, each document is mapped to its position from 0. For
      // example, three sorted documents get 0, 1 and 2.
      long pageIndex = 0;
      foreach ( PlanDoc document in documentsAndComments.Documents )
        documentsAndComments.PlanDocPageIndex.Add(document.ID, pageIndex++);
      return documentsAndComments;
    }

    /// <summary>
    /// Like the selected-documents variant, but for all open comments on the project's non-deleted
    /// documents that have a non-zero item number. Inner joins mean a document appears only when it
    /// has such a comment, and internal-only comments skip their document too.
    /// </summary>
    public ProjectDocumentsAndComments GetProjectDocumentsAndOpenComments( long projectID )
    {
      ProjectDocumentsAndComments documentsAndComments = new ProjectDocumentsAndComments();
      foreach( AggregateDataObject result in StaticQueryExt.ExecuteList( PlanCommentDataAccess._documentReviewCommentsQuery, this.NewDataOperation(), new object[ 1 ]
       {
        projectID
       } ) )
      {
        PlanComment planComment = new PlanComment( this._session, result.GetDataObject<eplancomment>() );
        if( !planComment.IsInternalOnly )
        {
          documentsAndComments.Comments.Add( new ProjectCommentWithUserAndResolved() { Comment = planComment, UserComment = new PlanUserComment( this._session, result.GetDataObject<eplanusercomment>() ), ResolvedComment = new PlanResolvedComment( this._session, result.GetDataObject<eplanresolvedcomment>() ) } );
          PlanDoc planDoc = new PlanDoc( result.GetDataObject<eplandoc>() );
          documentsAndComments.CommentToDocumentMap.Add( planComment.ID, planDoc );
          // A document with several comments is added once and reached through
          // CommentToDocumentMap for each of its comments.
          if( documentsAndComments.Documents.Find( planDoc.ID ) == null )
            documentsAndComments.Documents.Add( planDoc );
        }
      }
      ( ( DataObjectListBase<PlanDoc> ) documentsAndComments.Documents ).Sort( ( IComparer<PlanDoc> ) new PlanDocCompareByBookmarkName() );
      long pageIndex = 0;
      foreach( PlanDoc document in documentsAndComments.Documents )
        documentsAndComments.PlanDocPageIndex.Add( document.ID, pageIndex++ );
      return documentsAndComments;
    }

    /// <summary>
    /// Open comments on documents linked through eplanreldoc with relation type 1 to any of the
    /// given plan document IDs, queried in slices passed to Slice with 512. Internal-only comments
    /// are dropped.
    /// </summary>
    public List<ProjectCommentWithUserAndResolved> GetOpenCommentsForApprovalDocuments( long projectID, IEnumerable<long> planDocIDs )
    {
      List<ProjectCommentWithUserAndResolved> commentsForApprovalDocuments = new List<ProjectCommentWithUserAndResolved>();
      foreach (IEnumerable<long> values in EnumerableUtils.Slice<long>(planDocIDs, 512))
      {
        foreach ( AggregateDataObject result in StaticQueryExt.ExecuteList(PlanCommentDataAccess._openCommentsForApprovedDocsQuery, this.NewDataOperation(),  new object[2]
        {
          projectID,
          ( object ) new InClauseList( ( IEnumerable ) values )
        } ) )
        {
          PlanRelatedDoc planRelatedDoc = new PlanRelatedDoc( result.GetDataObject<eplanreldoc>() );
          ProjectCommentWithUserAndResolved commentWithUserAndResolved = new ProjectCommentWithUserAndResolved();
          commentWithUserAndResolved.Comment = new PlanComment( this._session, result.GetDataObject<eplancomment>() );
          if( !commentWithUserAndResolved.Comment.IsInternalOnly )
          {
            // PlanDocID is overwritten with the value from the related-document row, replacing the
            // value read from the comment.
            commentWithUserAndResolved.Comment.PlanDocID = planRelatedDoc.PlanDocID;
            commentWithUserAndResolved.UserComment = new PlanUserComment( this._session, result.GetDataObject<eplanusercomment>() );
            // The resolved object is built only when the left join returned a resolved row.
            // Otherwise ResolvedComment stays unset, unlike the other readers.
            eplanresolvedcomment dataObject = result.GetDataObject<eplanresolvedcomment>();
            if( dataObject != null )
              commentWithUserAndResolved.ResolvedComment = new PlanResolvedComment( this._session, dataObject );
            commentsForApprovalDocuments.Add(commentWithUserAndResolved);
          }
        }
      }
      return commentsForApprovalDocuments;
    }

    /// <summary>
    /// Returns the plan document ID of each open comment on the given documents. IDs are not
    /// merged, so a document with three open comments appears three times.
    /// </summary>
    public List<long> GetDocsWithOpenComments( long projectID, IEnumerable<long> planDocIDs )
    {
      List<long> longList = new List<long>();
      foreach ( IEnumerable<long> values in EnumerableUtils.Slice<long>( planDocIDs, 512 ) )
      {
        foreach ( AggregateDataObject result in StaticQueryExt.ExecuteList( PlanCommentDataAccess._openCommentsQuery, this.NewDataOperation(), new object[2]
        {
          projectID,
          ( object ) new InClauseList( ( IEnumerable ) values )
        } ) )
        {
          PlanComment planComment = new PlanComment( this._session, result.GetDataObject<eplancomment>() );
          longList.Add( planComment.PlanDocID );
        }
      }
      return longList;
    }

    /// <summary>
    /// Static, so it can be called with any session. It reads the comment's log rows through
    /// PlanCommentLogDataAccess and maps each to an entry. The stored action number is cast to
    /// PlanCommentAction, and the user name comes from the joined account row.
    /// </summary>
    public static List<PlanCommentLogEntry> GetLogEntriesForComment( Session session, long commentID )
    {
      List<PlanCommentLogEntry> commentLogEntryList = new List<PlanCommentLogEntry>();
      PlanCommentLogDataAccess logDataAccess = new PlanCommentLogDataAccess( session );
      foreach( AggregateDataObject result in logDataAccess.GetCommentLogEntriesForComment( commentID ) )
      {
        PlanCommentLogEntry planCommentLogEntry = new PlanCommentLogEntry();
        planCommentLogEntry.Action = ( PlanCommentAuditEntry.PlanCommentAction ) result.GetDataObject<eplancommentlog>().actionnum;
        planCommentLogEntry.CommentID = result.GetDataObject<eplancommentlog>().epcommentnum;
        planCommentLogEntry.LogDate = result.GetDataObject<eplancommentlog>().logdate;
        planCommentLogEntry.UserName = result.GetDataObject<useraccount>().username;
        commentLogEntryList.Add( planCommentLogEntry );
      }
      return commentLogEntryList;
    }

    /// <summary>
    /// Removes, not just marks, every comment stored on the plan document, whatever its status. It
    /// collects the comment IDs, then deletes standard-comment links, logs, user text, resolved
    /// text and markup links before the comment rows. No comments means no queries run.
    /// </summary>
    public void DeleteDocumentReviewComments( long planDocID )
    {
      List<long> commentIDs = new List<long>();
      foreach ( AggregateDataObject result in StaticQueryExt.ExecuteList( PlanCommentDataAccess._queryGetPlanCommentsByIdList, this.NewDataOperation(), new object[1]
      {
        planDocID
      } ) )
      {
        PlanComment planComment = new PlanComment( this._session, result.GetDataObject<eplancomment>() );
        commentIDs.Add( planComment.ID );
      }
      // Returning early keeps the delete queries from running with an empty IN list.
      if( commentIDs.Count <= 0 )
        return;
      // Dependent rows go first and the comment rows last. Each delete is a separate call with no
      // shared transaction.
      this.ExecuteDeletePlanComments( PlanCommentDataAccess._queryDeletePlanCommentReferences, commentIDs );
      this.ExecuteDeletePlanComments( PlanCommentDataAccess._queryDeletePlanCommentLogs, commentIDs );
      this.ExecuteDeletePlanComments( PlanCommentDataAccess._queryDeletePlanUserComments, commentIDs );
      this.ExecuteDeletePlanComments( PlanCommentDataAccess._queryDeletePlanResolvedComments, commentIDs );
      this.ExecuteDeletePlanComments( PlanCommentDataAccess._queryDeletePlanMarkupReferences, commentIDs );
      this.ExecuteDeletePlanComments( PlanCommentDataAccess._queryDeletePlanComments, commentIDs );
    }

    /// <summary>
    /// Runs one delete with all comment IDs in a single IN list. Unlike the readers, it does not
    /// split them into slices.
    /// </summary>
    private void ExecuteDeletePlanComments( IModifierQuery query, List<long> commentIDs )
    {
      InClauseList inClauseList = new InClauseList( ( ICollection ) commentIDs );
      StaticQueryExt.Execute( query, this.NewDataOperation(), new object[1]
      {
        inClauseList
      } );
    }

    /// <summary>
    /// Inserts the whole list in one call.
    /// </summary>
    public void AddCommentxStandardComment( PlanDCxCommentList dcxComment )
    {
      this.NewDataOperation().Insert<PlanDCxComment>( ( IList<PlanDCxComment> ) dcxComment );
    }

    /// <summary>
    /// Standard-comment link rows for open comments in the project whose comment ITEMNUM is among
    /// the given IDs. The IDs go into one IN list without slicing.
    /// </summary>
    public PlanDCxCommentList GetInUseStandardComments( long projectID, IEnumerable<long> planDocIDs )
    {
      PlanDCxCommentList dcxCommentList = new PlanDCxCommentList();
      foreach ( AggregateDataObject result in StaticQueryExt.ExecuteList( PlanCommentDataAccess._standardCommentsInUseQuery, this.NewDataOperation(), new object[2]
      {
        projectID,
        ( object ) new InClauseList( ( IEnumerable ) planDocIDs )
      } ) )
      {
        PlanDCxComment planDcxComment = new PlanDCxComment( result.GetDataObject<eplandcxcomment>() );
        ( ( DataObjectListBase<PlanDCxComment> ) dcxCommentList ).Add( planDcxComment );
      }
      return dcxCommentList;
    }

    /// <summary>
    /// Each predefined comment paired with its review type mappings, ordered by tag. A comment
    /// mapped twice appears twice, each time with that mapping's review type and department.
    /// </summary>
    public PlanPredefinedCommentList GetMappedStandardComments()
    {
      PlanPredefinedCommentList predefinedCommentList = new PlanPredefinedCommentList();
      foreach ( AggregateDataObject result in StaticQueryExt.ExecuteList( PlanCommentDataAccess._getMappedStandardComments, this.NewDataOperation() ) )
      {
        PlanPredefinedComment predefinedComment = new PlanPredefinedComment( result.GetDataObject<eplandefcomment>() );
        predefinedComment.ReviewTypeID = result.GetDataObject<eplandcxreviewtype>().epreviewtypenum;
        predefinedComment.DepartmentID = result.GetDataObject<eplandcxreviewtype>().epdepartmentnum;
        predefinedCommentList.Add( predefinedComment );
      }
      return predefinedCommentList;
    }

    /// <summary>
    /// Deletes every review-type mapping row whose review type number is not -1.
    /// </summary>
    public void RemoveReviewTypexStandardComment()
    {
      StaticQueryExt.Execute( ( IModifierQuery ) PlanCommentDataAccess._deleteReviewTypexStandardComment, this.NewDataOperation() );
    }

    /// <summary>
    /// Inserts the whole list of mapping rows in one call.
    /// </summary>
    public void AddReviewTypexStandardComment( PlanDCxReviewTypeList dcxReviewType )
    {
      this.NewDataOperation().Insert<PlanDCxReviewType>( ( IList<PlanDCxReviewType> ) dcxReviewType );
    }

    /// <summary>
    /// Every predefined comment, with no filter, ordered by tag.
    /// </summary>
    public PlanPredefinedCommentList GetPredefinedComments()
    {
      OrderClause orderClause = new OrderClause();
      orderClause.Add( eplandefcomment.Columns.EPTAG, OrderType.Ascending );
      return this.NewDataOperation().SelectList<PlanPredefinedCommentList>( ( WhereClause ) null, orderClause );
    }

    /// <summary>
    /// Predefined comments mapped to the given review type and department. Matching mapping rows
    /// can repeat a comment, so each ID is kept once by a linear search of the list built so far.
    /// </summary>
    public PlanPredefinedCommentList GetFilteredStandardComments( long reviewTypeID, long departmentID )
    {
      PlanPredefinedCommentList predefinedCommentList = new PlanPredefinedCommentList();
      foreach ( AggregateDataObject result in StaticQueryExt.ExecuteList( PlanCommentDataAccess._getFilteredStandardComments, this.NewDataOperation(), new object[2]
      {
        reviewTypeID,
        departmentID
      } ) )
      {
        PlanPredefinedComment comment = new PlanPredefinedComment( result.GetDataObject<eplandefcomment>() );
        if( predefinedCommentList.Find( ( Predicate<PlanPredefinedComment> ) ( c => c.ID == comment.ID ) ) == null )
          ( ( DataObjectListBase<PlanPredefinedComment> ) predefinedCommentList ).Add( comment );
      }
      return predefinedCommentList;
    }

    /// <summary>
    /// Deletes the link row only when the comment, markup file and markup IDs all match.
    /// </summary>
    public void DeleteCommentMarkupLink( long commentID, long markupFileID, long markupID )
    {
      StaticQueryExt.Execute( ( IModifierQuery ) PlanCommentDataAccess._deleteCommentMarkupLink, this.NewDataOperation(), new object[3]
      {
        commentID,
        markupFileID,
        markupID
      } );
    }

    /// <summary>
    /// Keeps at most one link for a markup, identified by file and markup ID. An existing link to
    /// the same comment is left alone. A link to another comment is moved to this one. With no
    /// link, a new one is inserted. For example, if markup 7 in file 3 points to comment 20 and
    /// this is called with comment 25, that row now points to 25.
    /// </summary>
    public void LinkCommentToMarkup( long commentID, long markupFileID, long markupID )
    {
      PlanCommentXMarkup linkedToMarkup = StaticQueryExt.ExecuteAs<PlanCommentXMarkup>( PlanCommentDataAccess._findCommentLinkedToMarkup, this.NewDataOperation(), new object[2]
      {
        markupFileID,
        markupID
      } );
      if( linkedToMarkup != null )
      {
        if( linkedToMarkup.CommentID == commentID )
          return;
        WhereClause whereClause = new WhereClause();
        whereClause.Add( eplancommentxmarkup.Columns.MARKUPITEMNUM, ( object ) markupFileID );
        whereClause.Add( eplancommentxmarkup.Columns.MARKUPNUM, ( object ) markupID );
        linkedToMarkup.CommentID = commentID;
        // The WHERE clause names only the markup pair, so the row is found by the markup and its
        // comment is replaced.
        this.NewDataOperation().Update<PlanCommentXMarkup>( linkedToMarkup, whereClause );
      }
      else
      {
        linkedToMarkup = new PlanCommentXMarkup( this._session );
        linkedToMarkup.CommentID = commentID;
        linkedToMarkup.MarkupFileID = markupFileID;
        linkedToMarkup.MarkupID = markupID;
        this.NewDataOperation().Insert<PlanCommentXMarkup>( linkedToMarkup );
      }
    }

    /// <summary>
    /// Returns the link for one markup. LinkCommentToMarkup treats a null result from this query as
    /// no link.
    /// </summary>
    public PlanCommentXMarkup GetLinkForMarkup( long markupFileID, long markupID )
    {
      return StaticQueryExt.ExecuteAs<PlanCommentXMarkup>( PlanCommentDataAccess._findCommentLinkedToMarkup, this.NewDataOperation(), new object[2]
      {
        markupFileID,
        markupID
      } );
    }

    /// <summary>
    /// Links for many markups of one markup file. The markup IDs form a single IN list without
    /// slicing.
    /// </summary>
    public PlanCommentXMarkupList GetLinksForMarkups( long markupFileID, IEnumerable<long> markupIDs )
    {
      DataObjectList<eplancommentxmarkup> dataObjectList = StaticQueryExt.ExecuteList<eplancommentxmarkup>( PlanCommentDataAccess._findCommentsLinkedToMarkups, this.NewDataOperation(), new object[2]
      {
        markupFileID,
        ( object ) new InClauseList( ( IEnumerable ) markupIDs )
      } );
      PlanCommentXMarkupList commentXmarkupList = new PlanCommentXMarkupList();
      foreach ( eplancommentxmarkup dataObject in dataObjectList )
        ( ( DataObjectListBase<PlanCommentXMarkup> ) commentXmarkupList ).Add( new PlanCommentXMarkup( this._session, dataObject ) );
      return commentXmarkupList;
    }

    /// <summary>
    /// Every comment link in one markup file.
    /// </summary>
    public PlanCommentXMarkupList GetCommentLinksForMarkupLayer( long markupFileID )
    {
      DataObjectList<eplancommentxmarkup> dataObjectList = StaticQueryExt.ExecuteList<eplancommentxmarkup>( PlanCommentDataAccess._findCommentsLinkedToMarkupLayer, this.NewDataOperation(), new object[1]
      {
        markupFileID
      } );
      PlanCommentXMarkupList commentXmarkupList = new PlanCommentXMarkupList();
      foreach ( eplancommentxmarkup dataObject in dataObjectList )
        ( ( DataObjectListBase<PlanCommentXMarkup> ) commentXmarkupList ).Add( new PlanCommentXMarkup( this._session, dataObject ) );
      return commentXmarkupList;
    }

    /// <summary>
    /// Labels a comment with a review cycle number, and appends "*" when the date falls before that
    /// cycle's start. The first cycle in list order whose end is on or after the date wins, so the
    /// result depends on list order. For example, with cycle 1 on days 1–10 and cycle 2 on days
    /// 15–20, day 12 gives "2*" and day 5 gives "1".
    /// </summary>
    private string GetCommentReviewCycle( PlanReviewCycleList reviewCycles, DateTime commentDate )
    {
      string commentReviewCycle = null;
      foreach ( PlanReviewCycle reviewCycle in ( DataObjectListBase<PlanReviewCycle> ) reviewCycles )
      {
        if( commentDate <= reviewCycle.EndDate )
        {
          commentReviewCycle = reviewCycle.ReviewCycleNumber.ToString();
          if( commentDate < reviewCycle.StartDate )
          {
            commentReviewCycle = string.Format( "{0}*", commentReviewCycle );
            break;
          }
          break;
        }
      }
      // No cycle ends on or after the date. If the last cycle is open, its number is used, with a
      // star when the date is before its start. Otherwise the label is the count plus one with a
      // star. For example, day 25 against two closed cycles gives "3*", and an empty list gives
      // "1*".
      if( commentReviewCycle == null )
      {
        PlanReviewCycle planReviewCycle = (PlanReviewCycle)null;
        if( reviewCycles.Count > 0 )
          planReviewCycle = reviewCycles[reviewCycles.Count - 1];
        if( planReviewCycle != null && planReviewCycle.Status == PlanReviewCycle.ReviewCycleStatus.Open )
        {
          commentReviewCycle = planReviewCycle.ReviewCycleNumber.ToString();
          if( commentDate < planReviewCycle.StartDate )
            commentReviewCycle = string.Format( "{0}*", commentReviewCycle );
        }
        else
          commentReviewCycle = string.Format( "{0}*", ( reviewCycles.Count + 1 ) );
      }
      return commentReviewCycle;
    }

    /// <summary>
    /// Adds one equals condition per value, joined by Or. The conditions go into a nested clause,
    /// which stands in parentheses, so the group stays separate from earlier conditions. An empty
    /// list adds nothing.
    /// </summary>
    private static void AddLongsAsInClause( WhereClause wc, string column, List<long> values )
    {
      WhereClause group = new WhereClause();
      foreach( long num in values )
      {
        group.Add( column, ( object ) num, Operator.Equals, Connector.Or );
      }
      wc.Add( group, Connector.And );
    }

    /// <summary>
    /// A comment row exists in this result only when its department and user text rows exist,
    /// because those are inner joins. Resolved text, plan document and markup link are left joins
    /// and may be empty. The one value is the comment ID.
    /// </summary>
    private static IQuery _reviewCommentQueryByCommentID = ( IQuery ) Select.Columns( new DatabaseColumn[20]
   {
    eplancomment.Columns.All,
    eplandoc.Columns.EPLANDOCNUM,
    eplandoc.Columns.EPDISCIPLINENUM,
    eplandoc.Columns.EPSUBTYPENUM,
    eplanusercomment.Columns.EPTEXT,
    eplanusercomment.Columns.EPTEXTDATE,
    eplanusercomment.Columns.DOCREVNUM,
    eplanusercomment.Columns.PAGENUM,
    eplandepartment.Columns.EPDEPARTMENTNUM,
    eplandepartment.Columns.EPDEPTNAME,
    eplandepartment.Columns.EPPREFIXPART,
    eplandepartment.Columns.FLAGS,
    eplancommentxmarkup.Columns.EPCOMMENTNUM,
    eplancommentxmarkup.Columns.MARKUPITEMNUM,
    eplancommentxmarkup.Columns.MARKUPNUM,
    eplanresolvedcomment.Columns.EPLANCOMMENTNUM,
    eplanresolvedcomment.Columns.EPTEXT,
    eplanresolvedcomment.Columns.EPTEXTDATE,
    eplanresolvedcomment.Columns.DOCREVNUM,
    eplanresolvedcomment.Columns.PAGENUM
   } ).From<eplancomment>().InnerJoin<eplandepartment>().On.Column( eplandepartment.Columns.EPDEPARTMENTNUM ).Equals.Column( eplancomment.Columns.EPDEPARTMENTNUM ).InnerJoin<eplanusercomment>().On.Column( eplanusercomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).LeftOuterJoin<eplanresolvedcomment>().On.Column( eplanresolvedcomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).LeftOuterJoin<eplandoc>().On.Column( eplandoc.Columns.EPLANDOCNUM ).Equals.Column( eplancomment.Columns.EPLANDOCNUM ).LeftOuterJoin<eplancommentxmarkup>().On.Column( eplancommentxmarkup.Columns.EPCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).Where.Column( eplancomment.Columns.EPCOMMENTNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// Deletes a comment's standard-comment link rows. DeleteReviewComment calls it.
    /// </summary>
    private static IModifierQuery<eplandcxcomment> _deleteCommentxStandardComment = ( IModifierQuery<eplandcxcomment> ) Meldanix.Data.Delete<eplandcxcomment>.Where.Column( eplandcxcomment.Columns.EPCOMMENTNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// Sets STATUS to 3 for one comment ID. The document, project and per-document list queries
    /// exclude that status.
    /// </summary>
    private static IModifierQuery<eplancomment> _markReviewCommentDeleted = ( IModifierQuery<eplancomment> ) Meldanix.Data.Update<eplancomment>.Set.Column( eplancomment.Columns.STATUS ).Equals.ConstantValue( ( object ) 3L ).Where.Column( eplancomment.Columns.EPCOMMENTNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// Comments with status other than 3 on non-deleted documents of one project, with user text,
    /// department, resolved text, markup link and document columns. Ordered by department prefix,
    /// then display number.
    /// </summary>
    private static IQuery _documentCommentsQuery = ( IQuery ) Select.Columns( new DatabaseColumn[21] { eplancomment.Columns.All,  eplanusercomment.Columns.EPTEXT, eplanusercomment.Columns.EPTEXTDATE, eplanusercomment.Columns.DOCREVNUM,  eplanusercomment.Columns.PAGENUM, eplandepartment.Columns.EPDEPARTMENTNUM, eplandepartment.Columns.EPDEPTNAME, eplandepartment.Columns.EPPREFIXPART, eplandepartment.Columns.FLAGS, eplancommentxmarkup.Columns.EPCOMMENTNUM, eplancommentxmarkup.Columns.MARKUPITEMNUM, eplancommentxmarkup.Columns.MARKUPNUM, eplanresolvedcomment.Columns.EPLANCOMMENTNUM, eplanresolvedcomment.Columns.EPTEXT, eplanresolvedcomment.Columns.EPTEXTDATE, eplanresolvedcomment.Columns.DOCREVNUM,  eplanresolvedcomment.Columns.PAGENUM, eplandoc.Columns.EPLANDOCNUM, eplandoc.Columns.EPDISCIPLINENUM, eplandoc.Columns.EPSUBTYPENUM, eplandoc.Columns.EPEXTERNALIDENTIFIER }).From<eplancomment>().InnerJoin<eplandoc>().On.Column( eplandoc.Columns.EPLANDOCNUM ).Equals.Column( eplancomment.Columns.EPLANDOCNUM ).InnerJoin<eplandepartment>().On.Column( eplandepartment.Columns.EPDEPARTMENTNUM ).Equals.Column( eplancomment.Columns.EPDEPARTMENTNUM ).InnerJoin<eplanusercomment>().On.Column( eplanusercomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).LeftOuterJoin<eplanresolvedcomment>().On.Column( eplanresolvedcomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).LeftOuterJoin<eplancommentxmarkup>().On.Column( eplancommentxmarkup.Columns.EPCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).Where.Column( eplancomment.Columns.STATUS ).NotEquals.ConstantValue( (object) 3L ).And.Column( eplandoc.Columns.DELETEDITEM ).Equals.ConstantValue( (object) 0 ).And.Column( eplancomment.Columns.EPPROJECTNUM ).Equals.Value.OrderAscendingBy.Column( eplandepartment.Columns.EPPREFIXPART ).OrderAscendingBy.Column( eplancomment.Columns.EPDISPLAYIDPART ).EndQuery;
    /// <summary>
    /// Comments with status other than 3 in one project whose ITEMNUM is 0, with user text,
    /// department and optional resolved text. Same ordering as the document query.
    /// </summary>
    private static IQuery _projectCommentsQuery = ( IQuery ) Select.Columns( new DatabaseColumn[14]
   {
    eplancomment.Columns.All,
    eplanusercomment.Columns.EPTEXT,
    eplanusercomment.Columns.EPTEXTDATE,
    eplanusercomment.Columns.DOCREVNUM,
    eplanusercomment.Columns.PAGENUM,
    eplandepartment.Columns.EPDEPARTMENTNUM,
    eplandepartment.Columns.EPDEPTNAME,
    eplandepartment.Columns.EPPREFIXPART,
    eplandepartment.Columns.FLAGS,
    eplanresolvedcomment.Columns.EPLANCOMMENTNUM,
    eplanresolvedcomment.Columns.EPTEXT,
    eplanresolvedcomment.Columns.EPTEXTDATE,
    eplanresolvedcomment.Columns.DOCREVNUM,
    eplanresolvedcomment.Columns.PAGENUM
   } ).From<eplancomment>().InnerJoin<eplanusercomment>().On.Column( eplanusercomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).InnerJoin<eplandepartment>().On.Column( eplandepartment.Columns.EPDEPARTMENTNUM ).Equals.Column( eplancomment.Columns.EPDEPARTMENTNUM ).LeftOuterJoin<eplanresolvedcomment>().On.Column( eplanresolvedcomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).Where.Column( eplancomment.Columns.STATUS ).NotEquals.ConstantValue( (object) 3L ).And.Column( eplancomment.Columns.EPPROJECTNUM ).Equals.Value.And.Column( eplancomment.Columns.ITEMNUM ).Equals.ConstantValue( (object) 0 ).OrderAscendingBy.Column( eplandepartment.Columns.EPPREFIXPART ).OrderAscendingBy.Column( eplancomment.Columns.EPDISPLAYIDPART ).EndQuery;
    /// <summary>
    /// The markup item joined to a comment's link row. The value is the comment ID.
    /// </summary>
    private static IQuery _markupRevisionQuery = ( IQuery ) Select.From<markupitem>().InnerJoin<eplancommentxmarkup>().On.Column( markupitem.Columns.MARKUPITEMNUM ).Equals.Column( eplancommentxmarkup.Columns.MARKUPITEMNUM ).Where.Column( eplancommentxmarkup.Columns.EPCOMMENTNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// Starts from the project and inner joins comment, document, user text and department, with
    /// left joins for resolved text and markup link. Filters on status other than 3, non-deleted
    /// document, project ID and the document's item number.
    /// </summary>
    private static IQuery _projReviewCommentsQueryForDocument = ( IQuery ) Select.Columns( new DatabaseColumn[31] { eplanproject.Columns.All, eplancomment.Columns.EPCOMMENTNUM, eplancomment.Columns.EPPROJECTNUM, eplancomment.Columns.PAGENUM, eplancomment.Columns.EPDISCIPLINENUM, eplancomment.Columns.STATUS, eplancomment.Columns.RESOLVEDUSERNUM, eplancomment.Columns.USERNUM, eplancomment.Columns.EPSUBTYPENUM, eplancomment.Columns.EPDEPARTMENTNUM, eplancomment.Columns.FLAGS, eplancomment.Columns.EPDISPLAYIDPART,  eplandoc.Columns.EPLANDOCNUM, eplandoc.Columns.EPDISCIPLINENUM, eplandoc.Columns.EPSUBTYPENUM, eplanusercomment.Columns.EPTEXT, eplanusercomment.Columns.EPTEXTDATE, eplanusercomment.Columns.DOCREVNUM, eplanusercomment.Columns.PAGENUM, eplandepartment.Columns.EPDEPARTMENTNUM, eplandepartment.Columns.EPDEPTNAME, eplandepartment.Columns.EPPREFIXPART, eplandepartment.Columns.FLAGS, eplancommentxmarkup.Columns.EPCOMMENTNUM, eplancommentxmarkup.Columns.MARKUPITEMNUM, eplancommentxmarkup.Columns.MARKUPNUM, eplanresolvedcomment.Columns.EPLANCOMMENTNUM, eplanresolvedcomment.Columns.EPTEXT, eplanresolvedcomment.Columns.EPTEXTDATE, eplanresolvedcomment.Columns.DOCREVNUM, eplanresolvedcomment.Columns.PAGENUM}).From<eplanproject>().InnerJoin<eplancomment>().On.Column( eplancomment.Columns.EPPROJECTNUM ).Equals.Column( eplanproject.Columns.EPPROJECTNUM ).InnerJoin<eplandoc>().On.Column( eplandoc.Columns.EPLANDOCNUM ).Equals.Column( eplancomment.Columns.EPLANDOCNUM ).InnerJoin<eplanusercomment>().On.Column( eplanusercomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).InnerJoin<eplandepartment>().On.Column( eplandepartment.Columns.EPDEPARTMENTNUM ).Equals.Column( eplancomment.Columns.EPDEPARTMENTNUM ).LeftOuterJoin<eplanresolvedcomment>().On.Column( eplanresolvedcomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).LeftOuterJoin<eplancommentxmarkup>().On.Column( eplancommentxmarkup.Columns.EPCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).Where.Column( eplancomment.Columns.STATUS ).NotEquals.ConstantValue( (object) 3L ).And.Column( eplandoc.Columns.DELETEDITEM ).Equals.ConstantValue( (object) 0 ).And.Column( eplanproject.Columns.EPPROJECTNUM ).Equals.Value.And.Column( eplandoc.Columns.ITEMNUM ).Equals.Value.OrderAscendingBy.Column( eplandepartment.Columns.EPPREFIXPART ).OrderAscendingBy.Column( eplancomment.Columns.EPDISPLAYIDPART ).EndQuery;
    /// <summary>
    /// A comment and its department in one row, for rendering the displayed ID.
    /// </summary>
    private static IQuery _commentAndDepartmentQuery = ( IQuery ) Select.Columns( new DatabaseColumn[5]
   {
    eplancomment.Columns.All,
    eplandepartment.Columns.EPDEPARTMENTNUM,
    eplandepartment.Columns.EPDEPTNAME,
    eplandepartment.Columns.EPPREFIXPART,
    eplandepartment.Columns.FLAGS
   } ).From<eplancomment>().InnerJoin<eplandepartment>().On.Column( eplancomment.Columns.EPDEPARTMENTNUM ).Equals.Column( eplandepartment.Columns.EPDEPARTMENTNUM ).Where.Column( eplancomment.Columns.EPCOMMENTNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// Left joins from documents, with the status 1 condition inside the comment join. Every listed
    /// non-deleted document returns, with or without an open comment. Takes the project ID and an
    /// IN list of document IDs, ordered by document ID.
    /// </summary>
    private static IQuery _selectedDocumentReviewCommentsQuery = ( IQuery ) Select.Columns( new DatabaseColumn[15]
   {
    eplandoc.Columns.ITEMNUM,
    eplandoc.Columns.EPEXTERNALIDENTIFIER,
    eplandoc.Columns.EPLANDOCNUM,
    eplandoc.Columns.DOCREVNUM,
    eplancomment.Columns.EPCOMMENTNUM,
    eplancomment.Columns.ITEMNUM,
    eplancomment.Columns.STATUS,
    eplancomment.Columns.EPDEPARTMENTNUM,
    eplancomment.Columns.EPDISPLAYIDPART,
    eplancomment.Columns.FLAGS,
    eplanusercomment.Columns.EPTEXT,
    eplanusercomment.Columns.PAGENUM,
    eplanusercomment.Columns.DOCREVNUM,
    eplanresolvedcomment.Columns.EPTEXT,
    eplanresolvedcomment.Columns.PAGENUM
   } ).From<eplandoc>().LeftOuterJoin<eplancomment>().On.Column( eplandoc.Columns.EPLANDOCNUM ).Equals.Column( eplancomment.Columns.EPLANDOCNUM ).And.Column( eplancomment.Columns.STATUS ).Equals.ConstantValue( (object) 1L ).LeftOuterJoin<eplanusercomment>().On.Column( eplanusercomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).LeftOuterJoin<eplanresolvedcomment>().On.Column( eplanresolvedcomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).Where.Column( eplandoc.Columns.DELETEDITEM ).Equals.ConstantValue( (object) 0 ).And.Column( eplandoc.Columns.EPPROJECTNUM ).Equals.Value.And.Column( eplandoc.Columns.EPLANDOCNUM ).In.Values.OrderAscendingBy.Column( eplandoc.Columns.EPLANDOCNUM ).EndQuery;
    /// <summary>
    /// Open comments (status 1) with a non-zero item number on the project's non-deleted documents,
    /// ordered by department number.
    /// </summary>
    private static IQuery _documentReviewCommentsQuery = ( IQuery ) Select.Columns( new DatabaseColumn[14]
   {
    eplancomment.Columns.EPCOMMENTNUM,
    eplancomment.Columns.ITEMNUM,
    eplancomment.Columns.STATUS,
    eplancomment.Columns.EPDEPARTMENTNUM,
    eplancomment.Columns.EPDISPLAYIDPART,
    eplancomment.Columns.FLAGS,
    eplandoc.Columns.ITEMNUM,
    eplandoc.Columns.EPEXTERNALIDENTIFIER,
    eplandoc.Columns.EPLANDOCNUM,
    eplandoc.Columns.DOCREVNUM,
    eplanusercomment.Columns.EPTEXT,
    eplanusercomment.Columns.PAGENUM,
    eplanresolvedcomment.Columns.EPTEXT,
    eplanresolvedcomment.Columns.PAGENUM
   } ).From<eplancomment>().InnerJoin<eplandoc>().On.Column( eplancomment.Columns.EPLANDOCNUM ).Equals.Column( eplandoc.Columns.EPLANDOCNUM ).InnerJoin<eplanusercomment>().On.Column( eplanusercomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).LeftOuterJoin<eplanresolvedcomment>().On.Column( eplanresolvedcomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).Where.Column( eplandoc.Columns.DELETEDITEM ).Equals.ConstantValue( (object) 0 ).And.Column( eplandoc.Columns.EPPROJECTNUM ).Equals.Value.And.Column( eplancomment.Columns.STATUS ).Equals.ConstantValue( (object) 1L ).And.Column( eplancomment.Columns.ITEMNUM ).NotEquals.ConstantValue( (object) 0 ).OrderAscendingBy.Column( eplancomment.Columns.EPDEPARTMENTNUM ).EndQuery;
    /// <summary>
    /// Joins a comment's document to eplanreldoc on the related-document column, keeps relation
    /// type 1 and open comments, and filters the owning document by the IN list. Ordered by
    /// department, then display number.
    /// </summary>
    private static IQuery _openCommentsForApprovedDocsQuery = ( IQuery ) Select.Columns( new DatabaseColumn[10]
   {
    eplancomment.Columns.EPLANDOCNUM,
    eplancomment.Columns.STATUS,
    eplancomment.Columns.EPDEPARTMENTNUM,
    eplancomment.Columns.EPDISPLAYIDPART,
    eplancomment.Columns.FLAGS,
    eplanreldoc.Columns.EPLANDOCNUM,
    eplanusercomment.Columns.EPTEXT,
    eplanusercomment.Columns.PAGENUM,
    eplanresolvedcomment.Columns.EPTEXT,
    eplanresolvedcomment.Columns.PAGENUM
   } ).From<eplancomment>().InnerJoin<eplanreldoc>().On.Column( eplancomment.Columns.EPLANDOCNUM ).Equals.Column( eplanreldoc.Columns.EPLANRELDOCNUM ).InnerJoin<eplanusercomment>().On.Column( eplanusercomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).LeftOuterJoin<eplanresolvedcomment>().On.Column( eplanresolvedcomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).Where.Column( eplancomment.Columns.STATUS ).Equals.ConstantValue( (object) 1L ).And.Column( eplanreldoc.Columns.EPRELTYPE ).Equals.ConstantValue( (object) 1L ).And.Column( eplancomment.Columns.EPPROJECTNUM ).Equals.Value.And.Column( eplanreldoc.Columns.EPLANDOCNUM ).In.Values.OrderAscendingBy.Column( eplancomment.Columns.EPDEPARTMENTNUM ).OrderAscendingBy.Column( eplancomment.Columns.EPDISPLAYIDPART ).EndQuery;
    /// <summary>
    /// Open comments with user text in the project, for documents in the IN list.
    /// GetDocsWithOpenComments uses it.
    /// </summary>
    private static IQuery _openCommentsQuery = ( IQuery ) Select.From<eplancomment>().InnerJoin<eplanusercomment>().On.Column( eplanusercomment.Columns.EPLANCOMMENTNUM ).Equals.Column( eplancomment.Columns.EPCOMMENTNUM ).Where.Column( eplancomment.Columns.STATUS ).Equals.ConstantValue( (object) 1L ).And.Column( eplancomment.Columns.EPPROJECTNUM ).Equals.Value.And.Column( eplancomment.Columns.EPLANDOCNUM ).In.Values.EndQuery;
    /// <summary>
    /// Every comment on one plan document, whatever its status, which DeleteDocumentReviewComments
    /// then deletes.
    /// </summary>
    private static IQuery _queryGetPlanCommentsByIdList = ( IQuery ) Select.From<eplancomment>().Where.Column( eplancomment.Columns.EPLANDOCNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// These six deletes each take one IN list of comment IDs, and DeleteDocumentReviewComments
    /// runs them in the order declared here.
    /// </summary>
    private static IModifierQuery _queryDeletePlanCommentReferences = ( IModifierQuery ) Meldanix.Data.Delete<eplandcxcomment>.Where.Column( eplandcxcomment.Columns.EPCOMMENTNUM ).In.Values.EndQuery;
    private static IModifierQuery _queryDeletePlanCommentLogs = ( IModifierQuery ) Meldanix.Data.Delete<eplancommentlog>.Where.Column( eplancommentlog.Columns.EPCOMMENTNUM ).In.Values.EndQuery;
    private static IModifierQuery _queryDeletePlanUserComments = ( IModifierQuery ) Meldanix.Data.Delete<eplanusercomment>.Where.Column( eplanusercomment.Columns.EPLANCOMMENTNUM ).In.Values.EndQuery;
    private static IModifierQuery _queryDeletePlanResolvedComments = ( IModifierQuery ) Meldanix.Data.Delete<eplanresolvedcomment>.Where.Column( eplanresolvedcomment.Columns.EPLANCOMMENTNUM ).In.Values.EndQuery;
    private static IModifierQuery _queryDeletePlanMarkupReferences = ( IModifierQuery ) Meldanix.Data.Delete<eplancommentxmarkup>.Where.Column( eplancommentxmarkup.Columns.EPCOMMENTNUM ).In.Values.EndQuery;
    private static IModifierQuery _queryDeletePlanComments = ( IModifierQuery ) Meldanix.Data.Delete<eplancomment>.Where.Column( eplancomment.Columns.EPCOMMENTNUM ).In.Values.EndQuery;
    /// <summary>
    /// Standard-comment link rows for open comments of one project whose ITEMNUM is in the IN list.
    /// </summary>
    private static IQuery _standardCommentsInUseQuery = ( IQuery ) Select.From<eplandcxcomment>().InnerJoin<eplancomment>().On.Column( eplancomment.Columns.EPCOMMENTNUM ).Equals.Column( eplandcxcomment.Columns.EPCOMMENTNUM ).Where.Column( eplancomment.Columns.STATUS ).Equals.ConstantValue( (object) 1L ).And.Column( eplancomment.Columns.EPPROJECTNUM ).Equals.Value.And.Column( eplancomment.Columns.ITEMNUM ).In.Values.EndQuery;
    /// <summary>
    /// Predefined comments with their mapping rows, one row per mapping, ordered by tag.
    /// </summary>
    private static IQuery _getMappedStandardComments = ( IQuery ) Select.Columns( new DatabaseColumn[2]
   {
    eplandefcomment.Columns.All,
    eplandcxreviewtype.Columns.All
   } ).From<eplandefcomment>().InnerJoin<eplandcxreviewtype>().On.Column( eplandefcomment.Columns.EPDEFCOMMENTNUM ).Equals.Column( eplandcxreviewtype.Columns.EPDEFCOMMENTNUM ).OrderAscendingBy.Column( eplandefcomment.Columns.EPTAG ).EndQuery;
    /// <summary>
    /// Removes mapping rows whose review type number is not -1. RemoveReviewTypexStandardComment
    /// runs it with no values.
    /// </summary>
    private static IModifierQuery<eplandcxreviewtype> _deleteReviewTypexStandardComment = ( IModifierQuery<eplandcxreviewtype> ) Meldanix.Data.Delete<eplandcxreviewtype>.Where.Column( eplandcxreviewtype.Columns.EPREVIEWTYPENUM ).NotEquals.ConstantValue( (object) -1 ).EndQuery;
    /// <summary>
    /// Predefined comments mapped to one review type and one department. The values are passed in
    /// that order.
    /// </summary>
    private static IQuery _getFilteredStandardComments = ( IQuery ) Select.From<eplandefcomment>().InnerJoin<eplandcxreviewtype>().On.Column( eplandefcomment.Columns.EPDEFCOMMENTNUM ).Equals.Column( eplandcxreviewtype.Columns.EPDEFCOMMENTNUM ).Where.Column( eplandcxreviewtype.Columns.EPREVIEWTYPENUM ).Equals.Value.And.Column( eplandcxreviewtype.Columns.EPDEPARTMENTNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// Removes the single link that matches a comment, markup file and markup.
    /// </summary>
    private static IModifierQuery<eplancommentxmarkup> _deleteCommentMarkupLink = ( IModifierQuery<eplancommentxmarkup> ) Meldanix.Data.Delete<eplancommentxmarkup>.Where.Column( eplancommentxmarkup.Columns.EPCOMMENTNUM ).Equals.Value.And.Column( eplancommentxmarkup.Columns.MARKUPITEMNUM ).Equals.Value.And.Column( eplancommentxmarkup.Columns.MARKUPNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// The link for one markup, identified by markup file and markup ID.
    /// </summary>
    private static IQuery _findCommentLinkedToMarkup = ( IQuery ) Select.From<eplancommentxmarkup>().Where.Column( eplancommentxmarkup.Columns.MARKUPITEMNUM ).Equals.Value.And.Column( eplancommentxmarkup.Columns.MARKUPNUM ).Equals.Value.EndQuery;
    private static IQuery _findCommentsLinkedToMarkups = ( IQuery ) Select.From<eplancommentxmarkup>().Where.Column( eplancommentxmarkup.Columns.MARKUPITEMNUM ).Equals.Value.And.Column( eplancommentxmarkup.Columns.MARKUPNUM ).In.Values.EndQuery;
    private static IQuery _findCommentsLinkedToMarkupLayer = ( IQuery ) Select.From<eplancommentxmarkup>().Where.Column( eplancommentxmarkup.Columns.MARKUPITEMNUM ).Equals.Value.EndQuery;
  }
}
