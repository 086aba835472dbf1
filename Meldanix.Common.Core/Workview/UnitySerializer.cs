namespace Meldanix.Common.Core.Workview
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Types;
    using Meldanix.WorkView;

    /// <summary>
    /// Serializes the WorkView items a Unity script event receives (application, class, filter
    /// query, constraints, sorts, view attributes, document folder) in the element form the Unity
    /// API's WorkView deserializers read, and reads back the attribute values a script cleared.
    /// </summary>
    public static class UnitySerializer
    {
        /// <summary>The application's ID and Name.</summary>
        public static Element Serialize(IApplication application)
        {
            var element = new Element("Application");
            element["ID"] = application.ID;
            element["Name"] = application.Name;
            return element;
        }

        /// <summary>The class's ID and Name.</summary>
        public static Element Serialize(IClass wvClass)
        {
            var element = new Element("Class");
            element["ID"] = wvClass.ID;
            element["Name"] = wvClass.Name;
            return element;
        }

        /// <summary>One class element a class, in list order.</summary>
        public static ElementList Serialize(IEnumerable<IClass> classes)
        {
            var list = new ElementList("Classes");
            foreach (IClass wvClass in classes ?? new IClass[0])
            {
                list.Add(Serialize(wvClass));
            }
            return list;
        }

        /// <summary>
        /// The query's filter (ID, Name), its class and the object it is constrained to
        /// (BaseObjectClassId, BaseObjectId).
        /// </summary>
        public static Element Serialize(IFilterQuery filterQuery)
        {
            var element = new Element("ClientFilterQuery");
            element["ID"] = filterQuery.Filter != null ? filterQuery.Filter.ID : 0L;
            element["Name"] = filterQuery.Filter != null ? filterQuery.Filter.Name : string.Empty;
            element["ClassID"] = filterQuery.Filter != null ? filterQuery.Filter.ClassID : 0L;
            element["BaseObjectClassId"] = filterQuery.BaseClassID;
            element["BaseObjectId"] = filterQuery.BaseObjectID;
            return element;
        }

        /// <summary>
        /// One element a constraint: its named and numeric dotted addresses, operator, grouping
        /// (from its parentheses), connector, filter and value. An operator the Unity API has no
        /// name for is left out, so the script reads it as Equal.
        /// </summary>
        public static ElementList Serialize(ISession session, IEnumerable<IFilterConstraint> constraints)
        {
            var list = new ElementList("FilterConstraints");
            foreach (IFilterConstraint constraint in constraints ?? new IFilterConstraint[0])
            {
                var element = new Element("FilterConstraint");
                element["NamedDottedAddress"] = constraint.GetNamedDataAddress(session);
                element["NumericDottedAddress"] = constraint.DataAddress;
                string operatorName = UnityOperatorName(constraint.Operator);
                if (operatorName != null)
                {
                    element["Operator"] = operatorName;
                }
                element["Grouping"] = constraint.LeftParenCount > 0 ? "OpenParenthesis"
                    : constraint.RightParenCount > 0 ? "CloseParenthesis" : "NoParenthesis";
                element["Connector"] = constraint.ConnectorFlags == wvConnector.OrConnector ? "OrConnector" : "AndConnector";
                element["FilterId"] = constraint.FilterID;
                element["Value"] = constraint.AttributeValue;
                list.Add(element);
            }
            return list;
        }

        /// <summary>One element a sort: its named dotted address and direction.</summary>
        public static ElementList Serialize(ISession session, IEnumerable<IFilterSort> sorts)
        {
            var list = new ElementList("FilterSorts");
            foreach (IFilterSort sort in sorts ?? new IFilterSort[0])
            {
                var element = new Element("FilterSort");
                element["NamedDottedAddress"] = sort.GetNamedDataAddress(session);
                element["SortType"] = sort.SortDirection == SortType.ASC ? "ASCENDING" : "DESCENDING";
                list.Add(element);
            }
            return list;
        }

        /// <summary>One element a view attribute: its heading and named dotted address.</summary>
        public static ElementList Serialize(IEnumerable<IFilterViewAttribute> viewAttributes)
        {
            var list = new ElementList("ViewAttributes");
            foreach (IFilterViewAttribute viewAttribute in viewAttributes ?? new IFilterViewAttribute[0])
            {
                var element = new Element("ViewAttribute");
                element["Heading"] = viewAttribute.HeadingNameLocalized;
                element["NamedDottedAddress"] = viewAttribute.NamedDataAddress;
                list.Add(element);
            }
            return list;
        }

        /// <summary>The document folder's ID, Name and keyword map.</summary>
        public static Element Serialize(IDocFolder docFolder)
        {
            var element = new Element("DocumentFolder");
            element["ID"] = docFolder.ID;
            element["Name"] = docFolder.Name;
            element["KeyMapID"] = docFolder.KeyMapID;
            return element;
        }

        /// <summary>
        /// The attributes a script cleared, each entry's "id" to its "name"; a repeated id keeps
        /// its first name.
        /// </summary>
        public static Dictionary<long, string> DeserializeClearedAttributeValues(ElementList clearedAttributeValues)
        {
            var cleared = new Dictionary<long, string>();
            if (clearedAttributeValues == null)
            {
                return cleared;
            }
            foreach (Element value in clearedAttributeValues)
            {
                long id = value.GetRequestProperty("id", 0L);
                if (!cleared.ContainsKey(id))
                {
                    cleared.Add(id, value.GetRequestProperty("name", string.Empty));
                }
            }
            return cleared;
        }

        private static string UnityOperatorName(wvOperator op)
        {
            switch (op)
            {
                case wvOperator.Equal: return "Equal";
                case wvOperator.LessThan: return "LessThan";
                case wvOperator.GreaterThan: return "GreaterThan";
                case wvOperator.LessThanEqual: return "LessThanEqual";
                case wvOperator.GreaterThanEqual: return "GreaterThanEqual";
                case wvOperator.NotEqual: return "NotEqual";
                case wvOperator.Like: return "Like";
                case wvOperator.NotLike: return "NotLike";
                case wvOperator.Null: return "Null";
                case wvOperator.NotNull: return "NotNull";
                default: return null;
            }
        }
    }
}
