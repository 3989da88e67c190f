/*
 * Exposes the "default" child element of this configuration section as a Defaults element, cast on
 * each get.
 */
namespace Lorvedex.Commom
{
    using System.Configuration;

    public class ConfigXml : ConfigurationSection
    {
        [ConfigurationProperty("default")]
        public Defaults Default
        {
            get { return (Defaults)this["default"]; }
            set { this["default"] = value; }
        }
    }
}
