/*
 * Links an entity type to a related type by name, with a join type, visibility, flags, and lists
 * of relationship constraints and sorts. An instance can be built from explicit values, a database
 * row (EntityItem), a DynamicAPI Element, or a resource line. ToResource and ToElement write it
 * back out, and each appends its constraints and sorts after its own fields. FromResource reads
 * only the header fields and resolves TypeID through the repository. Every constructor creates
 * both lists, so Constraints and Sorts are never null after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using Meldanix.Types;
using Meldanix.Data;

namespace Meldanix.Entity
{
	internal class Relationship
	{
		/// <summary>
		/// JoinType, Visibility, Flags and TypeID keep their default values here, and IsLocal is
		/// false.
		/// </summary>
		public Relationship(long id, string name, string typeName, string relatedTypeName)
		{
			ID = id;
			Name = name;
			TypeName = typeName;
			RelatedTypeName = relatedTypeName;
			Constraints = new RelationshipConstraintList();
			Sorts = new List<Sort>();
			IsLocal = false;
		}

		/// <summary>
		/// Constraints and sorts are not read from the row and start empty. TypeID is not filled
		/// either.
		/// </summary>
		public Relationship(EntityItem sourceItem)
		{
			ID = sourceItem.GetLongValue("etrelationshipnum");
			// The display name doubles as the relationship name used for name lookups.
			Name = sourceItem.GetStringValue("etdisplayname");
			TypeName = sourceItem.GetStringValue("ettypename");
			RelatedTypeName = sourceItem.GetStringValue("etrelatedtypename");
			// The stored long is cast without a range check, so an unknown number gives an enum
			// value with no defined name.
			JoinType = (JoinType)sourceItem.GetLongValue("etjointype");
			Visibility = sourceItem.GetLongValue("etvisibility");
			Flags = sourceItem.GetLongValue("flags");
			Constraints = new RelationshipConstraintList();
			Sorts = new List<Sort>();
			// Rows loaded from an EntityItem are marked local; those read from a resource are not.
			IsLocal = true;
		}

		/// <summary>
		/// The private constructor runs first so the constraint and sort lists exist before items
		/// are added. Both list properties must be ElementLists or the loops throw.
		/// </summary>
		public Relationship(Element sourceItem): this()
		{
			ID = Utility.GetNumericProperty(sourceItem, "etrelationshipnum");
			Name = Utility.GetStringProperty(sourceItem, "etdisplayname");
			TypeName = Utility.GetStringProperty(sourceItem, "ettypename");
			RelatedTypeName = Utility.GetStringProperty(sourceItem, "etrelatedtypename");
			JoinType = (JoinType)Utility.GetNumericProperty(sourceItem, "etjointype");
			Visibility = Utility.GetNumericProperty(sourceItem, "etvisibility");
			Flags = Utility.GetNumericProperty(sourceItem, "flags");
			IsLocal = true;

			ElementList constraintsElement = sourceItem["_constraints"] as ElementList;
			foreach (Element constrElement in constraintsElement)
			{
				RelationshipConstraint constraint = new RelationshipConstraint(constrElement);
				Constraints.Add(constraint);
			}

			ElementList sortsElement = sourceItem["_sorts"] as ElementList;
			foreach (Element sortElement in sortsElement)
			{
				Sort sort = new Sort(sortElement);
				Sorts.Add(sort);
			}
		}

		private Relationship()
		{
			Constraints = new RelationshipConstraintList();
			Sorts = new List<Sort>();
		}

		public long ID
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}

		public string TypeName
		{
			get;
			set;
		}

		/// <summary>
		/// Of the code here, only FromResource sets this, from the repository's type.
		/// </summary>
		public long TypeID
		{
			get;
			set;
		}

		public string RelatedTypeName
		{
			get;
			set;
		}

		/// <summary>
		/// AutoLoad and Cache are not written by ToResource or ToElement, so they stay false unless
		/// set directly.
		/// </summary>
		public bool AutoLoad
		{
			get;
			set;
		}

		public bool Cache
		{
			get;
			set;
		}

		public JoinType JoinType
		{
			get;
			set;
		}

		/// <summary>
		/// Visibility and Flags have private setters, so only the constructors and FromResource can
		/// change them.
		/// </summary>
		public long Visibility
		{
			get;
			private set;
		}

		public long Flags
		{
			get;
			private set;
		}

		public RelationshipConstraintList Constraints
		{
			get;
			private set;
		}

		public List<Sort> Sorts
		{
			get;
			private set;
		}

		public bool IsLocal
		{
			get;
			internal set;
		}

		public string ToResource()  
		{
			// For example, ID 12, Name Orders, types customer and order, JoinType 1 and zeros give
			// "\r\n/12|Orders|customer|order|1|0|0\r\n", followed by the constraint and sort
			// lines.
			StringBuilder resource = new StringBuilder();
		
			// The leading CrLf separates this block from the one before it. No field is escaped,
			// so a pipe in the name would split it.
			resource.AppendFormat("\r\n/{0}|{1}|{2}|{3}|{4}|{5}|{6}\r\n", ID, Name, TypeName, RelatedTypeName, (long)JoinType, Visibility, Flags);
			
			foreach (RelationshipConstraint constraint in Constraints)
			{
				resource.Append(constraint.ToResource());
			}
			
			foreach (Sort sort in Sorts)
			{
				resource.Append(sort.ToResource());
			}

			return resource.ToString();
		}

		public static Relationship FromResource(TypeRepository repo, string resource)
		{
            // The private constructor creates empty lists. Constraint and sort lines are not
            // parsed here, so those lists stay empty.
            Relationship rel = new Relationship();
			ResourceEntry relEntry = new ResourceEntry(resource);
			// Field positions match the order ToResource writes: ID, name, type, related type,
			// join type, visibility, flags.
			rel.ID = relEntry.GetLongAt(0); 
			rel.Name = relEntry.GetStringAt(1);
			rel.TypeName = relEntry.GetStringAt(2);
			rel.RelatedTypeName = relEntry.GetStringAt(3);
			rel.JoinType = (JoinType)relEntry.GetLongAt(4);
			rel.Visibility = relEntry.GetLongAt(5);
			rel.Flags = relEntry.GetLongAt(6);
			// The owning type must already be in the repository, so types have to be loaded before
			// relationships; otherwise this throws.
			EntityType relType = repo.GetType(rel.TypeName);
            if (relType == null)
            {
				throw new Exception(String.Format("Type {0} not found for relationship {1}", rel.TypeName, rel.Name));
            }
            rel.TypeID = relType.ID;
			rel.IsLocal = false;
			return rel;
		}

		public Element ToElement()
		{
			Element rel = new Element("Relationship");
			// ID is written under both keys. The Element constructor reads etrelationshipnum,
			// ignores isLocal and always sets IsLocal true, so a round trip through this element
			// marks the copy local. TypeID is not written.
			rel["id"] = ID;
			rel["etrelationshipnum"] = ID;
			
			rel["etdisplayname"] = Name;
			rel["ettypename"] = TypeName;
			rel["etrelatedtypename"] = RelatedTypeName;
			rel["etjointype"] = (long)JoinType;
			rel["etvisibility"] = Visibility;
			rel["flags"] = Flags;
			rel["isLocal"] = IsLocal;

			ElementList constraintsList = new ElementList("ConstraintList");
			foreach (RelationshipConstraint constraint in Constraints)
			{
				constraintsList.Add(constraint.ToElement());
			}
			rel["_constraints"] = constraintsList;

			ElementList sortsList = new ElementList("SortList");
			foreach (Sort sort in Sorts)
			{
				sortsList.Add(sort.ToElement());
			}
			rel["_sorts"] = sortsList;
			return rel;
		}
	}
}
