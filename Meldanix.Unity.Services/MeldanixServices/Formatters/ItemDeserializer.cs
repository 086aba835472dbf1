/*
 * Base for deserializers of single items only; it keeps the Application passed at construction for
 * subclasses.
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
	internal abstract class ItemDeserializer<TItem> : IElementDeserializer<TItem>
	{
		public Application Application { get; }

		protected ItemDeserializer(Application application)
		{
			this.Application = application;
		}

		public abstract TItem Deserialize(Meldanix.Types.Element element);
	}
}
