using Meldanix.Core.Unity.Modules;

namespace Meldanix.Core.Unity.ServiceModelLayer
{
	/// <summary>
	/// This class will help to lazy load modules that are passed into the models.
	/// </summary>
	public class ModuleManager
	{
		private Session _session;
		private CollaborationModule _collaborationModule;

		internal CollaborationModule CollaborationModule
		{
			get
			{
				if (_collaborationModule == null)
				{
					_collaborationModule = new CollaborationModule(_session);
				}

				return _collaborationModule;
			}
		}

		internal ModuleManager(Session session)
		{
			_session = session;
		}
	}
}
