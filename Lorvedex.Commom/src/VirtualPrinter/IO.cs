using System;
using System.IO;

namespace Lorvedex.VirtualPrinter
{
    public static class IO
    {
        private static readonly object sync = new object();

        /// <summary>
        /// Appends a dated line to the log file in the valleVex folder of the common application data.
        /// </summary>
        public static void Log(string message)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "valleVex");
            lock (sync)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "valleVex.log"), string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
            }
        }
    }
}
