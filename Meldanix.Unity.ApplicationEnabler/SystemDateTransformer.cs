namespace Meldanix.Unity.ApplicationEnabler
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using EventInterfaces.ApplicationEnabler;

    /// <summary>
    ///     Class used to transform a system date.
    /// </summary>
    public class SystemDateTransformer
    {
        internal XmlDocument Xml { get; set; }

        /// <summary>
        ///     Gets the document date.
        /// </summary>
        /// <returns>
        ///     A nullable type of <see cref="DateTime"/> representing the current document date.
        /// </returns>
        public DateTime? GetDocumentDate()
        {
            XmlNodeList nodeValues = Xml.SelectNodes("/SCRAPE/SYSTEMDATE");

            foreach (XmlNode currentNode in nodeValues)
            {
                long id;
                DateTime date;

                // Id -1 marks the document date; the node is skipped if its value is not a date,
                // and the search goes on.
                if (TransformerUtility.VerifyNode(currentNode) && TransformerUtility.TryConvert(currentNode.Attributes["id"].Value, out id) && id.Equals(-1L)
                    && TransformerUtility.TryConvert(currentNode.Attributes["value"].Value, out date))
                {
                    return date;
                }
            }

            return null;
        }

        /// <summary>
        ///     Gets the from date.
        /// </summary>
        /// <returns>
        ///     A <see cref="IList{T}"/> representing the current values of the from date.
        /// </returns>
        public IList<DateTime> GetFromDate()
        {
            // Id -2 is the from date and -3 the to date; values that are not dates are left out of
            // the list.
            return GetDateList(-2L);
        }

        /// <summary>
        ///     Gets the from date.
        /// </summary>
        /// <param name="instancePosition">
        ///     The from date instance position.
        /// </param>
        /// <returns>
        ///     A nullable type of <see cref="DateTime"/> representing the current value of the from date.
        /// </returns>
        public DateTime? GetFromDate(int instancePosition)
        {
            XmlNode foundNode = FindNode(-2L, instancePosition);
            if (foundNode == null)
            {
                return null;
            }

            DateTime fromDate;
            if (TransformerUtility.TryConvert(foundNode.Attributes["value"].Value, out fromDate))
            {
                return fromDate;
            }

            return null;
        }

        /// <summary>
        ///     Gets the to date.
        /// </summary>
        /// <returns>
        ///     A <see cref="IList{T}"/> representing the current values of the to date.
        /// </returns>
        public IList<DateTime> GetToDate()
        {
            return GetDateList(-3L);
        }

        /// <summary>
        ///     Gets the to date.
        /// </summary>
        /// <param name="instancePosition">
        ///     The to date instance position.
        /// </param>
        /// <returns>
        ///     A nullable type of <see cref="DateTime"/> representing the current value of the to date.
        /// </returns>
        public DateTime? GetToDate(int instancePosition)
        {
            XmlNode foundNode = FindNode(-3L, instancePosition);
            if (foundNode == null)
            {
                return null;
            }

            DateTime toDate;
            if (TransformerUtility.TryConvert(foundNode.Attributes["value"].Value, out toDate))
            {
                return toDate;
            }

            return null;
        }

        /// <summary>
        ///     Sets the document date.
        /// </summary>
        /// <param name="documentDate">
        ///     The document date.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetDocumentDate(DateTime documentDate)
        {
            XmlNodeList nodeValues = Xml.SelectNodes("/SCRAPE/SYSTEMDATE");

            foreach (XmlNode currentNode in nodeValues)
            {
                long id;

                // Unlike the getter, an existing unreadable value is overwritten.
                if (TransformerUtility.VerifyNode(currentNode) && TransformerUtility.TryConvert(currentNode.Attributes["id"].Value, out id) && id.Equals(-1L))
                {
                    // The custom format always writes month first, while reading parses with the
                    // current culture, so a read after a write can differ on non-US cultures.
                    currentNode.Attributes["value"].Value = documentDate.ToString("MM/dd/yyyy");
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///     Sets the from date.
        /// </summary>
        /// <param name="instancePosition">
        ///     The from date instance position.
        /// </param>
        /// <param name="fromDateValue">
        ///     The current from date value.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetFromDate(int instancePosition, DateTime fromDateValue)
        {
            var foundNode = FindNode(-2L, instancePosition);
            if (foundNode == null)
            {
                return false;
            }

            foundNode.Attributes["value"].Value = fromDateValue.ToString("MM/dd/yyyy");

            return true;
        }

        /// <summary>
        ///     Sets the to date.
        /// </summary>
        /// <param name="instancePosition">
        ///     The to date instance position.
        /// </param>
        /// <param name="toDateValue">
        ///     The current to date value.
        /// </param>
        /// <returns>
        ///     A value indicating whether the value was set correctly.
        /// </returns>
        public bool SetToDate(int instancePosition, DateTime toDateValue)
        {
            var foundNode = FindNode(-3L, instancePosition);
            if (foundNode == null)
            {
                return false;
            }

            foundNode.Attributes["value"].Value = toDateValue.ToString("MM/dd/yyyy");

            return true;
        }

        private XmlNode FindNode(long dateId, int instancePosition)
        {
            XmlNodeList dateNodeList = Xml.SelectNodes("/SCRAPE/SYSTEMDATE");
            // Returns null when no SYSTEMDATE node has the id, so instance lookups fail quietly.
            string baseDateName = TransformerUtility.GetBaseKeywordName(dateNodeList, dateId);
            if (baseDateName == null)
            {
                return null;
            }

            // A negative position throws from FormatKeywordName.
            var formattedName = TransformerUtility.FormatKeywordName(baseDateName, instancePosition);

            foreach (XmlNode currentNode in dateNodeList)
            {
                if (TransformerUtility.VerifyNode(currentNode) && formattedName.Equals(currentNode.Attributes["name"].Value, StringComparison.CurrentCulture))
                {
                    return currentNode;
                }
            }

            return null;
        }

        private IList<DateTime> GetDateList(long dateId)
        {
            IList<DateTime> values = new List<DateTime>();

            XmlNodeList nodeList = Xml.SelectNodes("/SCRAPE/SYSTEMDATE");

            foreach (XmlNode currentNode in nodeList)
            {
                long id;
                DateTime date;

                if (TransformerUtility.VerifyNode(currentNode) && TransformerUtility.TryConvert(currentNode.Attributes["id"].Value, out id) && id.Equals(dateId)
                    && TransformerUtility.TryConvert(currentNode.Attributes["value"].Value, out date))
                {
                    values.Add(date);
                }
            }

            return values;
        }

        internal SystemDateTransformer(XmlDocument xml)
        {
            Xml = xml;
        }
    }
}
