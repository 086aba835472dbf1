/*
 * Reads, writes and deletes the unityassemblydata rows that hold an assembly's content in
 * fragments, and turns fetched fragments back into byte arrays. Each instance works through one
 * DatabaseContext, either given or opened from a session's or caller's data source name. The query
 * methods filter by assembly number and content type and wrap each returned row in AssemblyData.
 * The out-parameter GetAssemblyData then hands those wrappers to the static GetDataBytes, which
 * Base64-decodes each fragment and sorts it into dll, pdb or XML doc lists in the order received.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Unity
{
	internal class AssemblyDataDataAccess
	{
		private readonly DatabaseContext _databaseContext;

		public AssemblyDataDataAccess(DatabaseContext context)
		{
			_databaseContext = context ?? throw new ArgumentNullException(nameof(context));
		}

		public AssemblyDataDataAccess(Session session)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));
			
			_databaseContext = new DatabaseContext(session.DataSourceName);
		}

		public AssemblyDataDataAccess(string datasourceName)
		{
			if (datasourceName == null)
				throw new ArgumentNullException(nameof(datasourceName));
			_databaseContext = new DatabaseContext(datasourceName);
		}

		public void SaveAssemblyData(IList<unityassemblydata> assemblyData)
		{
			// All inserts share one transaction, and Commit is reached only after every insert
			// returns, so an exception partway leaves the using block without committing.
			using (var work = _databaseContext.BeginTransaction())
			{
				foreach (var assemblyDataObject in assemblyData)
				{
					_databaseContext.Insert(assemblyDataObject, overrideMaxNumKey: true);
				}
				work.Commit();
			}
		}

		public void DeleteAssemblyData(long assemblyID)
		{
			// Removes every row for the assembly number, whatever its type or sequence, in one
			// statement outside any transaction.
			var query = Delete<unityassemblydata>.Where.Column(unityassemblydata.Columns.UNITYASSEMBLYNUM).Equals.Value.EndQuery;
			_databaseContext.Execute(query, assemblyID);
		}

		internal IList<AssemblyData> GetAssemblyData(long assemblyId)
		{
			// The scope puts the two type tests in parentheses; without it the trailing OR would
			// match Pdb rows of every assembly, not only this one.
			var query = Select.From<unityassemblydata>()
				.Where.Column(unityassemblydata.Columns.UNITYASSEMBLYNUM).Equals.Value
					.And
						.BeginScope
							.Column(unityassemblydata.Columns.DATATYPE).Equals.Value
							.Or
							.Column(unityassemblydata.Columns.DATATYPE).Equals.Value
						.EndScope
						.EndQuery;
			// Values bind to the placeholders in order: assembly number, then Dll, then Pdb.
			var result = _databaseContext.Execute(query, assemblyId,
				(long)AssemblyContentType.Dll, (long)AssemblyContentType.Pdb);
			IList<AssemblyData> assemblyData = new List<AssemblyData>();
			foreach (var data in result)
			{
				// Null results, or results without a unityassemblydata object, are skipped rather
				// than added.
				var dataObject = data?.GetDataObject<unityassemblydata>();
				if (dataObject != null)
				{
					assemblyData.Add(new AssemblyData(dataObject));
				}
			}

			return assemblyData;
		}

		/// <summary>
		/// Unlike GetAssemblyData, this filters on a single given type and sorts by sequence
		/// number.
		/// </summary>
		internal IList<AssemblyData> GetUnityScriptAssemblyData(long assemblyId, AssemblyContentType dataType)
		{
			// Ordering by sequence number returns the fragments in the order GetDataBytes and the
			// file writer concatenate them.
			var query = Select.From<unityassemblydata>()
				.Where
					.Column(unityassemblydata.Columns.UNITYASSEMBLYNUM)
						.Equals
						.Value
					.And
					.Column(unityassemblydata.Columns.DATATYPE)
						.Equals
						.Value
				.OrderAscendingBy.Column(unityassemblydata.Columns.SEQNUM)
				.EndQuery;
			var result = _databaseContext.Execute(query, assemblyId, (long)dataType);
			IList<AssemblyData> assemblyData = new List<AssemblyData>();
			foreach (var data in result)
			{
				var dataObject = data?.GetDataObject<unityassemblydata>();
				if (dataObject != null)
				{
					assemblyData.Add(new AssemblyData(dataObject));
				}
			}

			return assemblyData;
		}

		/// <summary>
		/// Same as GetAssemblyData(long) but also returns XmlDoc rows; the third placeholder takes
		/// XmlDoc.
		/// </summary>
		internal IEnumerable<AssemblyData> GetAssemblyDataAndXml(long assemblyId)
		{
			var query = Select.From<unityassemblydata>()
				.Where.Column(unityassemblydata.Columns.UNITYASSEMBLYNUM).Equals.Value
					.And
						.BeginScope
							.Column(unityassemblydata.Columns.DATATYPE).Equals.Value
							.Or
							.Column(unityassemblydata.Columns.DATATYPE).Equals.Value
							.Or
							.Column(unityassemblydata.Columns.DATATYPE).Equals.Value
						.EndScope
						.EndQuery;
			var result = _databaseContext.Execute(query, assemblyId,
				(long)AssemblyContentType.Dll, (long)AssemblyContentType.Pdb, (long)AssemblyContentType.XmlDoc);
			IList<AssemblyData> assemblyData = new List<AssemblyData>();
			foreach (var data in result)
			{
				var dataObject = data?.GetDataObject<unityassemblydata>();
				if (dataObject != null)
				{
					assemblyData.Add(new AssemblyData(dataObject));
				}
			}

			return assemblyData;
		}

		public void GetAssemblyData(long assemblyID, out List<byte[]> dllFragments,
			out List<byte[]> pdbFragments, out List<byte[]> xmlDocFragments)
		{
			// Construct a query that retrieves all of the assembly data for a given assembly ID.
			// Resulting data is sorted by type and then by sequence number.
			// Data with type=Dll is used to build the assembly dll byte array.
			// Data with type=Pdb is used to build the program database byte array.
			var query = Select.From<unityassemblydata>()
				.Where.Column(unityassemblydata.Columns.UNITYASSEMBLYNUM).Equals.Value
				.OrderAscendingBy.Column(unityassemblydata.Columns.DATATYPE)
				.OrderAscendingBy.Column(unityassemblydata.Columns.SEQNUM).EndQuery;

			// Because GetDataBytes keeps input order, the sort here decides the order in which
			// fragments are written later.
			var result = _databaseContext.Execute(query, new object[] { assemblyID });
			IList<AssemblyData> data = new List<AssemblyData>();
			foreach (var r in result)
			{
				var dataObject = r?.GetDataObject<unityassemblydata>();
				if (dataObject == null)
				{
					continue;
				}
				data.Add(new AssemblyData(dataObject));
			}
			GetDataBytes(data, out dllFragments, out pdbFragments, out xmlDocFragments);
		}

		public static void GetDataBytes(IEnumerable<AssemblyData> assemblyData, out List<byte[]> dllFragments,
			out List<byte[]> pdbFragments, out List<byte[]> xmlDocFragments)
		{
			dllFragments = new List<byte[]>();
			pdbFragments = new List<byte[]>();
			xmlDocFragments = new List<byte[]>();

			foreach (var adata in assemblyData)
			{
				byte[] bytes;
				// DataLength is the stored column value, not Data.Length; a Base64 string always
				// has a length divisible by 4, so 5 bytes encode to 8 characters while a recorded
				// length of 7 is rejected before decoding.
				if (adata.DataLength % 4 == 0) // Must be a multiple of 4
				{
					bytes = Convert.FromBase64String(adata.Data);
				}
				else
				{
					// Since since DataLength is not a multiple of 4,
					// it is possible that padding bytes were lost during
					// conversion and conversion cannot be performed.
					throw new NotSupportedException("Make sure unityassemblydata.data column length is a multiple of 4.");
				}

				// DataType's getter can itself throw OverflowException for a stored type outside
				// the int range.
				switch (adata.DataType)
				{
					case AssemblyContentType.Dll:
						dllFragments.Add(bytes);
						break;
					case AssemblyContentType.Pdb:
						pdbFragments.Add(bytes);
						break;
					case AssemblyContentType.XmlDoc:
						xmlDocFragments.Add(bytes);
						break;
					default:
						// Not expecting any other datatypes at this time...
						throw new ApplicationException("Invalid assembly data type.");
				}
			}
		}
	}
}
