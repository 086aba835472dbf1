using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Data;
using Meldanix.Common.Core.FullText;
using Meldanix.Common.Core;

namespace Meldanix.Core.FullText
{
	/// <summary>
	/// Provides factory methods for instantiating appropriate <see cref="FullTextDataProvider"/> and <see cref="FullTextHandler"/> classes
	/// using the <see cref="Meldanix.Common.Core.FullText.ProviderType"/> and <see cref="Meldanix.Common.Core.FullText.HandlerType"/> enumerations.
	/// </summary>
	public class Factory
	{
		#region Implementation
		/// <summary>
		/// Any exception here makes every later use of Factory throw TypeInitializationException.
		/// The Engine logs that before rethrowing.
		/// </summary>
		static Factory()
		{
			addProvider(ProviderType.Document, "Meldanix.WorkView.Core.FullText.FullTextProvider,Meldanix.WorkView.Core");
			_handlers.Add(HandlerType.DTSearch, "Meldanix.Core.FullText.DTSearchHandler,Meldanix.Core.FullText");
			Utility.SetupEnginePath();
		}

		private static void addProvider(ProviderType providerType, string typeName)
		{
			_providers.Add(providerType, typeName);
			// Needs an assembly-qualified name; returns null if the assembly or type cannot be
			// loaded.
			System.Type type = System.Type.GetType(typeName);
			if (type == null)
			{
				throw new Exception(string.Format("Cannot ascertain type for provider \"{0}\", type mame: {1}", providerType, typeName));
			}
			PropertyInfo tagProp = type.GetProperty("Tag", BindingFlags.Static | BindingFlags.Public);
			if (tagProp == null)
			{
				throw new Exception(string.Format("Provider {0} does not provide a public, static \"Tag\" property", type.Name));
			}
			// The provider's static Tag decides which "tag:" prefix maps to it. An empty tag is
			// not mapped, and a duplicate tag makes Dictionary.Add throw.
			string tagValue = tagProp.GetValue(null, new object[] { }).ToString();
			if (tagValue != null && tagValue.Length > 0)
			{
				_tagToProviderMap.Add(tagValue, typeName);
			}
		}

		public static string GetAccessURLFromProvider(Session session, string docName)
		{
			// Expects exactly one ':'. For example, "DOC:42" gives two tokens, while "42" or
			// "a:b:c" returns "". An unmapped tag throws KeyNotFoundException.
			string[] tokens = docName.Split(':');
			if (tokens.Length != 2)
			{
				return "";
			}
			System.Type type = System.Type.GetType(_tagToProviderMap[tokens[0]]);
			BindingFlags flags = BindingFlags.Static | BindingFlags.Public;
			// Only a public static GenerateSourceUrl is found. The instance virtual on
			// FullTextDataProvider does not match these flags.
			MethodInfo methInfo = type.GetMethod("GenerateSourceUrl", flags);
			if (methInfo == null)
			{
				return "";
			}
			object[] args = new object[] { session, docName };
			return methInfo.Invoke(null, args).ToString();
		}
        
		/// <summary>
		/// Instantiates a new <see cref="FullTextDataProvider"/> object for a given <see cref="Meldanix.Common.Core.FullText.ProviderType"/>.
		/// </summary>
		/// <param name="type">The <see cref="Meldanix.Common.Core.FullText.ProviderType"/> for which to instantiate the provider.</param>
		/// <returns>An instantiated <see cref="FullTextDataProvider"/> object.</returns>
		public static FullTextDataProvider GetProvider( ProviderType type )
		{
			if (!_providers.ContainsKey(type))
			{
				throw new Exception(string.Format("Provider filter not registered for {0}.", type.ToString()));
			}
			// nonPublic true allows non-public constructors. A new instance is built on every
			// call, and 'as' yields null if the type is not a provider.
            return System.Activator.CreateInstance(System.Type.GetType(_providers[type]), true) as FullTextDataProvider;
		}

		/// <summary>
		/// Instantiates a new <see cref="FullTextHandler"/> object for a given <see cref="Meldanix.Common.Core.FullText.HandlerType"/>.
		/// </summary>
		/// <param name="type">The <see cref="Meldanix.Common.Core.FullText.HandlerType"/> for which to instantiate the handler.</param>
		/// <returns>An instantiated <see cref="FullTextHandler"/> object.</returns>
		public static FullTextHandler GetHandler( HandlerType type )
		{
			if (!_handlers.ContainsKey(type))
			{
                throw new Exception(string.Format("Handler filter not registered for {0}.", type.ToString()));
			}
            return System.Activator.CreateInstance(System.Type.GetType(_handlers[type]), true) as FullTextHandler;
		}

		private static readonly Dictionary<string, string> _tagToProviderMap = new Dictionary<string, string>();
		private static readonly Dictionary<ProviderType, string> _providers = new Dictionary<ProviderType, string>();
		private static readonly Dictionary<HandlerType, string> _handlers = new Dictionary<HandlerType, string>();

		#endregion
	}
}
