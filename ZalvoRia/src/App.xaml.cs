/*
 * Starts the app by creating the shared valleVex Temp folder under the all-users application data
 * directory, starting the auto-updater, starting a folder monitor on that Temp folder and then
 * showing the login window. On exit it reads every row of the Usuarios set and passes them to
 * Remove.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Classes.Helpers;
using Lorvedex.Commom.Database;
using Lorvedex.VirtualPrinter;
using Lorvedex.VirtualPrinter.Helpers;
using ZalvoRia.View;
using AutoUpdaterDotNET;

namespace ZalvoRia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Folder monitor created at startup and kept for the app's lifetime.
        /// </summary>
        private IOMonitorHelper iomh;
        


        protected override void OnStartup(StartupEventArgs e)
        {
            iomh = new IOMonitorHelper();


            IO.Log("Iniciando Impressora welnoZo");
            var dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var roverspath = Path.Combine(dir, "valleVex");
            var tempPath = Path.Combine(roverspath, "Temp");

            // The folder is created here, before the monitor is started on it.
            if (!Directory.Exists(tempPath))
                Directory.CreateDirectory(tempPath);

 
            AutoUpdater.Start(ConfigHelper.ReadSetting("UpdaterUrl"));
            iomh.StartMonitor(tempPath);

            AutoUpdater.Start();
            new Login().Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            var roverPrintDbProvider = new RoverPrintDb();

            // The rows are first copied into a list, and that whole list is passed to Remove.
            var listRemove = roverPrintDbProvider.Usuarios.ToList();

            roverPrintDbProvider.Usuarios.Remove(listRemove);
            base.OnExit(e);
        }

        private void OnChanged(object sender, FileSystemEventArgs e)
        {           

        }
    }
}
