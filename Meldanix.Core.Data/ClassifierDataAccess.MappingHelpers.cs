using System;
using System.Linq;
using System.Runtime.Serialization;
using Meldanix.Common.DataCapture.Classification;
using Meldanix.Core.Batch;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Types;
using Schema = FenteLor;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Provides access to classifier-related tables in the OnBase database.
	/// </summary>
	public partial class ClassifierDataAccess : DataAccessBase
	{
		#region Equations and Tools

		/// <summary>
		/// Gets the OnBase document type id for the classifier document type of an equation row
		/// </summary>
		/// <param name="dt">AggregateDataObject holding a classifyequations row</param>
		private long MapEquationToOnBaseDocTypeId(AggregateDataObject dt)
		{
			// The classifier doc type number is translated through GetOnbaseDocTypeId, so the
			// result is the OnBase id and not clsdoctypenum itself.
			var ceObject = dt.GetDataObject<Schema.classifyequations>();
			return this.GetOnbaseDocTypeId(ceObject.clsdoctypenum);
		}

		/// <summary>
		/// Deletes the tool referenced by a classifytools row
		/// </summary>
		/// <param name="t">AggregateDataObject holding a classifytools row</param>
		private void DeleteToolForRow(AggregateDataObject t)
		{
			// Deletion goes through DeleteTool by cltoolnum, so the row only supplies the tool
			// number.
			var tObject = t.GetDataObject<Schema.classifytools>();
			DeleteTool(tObject.cltoolnum);
		}

		#endregion

		#region ScanQueue
		/// <summary>
		/// Function to create a ScanQueue object using the DataSource
		/// </summary>
		/// <param name="ado">Aggregated Data Object</param>
		/// <returns>New ScanQueue object</returns>
		private ScanQueue MapScanQueue(AggregateDataObject ado)
		{
			// Each mapped queue carries the data source name of this access so later work targets
			// the same database.
			return new ScanQueue(ado.GetDataObject<Schema.scanqueue>(), _datasourceName);
		}

		/// <summary>
		/// Function to create a ScanQueue object using the DataSource
		/// </summary>
		/// <param name="ado">Aggregated Data Object</param>
		/// <returns>New ScanQueue object</returns>
		private ScanQueue MapScanQueueObject(AggregateDataObject ado)
		{
			// Builds the same object as MapScanQueue; both take the scanqueue row and the current
			// data source name.
			return new ScanQueue(ado.GetDataObject<Schema.scanqueue>(), _datasourceName);
		}

		/// <summary>
		/// Function to determine if a scanqueue object exist with a given scanqueueid
		/// </summary>
		/// <param name="sq"></param>
		/// <returns>true if it exist otherwise false</returns>
		private bool Match(ScanQueue sq)
		{
			// Runs a fresh lookup by sq.ID; any non-null row counts as a match, so no other field
			// of sq is compared.
			return _getScanQueueByID.ExecuteAs<ClassifyScanQueue>(NewDataOperation(), sq.ID) != null;
		}
		#endregion

		#region NB DocTypes

		/// <summary>
		/// Deletes the NB doctype rows for the given id
		/// </summary>
		/// <param name="id">the id to delete by</param>
		private void DeleteNBDocTypesByID(long id)
		{
			// Runs as its own data operation, so it is not grouped with other deletes made by the
			// caller.
			_deleteNBDocTypesByID.Execute(NewDataOperation(), id);
		}

		#endregion

		#region Custom Serialization Binder For Serialization of a Meldanix.Types.Element type

		// this nested class allows us to override the default type binding behavior that takes place during a 
		// BinaryFormatter.Deserialize() call. Unfortunately the type resolution will not resolve to a Generic type
		// and therefore if we want to serialize an object of type Element<T> we must resolve to this base class.
		// Types that are not elements are not resolved.
		private class ElementDeserializationBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// The assembly must already be loaded and its full name must match exactly;
				// otherwise the lookup yields null.
				Type typeToDeserialize = AppDomain.CurrentDomain.GetAssemblies()
					.FirstOrDefault(assembly => string.Equals(assembly.FullName, assemblyName, StringComparison.Ordinal))
					?.GetType(typeName, false);

				// Element<T> and any other type assignable to Element collapse to the non-generic
				// base.
				if (typeToDeserialize != null && typeof(Element).IsAssignableFrom(typeToDeserialize)) // If Meldanix.Types.Element<T>
				{
					return typeof(Element); // Meldanix.Types.Element
				} // if Meldanix.Types.Element<T>

				// Returning null hands resolution back to the formatter's default binding for
				// every non-Element type.
				return null;
			}
		}
		#endregion
	}
}
