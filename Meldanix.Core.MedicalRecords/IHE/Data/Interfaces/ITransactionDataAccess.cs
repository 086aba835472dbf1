/*
 * Declares public data access that runs an ITransactionOperation and inserts one or many data
 * objects. The generic constraints require a DataObject subclass that implements IDataState and
 * IDataLoadable and has a public parameterless constructor.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	public interface ITransactionDataAccess
	{
		void PerformTransaction(ITransactionOperation scopeOps);
		void Insert<T>(T dataObject)
			where T : DataObject, IDataState, IDataLoadable, new();
		void Insert<T>(IEnumerable<T> dataObjects)
			where T : DataObject, IDataState, IDataLoadable, new();
	}
}
