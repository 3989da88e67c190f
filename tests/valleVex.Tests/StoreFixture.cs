using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DocumentService;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace valleVex.Tests
{
    /// <summary>
    /// Tests that use the local store or the document service share an application-data folder of
    /// their own and a stand-in service on the address of the tests' ExternalBaseUrl, with a copy of
    /// its data; both are removed afterwards. No two tests run at once.
    /// </summary>
    [CollectionDefinition("Store")]
    public class StoreCollection : ICollectionFixture<StoreFixture> { }

    public class StoreFixture : IDisposable
    {
        public static readonly string AppData = Path.Combine(Path.GetTempPath(), "valleVex-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly string ServiceData = Path.Combine(AppData, "service");
        public static DocumentServer Server;

        /// <summary>
        /// The tests run as the program: executing this assembly's empty entry point makes it the
        /// process's entry assembly, whose version the sign-in checks against the update file.
        /// </summary>
        public static void Main()
        {
        }

        public StoreFixture()
        {
            if (Assembly.GetEntryAssembly() == null)
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(StoreFixture).Assembly.Location);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
            Directory.CreateDirectory(ServiceData);
            foreach (var file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data")))
                File.Copy(file, Path.Combine(ServiceData, Path.GetFileName(file)));
            SetVersion(Assembly.GetEntryAssembly().GetName().Version.ToString());
            StartService();
        }

        public static void SetVersion(string version)
        {
            File.WriteAllText(Path.Combine(ServiceData, "updater.xml"), "<item><version>" + version + "</version></item>");
        }

        public static void StartService()
        {
            Server = new DocumentServer(System.Configuration.ConfigurationManager.AppSettings["ExternalBaseUrl"], ServiceData);
            Server.Start();
        }

        /// <summary>How many uploads the stand-in has kept.</summary>
        public static int ReceivedCount()
        {
            return Directory.Exists(Server.Recebidos) ? Directory.GetDirectories(Server.Recebidos).Length : 0;
        }

        /// <summary>The fields of the last upload the stand-in kept, and its PDF.</summary>
        public static JObject LastReceived(out byte[] pdf)
        {
            var pasta = Directory.GetDirectories(Server.Recebidos).OrderBy(d => d).Last();
            pdf = File.ReadAllBytes(Path.Combine(pasta, "documento.pdf"));
            return JObject.Parse(File.ReadAllText(Path.Combine(pasta, "dados.json")));
        }

        public static void Clear()
        {
            if (Directory.Exists(Path.Combine(AppData, "valleVex")))
                Directory.Delete(Path.Combine(AppData, "valleVex"), true);
        }

        public void Dispose()
        {
            Server.Stop();
            if (Directory.Exists(AppData))
                Directory.Delete(AppData, true);
        }
    }
}
