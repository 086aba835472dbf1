/*
 * Declares attributes that attach resource metadata to classes and fields: lists of translated
 * string resource names, a named script with an embedded resource path, date picker variable
 * names, and the locations of full and minified JavaScript resources. These types only store the
 * values given to their constructors. JavaScriptResource alone does work on read: it qualifies its
 * resource paths with its assembly name.
 */
using Meldanix;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.WorkView.Core;
using HtmlAgilityPack;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
	[AttributeUsage(AttributeTargets.Class)]
	internal class TranslatedStringResources : System.Attribute
	{
		internal List<string> ResourceNames;
		public TranslatedStringResources(params string[] constants)
		{
			// The params array is copied into a new list, so a call with no arguments gives an
			// empty list.
			ResourceNames = constants.ToList();
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	internal class ViewItemScript : System.Attribute
	{
		internal string Name;
		internal string EmbeddedResourcePath;

		public ViewItemScript(string Name, string EmbeddedResourcePath)
		{
			this.Name = Name;
			this.EmbeddedResourcePath = EmbeddedResourcePath;
		}

	}

	/// <summary>
	/// AllowMultiple lets one field carry several variable names, one attribute per name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class DatePickerVariableAttribute : System.Attribute
	{
		public DatePickerVariableAttribute(string varName) { this.varName = varName; }
		public string varName { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	internal class JavaScriptResource : System.Attribute
	{
		private string _assemblyName;
		private string _fullResourcePath;
		private string _minifiedResourcePath;

		public JavaScriptResource(string assemblyname, string fullembeddedResourcePath, string minifiedEmbeddedResourcePath)
		{
			_assemblyName = assemblyname;
			_fullResourcePath = fullembeddedResourcePath;
			_minifiedResourcePath = minifiedEmbeddedResourcePath;
		}

		/// <summary>
		/// Loads the named assembly each time the property is read.
		/// </summary>
		private Assembly Assembly => Assembly.Load(_assemblyName);

		internal string FullResourcePath
		{
			get
			{
				// Embedded resource names are prefixed with the assembly name. For assembly "A.B"
				// and path "Scripts.x.js" this returns "A.B.Scripts.x.js", while
				// "A.B.Scripts.x.js" comes back unchanged. A null path throws here.
				if (!_fullResourcePath.StartsWith(_assemblyName)) return $"{_assemblyName}.{_fullResourcePath}";
				return _fullResourcePath;
			}
		}

		internal string MinifiedResourcePath
		{
			get
			{
				if (!_minifiedResourcePath.StartsWith(_assemblyName)) return $"{_assemblyName}.{_minifiedResourcePath}";
				return _minifiedResourcePath;
			}
		}
	}
}
