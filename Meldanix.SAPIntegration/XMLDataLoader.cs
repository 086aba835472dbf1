/*
 * Turns nodes selected by XPath from an XmlDocument into objects with XmlSerializer, in single and
 * array forms, each with a Type-based and a generic version. A missing single node yields a fresh
 * default instance rather than null, and no matches in an array form yield an empty array. Every
 * read goes through an XmlReader whose XmlResolver is null, so the reader resolves no external
 * resources.
 */
using System;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;


namespace Meldanix.SAPIntegration
{
    public class XMLDataLoader
    {
        #region Methods

        public static object LoadDataElement(XmlDocument xmlDoc, string itemLocation, Type type)
        {
            object item = null;

            XmlNode xmlNode = xmlDoc.SelectSingleNode(itemLocation);
            if (xmlNode == null)
            {
                // The type needs a public parameterless constructor; otherwise Activator throws
                // MissingMethodException.
                item = Activator.CreateInstance(type);
            }
            else
            {
                // The selected node's element name must match the root name XmlSerializer expects
                // for the type, or Deserialize throws InvalidOperationException.
                XmlSerializer xs = new XmlSerializer(type);

                using (XmlNodeReader xnr = new XmlNodeReader(xmlNode))
                {
                    XmlReader xr = XmlReader.Create(xnr, new XmlReaderSettings() { XmlResolver = null });
                    item = xs.Deserialize(xr);
                }
            }


            return item;
        }

        /// <summary>
        /// Counts every node the XPath matches; the document is only read, never replaced.
        /// </summary>
        public static int GetCount(ref XmlDocument xmlDoc, string itemLocation)
        {
            return xmlDoc.SelectNodes(itemLocation).Count;
        }


        public static object[] LoadDataElements(XmlDocument xmlDoc, string itemLocation, Type type)
        {
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes(itemLocation);

            // Creates a typed array, for example OARFCDATA[], and views it as object[] through
            // array covariance, which works only for reference types; an array of a value type
            // would fail this cast.
            object[] items = (object[]) Activator.CreateInstance(type.MakeArrayType(), (object)xmlNodeList.Count);

            int index = 0;
            foreach (XmlNode xmlNode in xmlNodeList)
            {

                // A new serializer is built for each node, and each node is deserialized on its
                // own into the slot that matches its document order.
                XmlSerializer xs = new XmlSerializer(type);

                using (XmlNodeReader xnr = new XmlNodeReader(xmlNode))
                {
                    XmlReader xr = XmlReader.Create(xnr, new XmlReaderSettings() { XmlResolver = null });
                    items[index] = xs.Deserialize(xr);
                }

                index++;
            }

            return items;
        }


        public static T LoadDataElementGeneric<T>(XmlDocument xmlDoc, string itemLocation) where T:class, new()
        {
            T item=null;

            XmlNode xmlNode = xmlDoc.SelectSingleNode(itemLocation);
            if (xmlNode == null)
            {
                item = new T();
            }
            else
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));

                using (XmlNodeReader xnr = new XmlNodeReader(xmlNode))
                {
                    XmlReader xr = XmlReader.Create(xnr, new XmlReaderSettings() { XmlResolver = null });
                    // The as T cast turns a result of an unexpected type into null instead of
                    // throwing.
                    item = xs.Deserialize(xr) as T;
                }
            }


            return item;
        }

        public static T[] LoadDataElementArrayGeneric<T>(XmlDocument xmlDoc, string itemLocation) where T:class,new ()
        {
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes(itemLocation);

            T[] items = new T[xmlNodeList.Count];
            
            int index = 0;
            foreach (XmlNode xmlNode in xmlNodeList)
            {

                XmlSerializer xs = new XmlSerializer(typeof(T));

                using (XmlNodeReader xnr = new XmlNodeReader(xmlNode))
                {
                    XmlReader xr = XmlReader.Create(xnr, new XmlReaderSettings() { XmlResolver = null });
                    items[index] = xs.Deserialize(xr) as T;
                }

                index++;
            }

            return items;
        }



        #region Private Methods
        
        private static void PadAllNumberStringProperties(Type type,object loadedElement)
        {
        }

        private static void ZeroPadNumberType(object item, Type itemType, MemberInfo prop, Attribute attribute)
        {
        }
        #endregion
        #endregion
    }
}
