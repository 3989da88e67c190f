/*
 * Reads and writes an object's public properties by reflection, as text. GetObjectProperties turns
 * each value into a string. SetObjectProperty converts a string back to a property's type by name,
 * so the name, Type and Value from the first can be fed into the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvedex.Commom.Classes.Interfaces;

namespace Lorvedex.Commom.Classes.Implementacao
{
    public class Generic : IGeneric
    {
        public IEnumerable<IProperty> GetObjectProperties(object instance)
        {
            // ToList reads every value at call time, so later changes to the instance do not show
            // in the result.
            return instance.GetType().GetProperties().Select(p => new IProperty
            {
                Name = p.Name,
                Type = p.PropertyType,
                Value = Convert.ToString(p.GetValue(instance)) ?? string.Empty
            }).ToList();
        }

        /// <summary>
        /// Sets the property from its text, converted to the property's type.
        /// </summary>
        public void SetObjectProperty(string name, Type type, string value, object instance)
        {
            // Convert.ChangeType cannot target Nullable<T>, so int? is unwrapped to int first.
            var target = Nullable.GetUnderlyingType(type) ?? type;
            // For example, "" for an int? property gives null, "" for a string stays "", and
            // "12.5" for a decimal parses as 12.5 under the invariant culture.
            object converted = string.IsNullOrEmpty(value) && target != typeof(string) ? null : Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
            // An unknown name makes GetProperty return null, and this line then throws.
            instance.GetType().GetProperty(name).SetValue(instance, converted);
        }
    }
}
