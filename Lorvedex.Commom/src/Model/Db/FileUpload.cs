using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Database;
using Lorvedex.Commom.Enums;

namespace Lorvedex.Commom.Model.Db
{
    /// <summary>
    /// Sends the signed-in user's pending documents again, from the full record with the same ID in
    /// Arquivos: the pending copy does not carry the PDF path, the process code or the unclassified flag.
    /// </summary>
    public class FileUpload
    {
        public Task UploadAsync()
        {
            return Task.Factory.StartNew(() => Upload());
        }

        private void Upload()
        {
            var falhas = 0;

            foreach (var pendente in new Arquivo().GetArquivosNaoEnviados())
            {
                var db = new RoverPrintDb();
                var item = db.ArquivosPendentes.FirstOrDefault(x => x.ID == pendente.ID);
                var arquivo = db.Arquivos.FirstOrDefault(x => x.ID == pendente.ID);
                if (item == null)
                    continue;

                var status = item.Status;
                item.Status = UploadStatus.Enviando;
                db.ArquivosPendentes.Update(item);

                try
                {
                    Enviar(arquivo);
                }
                catch (Exception)
                {
                    item.Status = status;
                    db.ArquivosPendentes.Update(item);
                    falhas++;
                    continue;
                }

                db.ArquivosPendentes.Remove(item);
                Arquivar(arquivo, true);
            }

            if (falhas > 0)
                throw new InvalidOperationException(string.Format("{0} documento(s) não puderam ser enviados.", falhas));
        }

        /// <summary>Uploads a stored record's PDF with its fields, as FormDocumento sends one.</summary>
        public static void Enviar(Arquivo arquivo)
        {
            WsMyDocs.UploadDocumento(arquivo.codProcesso, arquivo.IndCapturarSemClassificar, arquivo.TipoProcesso.Codigo, arquivo.Estabelecimento, arquivo.TipoDocumento, "I", File.ReadAllBytes(arquivo.UrlArquivo), "PDF", arquivo.ArrayCampos);
        }

        /// <summary>
        /// Files a record as FormDocumento does: a sent one in ArquivosEnviados, a failed one in
        /// ArquivosPendentes, and its state in Arquivos.
        /// </summary>
        public static void Arquivar(Arquivo arquivo, bool success)
        {
            arquivo.Success = success;
            arquivo.Status = success ? UploadStatus.Concluido : UploadStatus.Cancelado;

            var db = new RoverPrintDb();
            if (success)
                db.ArquivosEnviados.Add(new ArquivoEnviado(arquivo));
            else
                db.ArquivosPendentes.Add(new ArquivoPendente(arquivo));

            arquivo.Update();
        }
    }
}
