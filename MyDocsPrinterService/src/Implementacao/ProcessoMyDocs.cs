using System.Linq;
using Lorvedex.Commom.Database;
using Lorvedex.Commom.Enums;
using Lorvedex.Commom.Model.Db;

namespace MyDocsPrinterService.Implementacao
{
    /// <summary>One step of the service's work.</summary>
    public interface IProcessoMyDocs
    {
        void Process();
    }

    /// <summary>Runs one step of kind T.</summary>
    public class ProcessoMyDocs<T> where T : IProcessoMyDocs, new()
    {
        public void Process()
        {
            new T().Process();
        }
    }

    /// <summary>Uploads the signed-in user's pending documents.</summary>
    public class Upload : IProcessoMyDocs
    {
        public void Process()
        {
            new FileUpload().UploadAsync().Wait();
        }
    }

    /// <summary>
    /// Sends the records whose PDF was made (status Salvo) but that were never sent, and files them
    /// as FormDocumento does.
    /// </summary>
    public class EnvioDados : IProcessoMyDocs
    {
        public void Process()
        {
            var salvos = new RoverPrintDb().Arquivos.Where(a => a.Status == UploadStatus.Salvo && !a.Success).ToList();

            foreach (var arquivo in salvos)
            {
                var success = true;
                try
                {
                    FileUpload.Enviar(arquivo);
                }
                catch (System.Exception)
                {
                    success = false;
                }

                FileUpload.Arquivar(arquivo, success);
            }
        }
    }
}
