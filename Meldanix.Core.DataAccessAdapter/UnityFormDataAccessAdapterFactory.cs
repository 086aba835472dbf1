/*
 * Builds IUnityFormDataAccess objects. The one-argument overload creates a context from the data
 * source name plus new mapper and change-recorder wrappers, then passes them to the full overload,
 * which constructs the adapter.
 */
using System;
using Meldanix.Core.Forms.Data;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
	public class UnityFormDataAccessAdapterFactory : IUnityFormDataAccessFactory
	{
		public IUnityFormDataAccess Create(String dataSource)
		{
			return this.Create(dataSource, UnityFormContext.Create(dataSource), new FormMapperWrapper(), new ChangeRecorderWrapper());
		}

		public IUnityFormDataAccess Create(String dataSource, IUnityFormContext context, FormMapperWrapper formMapperWrapper, ChangeRecorderWrapper changeRecorderWrapper)
		{
			return new UnityFormDataAccessAdapter(dataSource, context, formMapperWrapper, changeRecorderWrapper);
		}
	}

}
