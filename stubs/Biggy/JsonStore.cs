// Stand-in for the Biggy.JSON package (not served by any registry here): the JSON file behind a
// BiggyList, in the Data subfolder of the folder it is given.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Biggy.JSON
{
    public class JsonStore<T>
    {
        public string FilePath { get; private set; }

        /// <summary>An empty name gives each element type its own file.</summary>
        public JsonStore(string folder, string name)
        {
            var data = Path.Combine(folder, "Data");
            Directory.CreateDirectory(data);
            FilePath = Path.Combine(data, (string.IsNullOrEmpty(name) ? typeof(T).Name.ToLower() : name) + ".json");
        }

        internal List<T> Load()
        {
            lock (typeof(JsonStore<T>))
            {
                if (!File.Exists(FilePath))
                    return new List<T>();
                return JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(FilePath)) ?? new List<T>();
            }
        }

        internal void Save(List<T> items)
        {
            var json = JsonConvert.SerializeObject(items, Formatting.Indented);
            lock (typeof(JsonStore<T>))
            {
                File.WriteAllText(FilePath, json);
            }
        }
    }
}
