/*
 * Exposes collaboration operations as named service methods: paged queries of a document's
 * discussion threads, reading a thread's posts and privileges, clearing stored paging state, and
 * copying threads between documents. Each method first requires a session, then reads its inputs
 * through a CollaborationServiceModel built over the current request and response. A thread query
 * stores its live enumerator in a session-scoped PagingManager under the returned PagingGUID.
 * GetDiscussionThreadPage resumes that same enumerator, so pages come out in sequence, and
 * ClearDiscussionThreadPagingInstance removes and disposes it.
 */
using System.Collections.Generic;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Core.Unity.Modules;
using Meldanix.Core.Unity.Services;
using Meldanix.Core.Collaboration;
using Meldanix.Core.Collaboration.Data;

namespace Meldanix.Core.Unity.Services
{
	[ServiceClass( typeof( UnityCollaborationProvider ), "Collaboration" )]
	internal class CollaborationService : ServiceClassBase
	{
		#region Properties

		/// <summary>
		/// A new ModuleManager is built for the current session on every access, so nothing is
		/// cached between calls.
		/// </summary>
		private ModuleManager ModuleManager
		{
			get
			{
				return new ModuleManager( Session );
			}
		}
		#endregion

		#region Helper Methods

		/// <summary>
		/// Each service method creates its own model over this request and response.
		/// </summary>
		private CollaborationServiceModel getServiceModelInstance()
		{
			return new CollaborationServiceModel( this, SoaRequest, SoaResponse );
		}

		#endregion

		#region Collaboration Services

		[
		ServiceMethod( "QueryDiscussionThreads" ),
		ServiceParameter( "pagesize", true, ServiceParameterDirection.Input ),
		ServiceParameter( "DocumentID", true, ServiceParameterDirection.Input ),
		ServiceParameter( "ThreadID", false, ServiceParameterDirection.Input ),
		ServiceParameter( "PagingGUID", true, ServiceParameterDirection.Output ),
		ServiceParameter( "list", true, ServiceParameterDirection.Output )
		]
		private void QueryDiscussionThreads()
		{
			ServiceUtility.RequireSession( Session );

			DiscussionThreadOptions options = new DiscussionThreadOptions();
			CollaborationServiceModel serviceModel = getServiceModelInstance();
			options.ThreadID = serviceModel.DiscussionThreadID;
			// Only a nonzero DocumentID resolves a document into the options; with 0 the query
			// carries no document.
			if ( serviceModel.DocumentID != 0 )
			{
				options.Document = ServiceUtility.GetDocument( Session, serviceModel.DocumentID );
			}

			DiscussionThreadList threads = ModuleManager.CollaborationModule.GetDiscussionThreads( options );
			PagingManager<IEnumerator<DiscussionThread>> pagingManager = new PagingManager<IEnumerator<DiscussionThread>>( Session );
			IEnumerator<DiscussionThread> pagedEnum = threads.GetEnumerator();
			// The first page is read from the enumerator before it is stored. The stored
			// enumerator is then positioned after that page, so a later GetDiscussionThreadPage
			// continues from the next thread.
			serviceModel.AddListToResponse( getDiscussionThreadPage( serviceModel, pagedEnum ) );
			SoaResponse.AddParameter( "PagingGUID", pagingManager.CreatePagingInstance( pagedEnum ) );
		}

		[
		ServiceMethod( "GetDiscussionThreadPage" ),
		ServiceParameter( "PagingGUID", true, ServiceParameterDirection.Input ),
		ServiceParameter( "pagesize", true, ServiceParameterDirection.Input ),
		ServiceParameter( "list", true, ServiceParameterDirection.Output )
		]
		private void GetDiscussionThreadPage()
		{
			ServiceUtility.RequireSession( Session );
			CollaborationServiceModel serviceModel = getServiceModelInstance();
			PagingManager<IEnumerator<DiscussionThread>> pagingManager = new PagingManager<IEnumerator<DiscussionThread>>( Session );
			// This is the same enumerator object the earlier query stored, so reading a page
			// advances it for the following call too.
			IEnumerator<DiscussionThread> pagedEnum = pagingManager.GetPagingInstance( serviceModel.PagingGuid );
			serviceModel.AddListToResponse( getDiscussionThreadPage( serviceModel, pagedEnum ) );
		}

		/// <summary>
		/// Advances the enumerator and serializes up to PageSize threads. For example, with
		/// PageSize 3 and 5 threads left, threads 1 to 3 are added and the loop stops, leaving 2
		/// for the next page. If fewer than PageSize remain, all of them are returned.
		/// </summary>
		private ElementList getDiscussionThreadPage( CollaborationServiceModel model, IEnumerator<DiscussionThread> dt )
		{
			ElementList threads = new ElementList();
			long i = 0L;
			while ( dt.MoveNext() )
			{
				if ( i < model.PageSize )
				{
					threads.Add( model.Serialize( dt.Current ) );
					i++;
				}
				// The check follows the add, so the loop stops as soon as the page fills, without
				// calling MoveNext again and skipping a thread.
				if ( i == model.PageSize )
				{
					break;
				}
			}

			return threads;
		}

		[
		ServiceMethod( "GetDiscussionThreadPosts" ),
		ServiceParameter( "ThreadID", false, ServiceParameterDirection.Input ),
		ServiceParameter( "list", true, ServiceParameterDirection.Output )
		]
		private void getDiscussionThreadPosts()
		{
			ServiceUtility.RequireSession( Session );
			CollaborationServiceModel serviceModel = getServiceModelInstance();

			PostList posts = ModuleManager.CollaborationModule.GetDiscussionThreadPosts( serviceModel.DiscussionThreadID );
			serviceModel.AddListToResponse( posts );
		}

		[
		ServiceMethod( "GetDiscussionThreadPrivileges" ),
		ServiceParameter( "ThreadID", true, ServiceParameterDirection.Input ),
		ServiceParameter( "Privileges", true, ServiceParameterDirection.Output )
		]
		private void getDiscussionThreadPrivileges()
		{
			ServiceUtility.RequireSession( Session );

			// The privileges value is cast to long before it goes into the response.
			SoaResponse.AddParameter( "Privileges", ( long ) ModuleManager.CollaborationModule.GetPrivileges( getServiceModelInstance().DiscussionThreadID ) );
		}

		[
		ServiceMethod( "ClearDiscussionThreadPagingInstance" ),
		ServiceParameter( "PagingGUID", true, ServiceParameterDirection.Input )
		]
		private void clearPagingInstance()
		{
			ServiceUtility.RequireSession( Session );

			UnityServiceModel serviceModel = getServiceModelInstance();
			PagingManager<IEnumerator<DiscussionThread>> pagingManager = new PagingManager<IEnumerator<DiscussionThread>>( Session );
			// The removed paging object is returned, or null when nothing was stored under the
			// GUID. Disposing it releases the stored enumerator.
			var pagingObject = pagingManager.ClearPagingInstance( serviceModel.PagingGuid );

			if ( pagingObject != null )
			{
				pagingObject.Dispose();
			}
		}

		[
		ServiceMethod( "ClearPostPagingInstance" ),
		ServiceParameter( "PagingGUID", true, ServiceParameterDirection.Input )
		]
		private void clearPagedDocumentQuery()
		{
			ServiceUtility.RequireSession( Session );
			// This PagingManager is typed on Post, and the removed entry is not disposed here.
			PagingManager<Post> pagingManager = new PagingManager<Post>( Session );
			pagingManager.ClearPagingInstance( getServiceModelInstance().PagingGuid );
		}

		[
		ServiceMethod( "CopyDiscussionThreads" ),
		ServiceParameter( "SourceDocumentID", true, ServiceParameterDirection.Input ),
		ServiceParameter( "TargetDocumentID", true, ServiceParameterDirection.Input )
		]
		private void CopyDiscussionThreads()
		{
			ServiceUtility.RequireSession( Session );
			// A missing source or target ID falls back to 0.
			long oldDocId = GetRequestProperty( "SourceDocumentID", 0L );
			long newDocId = GetRequestProperty( "TargetDocumentID", 0L );
			CollaborationGlobals.CopyDiscussionThreads( Session, oldDocId, newDocId );
		}
		#endregion
	}
}
