// Stand-in for the AutoUpdater.NET package (not served by any registry here): a plain update check.
// It reads the version in the app cast (an "item" root with its "version") and, when it is newer
// than the running program's, tells the user. It downloads and installs nothing; a cast that can't
// be reached is ignored.
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;

namespace AutoUpdaterDotNET
{
    public static class AutoUpdater
    {
        private static string appCastUrl;

        public static void Start()
        {
            Start(appCastUrl);
        }

        public static void Start(string appCast)
        {
            appCastUrl = appCast;
            var running = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var cast = new XmlDocument();
                    cast.Load(appCast);
                    var version = new Version(cast.SelectSingleNode("item/version").InnerText);
                    if (version > running)
                        System.Windows.Forms.MessageBox.Show(string.Format("Uma nova versão ({0}) está disponível. A versão em uso é {1}.", version, running), "Atualização");
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
