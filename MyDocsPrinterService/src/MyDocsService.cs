/*
 * Runs as a Windows service whose start hands control to a background loop that, once a minute,
 * starts folder monitoring on the valleVex Temp folder under the common application data folder
 * and then runs the upload process and the data-sending process in turn. Each step has its own
 * try/catch that logs the exception message through IO.Log, so a failure in monitoring or upload
 * does not block the next step or the next cycle. A separate routine deletes files older than one
 * day from that Temp folder and from the per-user valleVex files folder.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using Lorvedex.VirtualPrinter;
using Lorvedex.VirtualPrinter.Helpers;
using MyDocsPrinterService.Implementacao;

namespace MyDocsPrinterService
{
    public partial class MyDocsService : ServiceBase
    {
        private Task taskUpload;
        private Task taskEnvio;
        private Task taskDelete;
        private IOMonitorHelper iomh;
        public MyDocsService()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {

            try
            {
                // Run never returns, so it is started on a thread-pool thread through BeginInvoke
                // and OnStart can return to the service controller.
                ThreadStart work = new ThreadStart(() => Run());
                work.BeginInvoke(null, null);
            }
            catch (Exception)
            {}

           
        }

        protected override void OnStop()
        {
            
        }

        /// <summary>
        /// Builds a ProcessoMyDocs typed by Upload and runs its Process; exceptions propagate to
        /// the caller, where Run logs them.
        /// </summary>
        static void ProcessoUpload()
        {
            ProcessoMyDocs<Upload> envioSafeDocs = new ProcessoMyDocs<Upload>();
            envioSafeDocs.Process();
        }

        static void ProcessoEnvio()
        {
            ProcessoMyDocs<EnvioDados> envioSafeDocs = new ProcessoMyDocs<EnvioDados>();
            envioSafeDocs.Process();
        }

        static void DeleteFiles()
        {
            string commondataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string SafePrintDataPath = System.IO.Path.Combine(commondataFolder, @"valleVex\Temp");
            string userDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"valleVex\files");
            // Keeps files whose creation time is more than 24 hours before now, scanning only the
            // top level: at 10:00, a file created at 09:59 the previous day is deleted and one
            // created at 10:01 is kept.
            var lfldel = new DirectoryInfo(SafePrintDataPath).GetFiles().Where(f => f.CreationTime < DateTime.Now.Subtract(TimeSpan.FromDays(1))).ToList();
            lfldel.ForEach(f => f.Delete());

            // If either folder does not exist, GetFiles throws and any deletions after it are
            // skipped.
            var lfluserd = new DirectoryInfo(userDataPath).GetFiles().Where(f => f.CreationTime < DateTime.Now.Subtract(TimeSpan.FromDays(1))).ToList();
            lfluserd.ForEach(f => f.Delete());
        }

        public static void Run()
        {
            // The loop has no exit; a new IOMonitorHelper is created and StartMonitor is called
            // again on every cycle.
            while (true)
            {
                IOMonitorHelper iomh = new IOMonitorHelper();
                string commondataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string SafePrintDataPath = System.IO.Path.Combine(commondataFolder, @"valleVex");
                IO.Log("Serviço de Impressao valleVex Inicializado");
                string filesPath = System.IO.Path.Combine(SafePrintDataPath, "Temp");
                try
                {
                    iomh.StartMonitor(filesPath);
                }
                catch (Exception e)
                {
                    IO.Log(string.Format("Erro ao monitorar {0} {1} {2}", filesPath, Environment.NewLine, e.Message));
                }
                IO.Log("Serviço valleVex Inicializado");
                try
                {
                    ProcessoUpload();
                }
                catch (Exception e)
                {
                    IO.Log(string.Format("Erro ao fazer upload pelo serviço {0} {1}", Environment.NewLine, e.Message));
                }

                try
                {
                    ProcessoEnvio();
                }
                catch (Exception e )
                {
                    IO.Log(string.Format("Erro ao fazer upload pelo serviço {0} {1}", Environment.NewLine, e.Message));
                }
                // Waits 60000 ms, one minute, before the next cycle.
                Thread.Sleep(60000);
            }
        }
    }
}
