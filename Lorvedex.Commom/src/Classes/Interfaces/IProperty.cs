/*
 * Plain holder of a property's name, string value and Type; the constructor starts name and value
 * empty and Type null.
 */
using System;

namespace Lorvedex.Commom.Classes.Interfaces
{
    public class IProperty
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public Type Type { get; set; }

        public IProperty()
        {
            this.Value = string.Empty;
            this.Name = string.Empty;
            this.Type = null;
        }
    }
}
