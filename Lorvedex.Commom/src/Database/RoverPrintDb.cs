using Lorvedex.Commom.Classes;
using Biggy.JSON;
using Biggy;

namespace Lorvedex.Commom.Database
{
    using System;
    using System.IO;

    /// <summary>
    /// Opens four JSON-backed lists under %AppData%\valleVex. Each list is loaded when the object
    /// is built, so every new instance reads the current disk state.
    /// </summary>
    public class RoverPrintDb
    {
        public BiggyList<Arquivo> Arquivos { get; set; }
        public BiggyList<ArquivoPendente> ArquivosPendentes { get; set; }
        public BiggyList<ArquivoEnviado> ArquivosEnviados { get; set; }
        public BiggyList<Usuario> Usuarios { get; set; }

        public RoverPrintDb()
        {
            var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            var myAppPath = Path.Combine(appDataPath, "valleVex");

            // The empty name argument leaves file naming to Biggy's JsonStore, so each element
            // type gets its own file in the folder.
            this.Arquivos = new BiggyList<Arquivo>(
              new JsonStore<Arquivo>(myAppPath, "")
            );

            this.ArquivosPendentes = new BiggyList<ArquivoPendente>(
              new JsonStore<ArquivoPendente>(myAppPath, "")
            );

            this.ArquivosEnviados = new BiggyList<ArquivoEnviado>(
              new JsonStore<ArquivoEnviado>(myAppPath, "")
            );

            this.Usuarios = new BiggyList<Usuario>(
              new JsonStore<Usuario>(myAppPath, "")
            );
        }
    }
}
