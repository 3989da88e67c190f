/*
 * Maps XML elements to objects of any type T by name. It loads the file named by the XML_PATH
 * setting on each call, takes every element named after T, and fills T's properties from child
 * elements with matching names through the Generic helper. Where loads everything first and then
 * filters in memory.
 */
namespace LogLibrary.Implementacao
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Lorvedex.Commom.Classes.Helpers;
    using Lorvedex.Commom.Classes.Interfaces;

    public class XmlReader : IXmlReader
    {
        public IEnumerable<T> ToList<T>()
        {
            IGeneric generic = new Lorvedex.Commom.Classes.Implementacao.Generic();
            // This throwaway instance exists only so the property list can be read from an object.
            // T therefore needs a public parameterless constructor.
            T instance = (T)Activator.CreateInstance(typeof(T));

            var properties = generic.GetObjectProperties(instance);

            var document = XDocument.Load(ConfigHelper.ReadSetting("XML_PATH"));
            // Matches on the type's simple name at any depth, so elements of that name anywhere in
            // the document are included.
            var xmlObjects = document.Descendants(typeof(T).Name).ToList();
            IList<T> results = new List<T>();

            foreach (var xmlObj in xmlObjects)
            {
                T objInstance = (T)Activator.CreateInstance(typeof(T));
                foreach (var property in properties)
                {
                    // Every matched element must have a child element for each property.
                    // XElement.Element returns null for a missing child, and reading .Value on it
                    // then fails. Values are passed as text together with the property's type to
                    // SetObjectProperty.
                    generic.SetObjectProperty(
                        property.Name,
                        property.Type,
                        xmlObj.Element(property.Name).Value,
                        objInstance);
                }

                results.Add(objInstance);
            }

            return results;
        }

        /// <summary>
        /// The file is read and every element converted before the predicate runs. The filter
        /// itself is deferred until the result is enumerated.
        /// </summary>
        public IEnumerable<T> Where<T>(Func<T, bool> expression)
        {
            return this.ToList<T>().Where(expression);
        }
    }
}
