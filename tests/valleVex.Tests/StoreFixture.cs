using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace valleVex.Tests
{
    /// <summary>
    /// Tests that use the local store share an application-data folder of their own
    /// that is removed afterwards; no two tests run at once.
    /// </summary>
    [CollectionDefinition("Store")]
    public class StoreCollection : ICollectionFixture<StoreFixture> { }

    public class StoreFixture : IDisposable
    {
        public static readonly string AppData = Path.Combine(Path.GetTempPath(), "valleVex-tests-" + Guid.NewGuid().ToString("N"));

        public StoreFixture()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
        }

        public static void Clear()
        {
            if (Directory.Exists(Path.Combine(AppData, "valleVex")))
                Directory.Delete(Path.Combine(AppData, "valleVex"), true);
        }

        public void Dispose()
        {
            if (Directory.Exists(AppData))
                Directory.Delete(AppData, true);
        }
    }
}
