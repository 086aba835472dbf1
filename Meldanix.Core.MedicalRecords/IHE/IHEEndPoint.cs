using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using BRARENEX.Interop.Utilities;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using CoreIHE = Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE
{
	/// <summary>
	/// A class representing the real properties of an Endpoint.
	/// </summary>
	public class IHEEndPoint
	{
		/// <summary>
		/// The constructor which takes the schema object.
		/// </summary>
		/// <param name="endpoint">The model object.</param>
		public IHEEndPoint(FenteLor.iheendpoint endpoint)
		{
			Endpoint = endpoint;
		}

		internal iheendpoint Endpoint { get; }
		/// <summary>
		/// ID of the Endpoint.
		/// </summary>
		public long ID
		{
			get { return Endpoint.iheendpointnum; }
		}

		/// <summary>
		/// Community ID.
		/// </summary>
		public long CommunityID
		{
			get { return Endpoint.ihecommunitynum; }
		}

		/// <summary>
		/// Endpoint Type.
		/// </summary>
		public Meldanix.Common.Core.MedicalRecords.IHE.IHEEndPointType EndPointType
		{
			// The stored number is cast straight to the enum, and a value with no named member
			// still casts without error.
			get { return (CoreIHE.IHEEndPointType)Endpoint.endpointtype; }
		}

		/// <summary>
		/// Base URL.
		/// </summary>
		public string BaseURL
		{
			get { return Endpoint.baseurl; }
		}

		/// <summary>
		/// Server Port.
		/// </summary>
		public long ServerPort
		{
			get { return Endpoint.serverport; }
		}

		/// <summary>
		/// App Path.
		/// </summary>
		public string AppPath
		{
			get { return Endpoint.apppath; }
		}

		/// <summary>
		/// The Flags
		/// </summary>
		public long Flags
		{
			get { return Endpoint.flags; }
		}

		/// <summary>
		/// A cert associated with the Endpoint.
		/// </summary>
		public string CertificateThumbprint
		{
			get { return Endpoint.ihecertthumbprint; }
		}

		/// <summary>
		/// Display name for GUI
		/// </summary>
		public string IHEDisplayName
		{
			get { return Endpoint.ihedisplayname; }
		}

		/// <summary>
		/// Gets the model class.
		/// </summary>
		/// <returns>A model.</returns>
		public CoreIHE.EndPointModel GetModel()
		{
			// The model is filled from the properties, so it takes on the stored values as they
			// are at the time of the call.
			return new CoreIHE.EndPointModel()
			{
				ID = ID,
				CommunityID = CommunityID,
				EndPointType = EndPointType,
				BaseURL = BaseURL,
				ServerPort = ServerPort,
				AppPath = AppPath,
				Flags = Flags,
				CertificateThumbprint = CertificateThumbprint,
				DisplayName = IHEDisplayName,
			};
		}

		/// <summary>
		/// Gets all Endpoints.
		/// </summary>
		/// <param name="root">Root object.</param>
		/// <returns>All the Endpoints.</returns>
		public static IEnumerable<IHEEndPoint> GetEndpoints(IDataAccessRoot root)
		{
			// The collection is cached per data source name under CacheKey.iheEndpoints, so every
			// overload below filters the same cached list.
			return CoreUtility.GetDatasourceCollection(
				root.Session.DataSourceName,
				dsn => root.EndpointDataAcccess.GetEndpoints(),
				CacheKey.iheEndpoints);
		}

		/// <summary>
		/// Gets all endpoints for a community.
		/// </summary>
		/// <param name="root">Root object.</param>
		/// <param name="communityID">The community ID of the endpoints to retrieve.</param>
		/// <returns>All endpoints for the given community.</returns>
		public static IEnumerable<IHEEndPoint> GetEndpoints(IDataAccessRoot root, long communityID)
		{
			// Filtering happens in memory on the cached list, and an unknown community gives an
			// empty sequence.
			return GetEndpoints(root).Where(e => e.CommunityID == communityID);
		}

		/// <summary>
		/// Gets an <see cref="IHEEndPoint"/> by ID.
		/// </summary>
		/// <param name="root">Root object.</param>
		/// <param name="endpointID">ID of endpoint.</param>
		/// <returns>An endpoint.</returns>
		public static IHEEndPoint GetIHEEndPointByID(IDataAccessRoot root, long endpointID)
		{
			// Returns null when no cached endpoint has this ID.
			return GetEndpoints(root).FirstOrDefault(e => e.ID == endpointID);
		}

		/// <summary>
		/// Gets pseudo endpoint by community and endpoint type.
		/// </summary>
		/// <param name="root">The root.</param>
		/// <param name="communityID">The community identifier.</param>
		/// <param name="endpointType">Type of the endpoint.</param>
		/// <returns>An endpoint.</returns>
		public static IHEEndPoint GetEndpointByCommunityAndType(IDataAccessRoot root, long communityID, CoreIHE.IHEEndPointType endpointType)
		{
			// Only the first match is returned, so if one community has several endpoints of the
			// same type, the rest are never used here.
			return GetEndpoints(root).FirstOrDefault(e => e.CommunityID == communityID && e.EndPointType == endpointType);
		}
	}
}
