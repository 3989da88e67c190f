using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Lorvedex.Commom.Classes.Helpers;

namespace Lorvedex.VirtualPrinter.Helpers
{
    /// <summary>
    /// Watches a folder and hands each new file, once it is completely written, to the IProcessor
    /// named by the Processor setting (its assembly-qualified type name).
    /// </summary>
    public class IOMonitorHelper
    {
        private static readonly Dictionary<string, FileSystemWatcher> watchers = new Dictionary<string, FileSystemWatcher>();

        /// <summary>A folder already watched in this process gets no second watcher.</summary>
        public void StartMonitor(string folder)
        {
            var path = Path.GetFullPath(folder);
            lock (watchers)
            {
                if (watchers.ContainsKey(path))
                    return;

                Directory.CreateDirectory(path);
                var watcher = new FileSystemWatcher(path);
                watcher.Created += (sender, e) => ThreadPool.QueueUserWorkItem(state => Process(e.FullPath));
                watcher.EnableRaisingEvents = true;
                watchers[path] = watcher;
            }
        }

        private static void Process(string file)
        {
            try
            {
                WaitUntilWritten(file);
                var processor = (IProcessor)Activator.CreateInstance(Type.GetType(ConfigHelper.ReadSetting("Processor"), true));
                processor.Process(Path.GetFileNameWithoutExtension(file), file);
            }
            catch (Exception ex)
            {
                IO.Log(string.Format("Erro ao processar {0}: {1}", file, ex.Message));
            }
        }

        /// <summary>Waits until the writer has closed the file and its size stays the same.</summary>
        private static void WaitUntilWritten(string file)
        {
            long size = -1;
            while (true)
            {
                try
                {
                    using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        if (stream.Length == size)
                            return;
                        size = stream.Length;
                    }
                }
                catch (FileNotFoundException)
                {
                    throw;
                }
                catch (IOException)
                {
                }
                Thread.Sleep(500);
            }
        }
    }
}
