/*
 * Describes an HTML resource held in an assembly: the assembly, full and minified content paths,
 * and the resource type. A locale file gets the current culture name appended to both paths.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
	[AttributeUsage(AttributeTargets.Field)]
	class HtmlResourceInfo : Attribute
	{
		internal readonly Assembly ResourceAssembly;
		internal readonly string AssemblyName;
		internal readonly string ContentPath;
		internal readonly string MinifiedContentPath;
		internal readonly HTMLExternalResourceType ResourceType;

		public HtmlResourceInfo(string assemblyname, string fullcontentpath, string minifiedcontentpath, HTMLExternalResourceType resourcetype, bool isLocaleFile = false)
		{
			// The assembly loads when the attribute is constructed, which happens when reflection
			// reads it.
			ResourceAssembly = AppDomain.CurrentDomain.Load(assemblyname);
			AssemblyName = assemblyname;
			if (isLocaleFile)
			{
				// The culture is the one current at reflection time, so "strings." becomes
				// "strings.en-US" under en-US.
				fullcontentpath += CultureInfo.CurrentCulture.Name;
				minifiedcontentpath += CultureInfo.CurrentCulture.Name;
			}
			ContentPath = fullcontentpath;
			MinifiedContentPath = minifiedcontentpath;
			ResourceType = resourcetype;
		}
	}
}
