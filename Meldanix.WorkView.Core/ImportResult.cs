/*
 * Holds an import's transfer log and, for each instance mapping ID, the transient objects it
 * produced. AddObjectToInstanceMapping creates a mapping's list on first use and adds each object
 * only once.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core
{
	public class ImportResult : IImportResult
	{
		public ImportResult()
		{
			_instanceMappingsToObjects = new Dictionary<long, List<ITransientObjectInstance>>();
			TransferLog = new TransferLog();
		}

		public TransferLog TransferLog
		{
			get; set;
		}

		public void AddObjectToInstanceMapping(long instanceMappingID, ITransientObjectInstance obj)
		{
			List<ITransientObjectInstance> objects = null;

			if (!_instanceMappingsToObjects.TryGetValue(instanceMappingID, out objects))
			{
				objects = new List<ITransientObjectInstance>();
				_instanceMappingsToObjects.Add(instanceMappingID, objects);
			}

			if (!objects.Contains(obj))
				objects.Add(obj);
		}

		Dictionary<long, List<ITransientObjectInstance>> _instanceMappingsToObjects;
	}
}
