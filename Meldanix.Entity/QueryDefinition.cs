using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;

using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Data;

namespace Meldanix.Entity
{
	/// <summary>
	/// A QueryDefinition class represents a query persisted to the entityquery and entityquerycolumn tables.
	/// </summary>
	public class QueryDefinition
	{
		private bool _codeOverridesResolved = false;
		private string _desiredResultType = null;
		private QueryConstructorDelegate _queryConstructorDelegate = null;
		private EntityItem _sourceItem;
		EntityType _type = null;
		List<Column> _columns = new List<Column>();
		List<Sort> _sorts = new List<Sort>();
		List<Constraint> _constraints = new List<Constraint>();

		#region Public Members

		public QueryDefinition(string name, string typeName)
		{
			Name = name;
			TypeName = typeName;
			Public = true;
		}

		/// <summary>
		/// Creates a QueryDefinition populated from an entityquery source item.
		/// </summary>
		/// <param name="queryItem"></param>
		/// <param name="typeName"></param>
		public QueryDefinition(EntityItem queryItem, string typeName)
		{
			_sourceItem = queryItem;
			ID = queryItem.GetLongValue("entityquerynum");
			Name = queryItem.GetStringValue("etqueryname");
			Description = queryItem.GetStringValue("etdescription");
			Flags = queryItem.GetLongValue("flags");
			UIParameters = queryItem.GetStringValue("etuiparameters");
			DisplayName = queryItem.GetStringValue("etdisplayname");
			TypeName = typeName;
			Public = true;
		}

		/// <summary>
		/// Create a QueryDefinition from an Element object.  This typically
		/// will represent the DynamicAPI ToElement() of a query.
		/// </summary>
		/// <param name="typeElement">The query element</param>
		public QueryDefinition(Element typeElement)
		{
			UpdateFromElement(typeElement);
		}

		private QueryDefinition()
		{
		}

		/// <summary>
		/// Creates a query of this type, using the query class override if one is specified.
		/// </summary>
		/// <param name="tr">The type repository to use to get the type.</param>
		/// <param name="session">Database session to use.</param>
		/// <returns>An initialized query.</returns>
		internal Query CreateQuery(TypeRepository tr, ISession session)
		{
			// The assembly and class override are resolved once per instance, on the first query
			// created, not at load time.
			if (!_codeOverridesResolved)
			{
				GetCodeOverrides();
			}
			EntityType et = tr.GetType(TypeName);
			if (_queryConstructorDelegate == null)
			{
				return et.CreateQuery(tr, session);
			}
			else
			{
				// A class override gets the same repository, session and type that the default
				// path would use.
				return _queryConstructorDelegate(tr, Utility.BadCast(session), et);
			}
		}
		#endregion

		/// <summary>
		/// UpdateFromElement will load a given query definition from an
		/// Element object.  This Element object would typically have originated
		/// from the DynamicAPI ToElement() call.
		/// </summary>
		/// <param name="queryElement">The Element of the query definition.</param>
		public void UpdateFromElement(Element queryElement)
		{
			// The id, name, description, type name, islocal, public and flags properties must be
			// present, and the three list properties must be ElementLists, or this throws. Only
			// the four properties tested with ContainsProperty are optional.
			ID = Convert.ToInt64(queryElement["id"]);
			Name = queryElement["etqueryname"].ToString();
			Description = queryElement["etdescription"].ToString();
			TypeName = queryElement["typename"].ToString();
			IsLocal = Convert.ToBoolean(queryElement["islocal"]);
			Public = Convert.ToBoolean(queryElement["public"]);
			Flags = Convert.ToInt64(queryElement["flags"]);

			if (queryElement.ContainsProperty("clrassemblyname"))
			{
				TypeAssemblyName = queryElement["clrassemblyname"].ToString();
			}
			if (queryElement.ContainsProperty("queryclrtypename"))
			{
				QueryClassName = queryElement["queryclrtypename"].ToString();
			}
			if (queryElement.ContainsProperty("etuiparameters"))
			{
				UIParameters = queryElement["etuiparameters"].ToString();
			}
			if (queryElement.ContainsProperty("etdisplayname"))
			{
				DisplayName = queryElement["etdisplayname"].ToString();
			}

			// Each list is replaced rather than appended to, so calling this on a populated
			// definition discards its old columns, constraints and sorts.
			ElementList cols = queryElement["_columns"] as ElementList;
			_columns = new List<Column>();
			foreach (Element colElement in cols)
			{
				_columns.Add(new Column(colElement));
			}

			ElementList constrs = queryElement["_constraints"] as ElementList;
			_constraints = new List<Constraint>();
			foreach (Element constrElement in constrs)
			{
				_constraints.Add(new Constraint(constrElement));
			}

			ElementList sorts = queryElement["_sorts"] as ElementList;
			_sorts = new List<Sort>();
			foreach (Element sortElement in sorts)
			{
				_sorts.Add(new Sort(sortElement));
			}
		}
		#region Public Properties

		public long ID
		{
			get;
			set;
		}

		public string Name
		{
			get;
			private set;
		}

		public string DisplayName
		{
			get;
			private set;
		}

		public string Description
		{
			get;
			private set;
		}

		public string TypeName
		{
			get;
			private set;
		}

		public bool Public
		{
			get;
			set;
		}

		public long Flags
		{
			get;
			set;
		}
		private string TypeAssemblyName
		{
			get;
			set;
		}
		private string QueryClassName
		{
			get;
			set;
		}

		public string UIParameters
		{
			get;
			set;
		}

		public List<Column> Columns
		{
			get { return _columns;}
		}

		public List<Constraint> Constraints
		{
			get { return _constraints; }
		}

		public List<Sort> Sorts
		{
			get { return _sorts; }
		}

		#endregion

		/// <summary>
		/// Fluently tacks on a column to the end of the list.
		/// </summary>
		/// <param name="column">Column to add to query.</param>
		/// <returns>This query definition.</returns>
		public QueryDefinition AddColumn(Column column)
		{
			_columns.Add(column);
			return this;
		}

		/// <summary>
		/// Fluently tacks on a constraint to the end of the list.
		/// </summary>
		/// <param name="constraint">Constraint to add to the query.</param>
		/// <returns>This query definition.</returns>
		public QueryDefinition AddConstraint(Constraint constraint)
		{
			_constraints.Add(constraint);
			return this;
		}

		/// <summary>
		/// Fluently tacks on a sort to the end of the list.
		/// </summary>
		/// <param name="sort">Sort to add to the end of the sort list.</param>
		/// <returns>This query definition.</returns>
		public QueryDefinition AddSort(Sort sort)
		{
			_sorts.Add(sort);
			return this;
		}

		public string DesiredResultType
		{
			get { return _desiredResultType; }
			set { _desiredResultType = value; }
		}

		public bool IsLocal
		{
			get; set;
		}

		public long Visibility
		{
			get;
			private set;
		}

		/// <summary>
		/// Creates a DynamicAPI element that represents this query.
		/// </summary>
		/// <returns>Element</returns>
		public Element ToElement()
		{
			Element queryEl = new Element("QueryDefinition");
			queryEl["id"] = ID;
			// ID is written under both keys so the element can be read by code looking for a
			// generic id and by the entityquery row mapping.
			queryEl["entityquerynum"] = ID;
			queryEl["etqueryname"] = Name;
			queryEl["etdescription"] = Description;
			queryEl["typename"] = TypeName;
			queryEl["public"] = Public;
			queryEl["islocal"] = IsLocal;
			queryEl["etvisibility"] = Visibility;
			queryEl["flags"] = Flags;
			queryEl["clrassemblyname"] = TypeAssemblyName;
			queryEl["queryclrtypename"] = QueryClassName;
			queryEl["etuiparameters"] = UIParameters;
			queryEl["etdisplayname"] = DisplayName;

			ElementList colList = new ElementList("ColumnList");
			foreach (Column c in Columns)
			{
				colList.Add(c.ToElement());
			}
			queryEl["_columns"] = colList;

			ElementList constrList = new ElementList("ConstraintList");
			foreach (Constraint e in Constraints)
			{
				constrList.Add(e.ToElement());
			}
			queryEl["_constraints"] = constrList;

			ElementList sortList = new ElementList("SortList");
			foreach (Sort e in Sorts)
			{
				sortList.Add(e.ToElement());
			}
			queryEl["_sorts"] = sortList;
			return queryEl;
		}

		public string ToResource(TypeRepository repo)
		{
			StringBuilder resource = new StringBuilder(64);
			// Field 0 is taken from ID, although the format string writes a literal 0 there, so
			// FromResource reads 0 back as the ID. Only Name is escaped, so a pipe or carriage
			// return in another field would shift the fields read back.
			resource.AppendFormat("?0|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}\r\n", ID, ResourceEntry.EscapeResourceData(Name), TypeName, Visibility, Flags, TypeAssemblyName, QueryClassName, UIParameters,DisplayName);

			foreach (Column c in Columns)
			{
				resource.Append(c.ToResource());
			}

			foreach (Constraint constraint in Constraints)
			{
				resource.Append(constraint.ToResource());
			}

			foreach (Sort sort in Sorts)
			{
				resource.Append(sort.ToResource());
			}

			return resource.ToString();
		}

		public EntityType GetPrimaryEntityType(TypeRepository tr)
		{
			if (_type == null)
			{
				// The type is cached on first lookup; a later change to TypeName or to the
				// repository is not picked up.
				_type = tr.GetType(TypeName);
			}
			return _type;
		}

		public EntityType GetPrimaryEntityType(Session session)
		{
			if (_type == null)
			{
				// Builds a fresh repository for the session's data source only when nothing is
				// cached; the call below fills _type as a side effect.
				TypeRepository tr = new TypeRepository(session.DataSourceName);
				GetPrimaryEntityType(tr);
			}

			return _type;
		}

		/// <summary>
		/// GetSchemaName will retrieve the name of the schema that has
		/// the query associated with it.
		/// </summary>
		/// <param name="tr">The type repository caontaining this query.</param>
		/// <returns>The schema name</returns>
		public string GetSchemaName(TypeRepository tr)
		{
			return GetPrimaryEntityType(tr).SchemaName;
		}

		/// <summary>
		/// GetSchemaName will retrieve the name of the schema that has
		/// the query associated with it.
		/// </summary>
		/// <param name="session">The session that will be used to retrieve the query.</param>
		/// <returns>The schema name</returns>
		public string GetSchemaName(Session session)
		{
			return GetPrimaryEntityType(session).SchemaName;
		}

		/// <summary>
		/// Creates a QueryDefinition object from a resource created by ToResource.
		/// </summary>
		/// <param name="repo">Type repo that will own the query.</param>
		/// <param name="resource">String holding the resource.</param>
		/// <returns>Populated query definition.</returns>
		public static QueryDefinition FromResource(TypeRepository repo, string resource)
		{
			// This reads only the header line; columns, constraints and sorts are not restored
			// here. Fields 5 to 8 may be missing or empty and default to empty strings.
			QueryDefinition qd = new QueryDefinition();
			ResourceEntry queryDef = new ResourceEntry(resource);
			qd.ID = queryDef.GetLongAt(0);
			qd.Name = queryDef.GetStringAt(1);
			qd.TypeName = queryDef.GetStringAt(2);
			qd.Visibility = queryDef.GetLongAt(3);
			qd.Flags = queryDef.GetLongAt(4);
			qd.TypeAssemblyName = queryDef.GetOptionalString(5, "");
			qd.QueryClassName = queryDef.GetOptionalString(6, "");
			qd.UIParameters = queryDef.GetOptionalString(7, "");
			qd.DisplayName = queryDef.GetOptionalString(8, "");
			return qd;
		}

		#region Persistence Implementations

		/// <summary>
		/// Inserts the query into the entityquery table,
		/// then persists its columns, constraints and sorts.
		/// </summary>
		internal void PersistAsNew(string dataSourceName)
		{
			EntityDataAccess eda = new EntityDataAccess(dataSourceName);
			TypeRepository tr = TypeRepository.GetRepository(dataSourceName);
			EntityType queryType = tr.GetType("entityquery");

			// The row is inserted, and the new ID is then pushed into every child before it is
			// persisted, so the children must come after the parent insert.
			ID = 0; // make sure that if this the type is persisted again, it will be a insert rather than an update.

			Element queryDefElement = this.ToElement();
			// entitytypenum is taken from the repository's current type, so TypeName must resolve
			// in this data source or this line throws.
			queryDefElement["entitytypenum"] = tr.GetType(TypeName).ID;
			EntityItem queryItem = queryType.CreateItem(queryDefElement);
			
			ID = eda.Insert(queryItem);
			
			foreach (Column c in Columns)
			{
				c.QueryID = ID;
				c.PersistAsNew(dataSourceName);
			}

			foreach (Constraint c in Constraints)
			{
				c.QueryID = ID;
				c.PersistAsNew(dataSourceName);
			}

			foreach (Sort s in Sorts)
			{
				s.QueryID = ID;
				s.PersistAsNew(dataSourceName);
			}
		}
		#endregion
		
		static object _lockSynch = new object();
		static long _queryConstructorSequence = 1; //NOTE: the dynamic methods must be given unique names, so use a sequence.
		/// <summary>
		/// GetCodeOverrides loads the assembly (if there is one specified),
		/// then builds a constructor delegate for the query class named
		/// by QueryClassName (if there is one specified).
		/// </summary>
		private void GetCodeOverrides()
		{
			if (!_codeOverridesResolved)
			{
				if (!String.IsNullOrEmpty(TypeAssemblyName))
				{
					Assembly asm = null;
					try
					{
						// First tries the name as given; if that fails, retries relative to the
						// executing assembly's base path, which simply concatenates the two
						// strings.
						asm = Assembly.LoadFrom(TypeAssemblyName);
					}
					catch (Exception)
					{
						asm = Assembly.LoadFrom(Utility.GetExecutingAssemblyBasePath() + TypeAssemblyName);
					}
					if (!String.IsNullOrEmpty(QueryClassName))
					{
						// The override class must have a constructor taking (TypeRepository,
						// Session, EntityType), or the lookup returns null and building the
						// delegate fails.
						ConstructorInfo constructor = asm.GetType(QueryClassName).GetConstructor(new Type[] { typeof(TypeRepository), typeof(Session), typeof(EntityType) });
						_queryConstructorDelegate = makeQueryConstructorDelegate(constructor);
					}
				}
				// This is set even when no assembly is named, so later calls skip the lookup. If
				// loading throws, it is not set and is retried next time.
				_codeOverridesResolved = true;
			}
		}

		/// <summary>
		/// Emits a small method that forwards its three arguments to the constructor, so later
		/// calls avoid reflection's Invoke cost.
		/// </summary>
		private QueryConstructorDelegate makeQueryConstructorDelegate(ConstructorInfo constructor)
		{
			Type queryType = constructor.DeclaringType;
			String dynamicMethodName = queryType.Name + "_EntityQueryDefDynamicConstructor_";
			// The counter is shared by all instances, so the lock keeps two threads from taking
			// the same suffix.
			lock (_lockSynch)
			{
				dynamicMethodName += _queryConstructorSequence.ToString();
				_queryConstructorSequence++;
			}

			DynamicMethod ctorDynamicMethod = new DynamicMethod(dynamicMethodName, queryType, new Type[] { typeof(TypeRepository), typeof(Session), typeof(EntityType) });
			ILGenerator ilGenerator = ctorDynamicMethod.GetILGenerator();
			ilGenerator.Emit(OpCodes.Ldarg_0);
			ilGenerator.Emit(OpCodes.Ldarg_1);
			ilGenerator.Emit(OpCodes.Ldarg_2);
			ilGenerator.Emit(OpCodes.Newobj, constructor);
			ilGenerator.Emit(OpCodes.Ret);
			Object cd = ctorDynamicMethod.CreateDelegate(typeof(QueryConstructorDelegate));
			return cd as QueryConstructorDelegate;
		}
	}
}
