/*
 * Holds one file entry (user, type, status, field list, URLs) and persists it through
 * RoverPrintDb, whose lists are opened fresh on each call. A single static lock object guards all
 * entries: most methods first take a Monitor lock on it and then try its reader or writer lock
 * with a timeout, returning quietly or with an empty result if the timeout passes. GetCurrentFiles
 * reads a per-day JSON file instead of the store. The Status value drives the display text and
 * icon shown for an entry.
 */
namespace Lorvedex.Commom.Classes
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.IO;
    using Lorvedex.Commom.Enums;
    using System.Threading.Tasks;
    using Lorvedex.Commom.Database;

    public class Arquivo
    {
        /// <summary>
        /// Static, so every instance and thread shares it. It serves both as a Monitor target
        /// (lock) and as the reader/writer lock. Because each method that uses lock(cacheLock)
        /// enters the Monitor before trying the reader or writer lock, those methods run one at a
        /// time. GetCurrentFiles skips the Monitor and waits on EnterReadLock with no timeout.
        /// </summary>
        static ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();
        public string ID { get; set; }

        /// <summary>
        /// Recomputed on every read, so the name moves to a new file when the day changes. The
        /// suffix is the current culture's short date passed through RemoveSeparators, so the exact
        /// name depends on the machine's culture.
        /// </summary>
        public static string NomeArquivo
        {
            get
            {
                return string.Format("C:\\Lorvedex\\MyDocs\\files\\itensPendentes{0}.json", 
                    DateTime.Today.ToShortDateString().RemoveSeparators());
            }
        }

        public string CPF { get; set; }
        public int CodigoUsuario { get; set; }
        public string NomeEstabelecimento { get; set; }
        public bool IndCapturarSemClassificar { get; set; }
        public List<Campo> ArrayCampos { get; set; }
        public int CodigoEstabelecimento { get; set; }
        public int CodigoRoverPrint { get; set; }
        public TipoProcesso TipoProcesso { get; set; }
        public TipoDocumento TipoDocumento { get; set; }
        public int CodigoTipoDocumento { get; set; }
        public int CodigoTipoProcesso { get; set; }
        public bool Success { get; set; }
        public string MensagemErro { get; set; }
        public DateTime DataReferencia { get; set; }
        public string UrlPostScript { get; set; }
        public string UrlArquivo { get; set; }
        public UploadStatus Status { get; set; }
        public int? codProcesso { get; set; }

        public string DescStatus
        {
            // Maps Status to a display text. ProcessoCriado and any value without a case both give
            // an empty string.
            get
            {
                switch (this.Status)
                {
                    case UploadStatus.Concluido:
                        return "Sincronizado";
                    case UploadStatus.Uploading:
                        return "Sincronizando";
                    case UploadStatus.Iniciado:
                        return "Iniciando";
                    case UploadStatus.Erro:
                        return "Erro ao Sincronizar";
                    case UploadStatus.PdfCriado:
                        return "PDF Criado";
                    case UploadStatus.ArquivoCapturado:
                        return "Arquivo Capturado";
                    case UploadStatus.ProcessoCriado:
                        return string.Empty;
                    case UploadStatus.AguardandoEnvio:
                        return "Aguardando Envio";
                    default:
                        return string.Empty;
                }
            }
            set
            {
                _descStatus = value;
            }
        }

        private string _descStatus { get; set; }

        public string Index
        {
            // Returns the field list text from ToString, so reading it needs ArrayCampos to be
            // non-null.
            get { return this.ToString(); }
            set { _descStatus = value; }
        }

        public Estabelecimento Estabelecimento { get; set; }

        public string Icon
        {
            // The animated image shows only while Uploading. Every other status, errors included,
            // gets the delete image.
            get
            {
                if (this.Status == UploadStatus.Uploading)
                    return @"\Images\sync-animation.gif";
                else
                    return @"\Images\delete.png";
            }
        }

        /// <summary>
        /// Sets Status to Iniciado and creates non-null TipoDocumento and TipoProcesso. ArrayCampos
        /// stays null until assigned, so ToString and Index fail before then.
        /// </summary>
        public Arquivo()
        {
            this.Status = UploadStatus.Iniciado;
            this.TipoDocumento = new TipoDocumento();
            this.TipoProcesso = new TipoProcesso();
        }

        /// <summary>
        /// ID, CodigoUsuario and ArrayCampos are not set here. Status always starts at Iniciado
        /// whatever pSuccess says.
        /// </summary>
        public Arquivo(
            int? codProcesso,
            string pCpf,
            TipoProcesso pTipoProcesso,
            TipoDocumento pTipoDocumento,
            Estabelecimento estabelecimento,
            bool pSuccess,
            string pMsgErro,
            string pUrlPostScript,
            string pUrlPDF
            )
        {
            this.CPF = pCpf;
            this.TipoDocumento = pTipoDocumento;
            this.TipoProcesso = pTipoProcesso;
            this.Estabelecimento = estabelecimento;
            this.Success = pSuccess;
            this.MensagemErro = pMsgErro;
            this.UrlPostScript = pUrlPostScript;
            this.UrlArquivo = pUrlPDF;
            this.Status = UploadStatus.Iniciado;
            this.codProcesso = codProcesso;
        }
        
        /// <summary>
        /// A new RoverPrintDb is opened on each call, so the store is reloaded from disk every
        /// time. A failure reaches the caller, and a lock timeout returns silently.
        /// </summary>
        public void Add()
        {
            lock (cacheLock)
            {
                // Waits up to 5 seconds for the read lock. If it times out, nothing is added and
                // no error is raised.
                if (cacheLock.TryEnterReadLock(5000))
                {
                    try
                    {
                        var db = new RoverPrintDb();
                        lock (db.Arquivos)
                        {
                            db.Arquivos.Add(this);
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        // Runs on both success and failure, so an exception from the store never
                        // leaves the read lock held.
                        cacheLock.ExitReadLock();
                    }
                }
            }
        }
        /// <summary>
        /// Copies only UrlArquivo, Status, Success and CodigoRoverPrint onto the stored entry with
        /// the same ID, and leaves its other fields as they were. With duplicate IDs only the first
        /// match changes. If no entry has this ID, FirstOrDefault returns null, the next assignment
        /// throws, and that exception reaches the caller. A lock timeout after 5 seconds returns
        /// silently.
        /// </summary>
        public void Update()
        {
            lock (cacheLock)
            {
                if (cacheLock.TryEnterReadLock(5000))
                {
                    try
                    {
                        var db = new RoverPrintDb();
                        lock (db.Arquivos)
                        {
                            var arquivoAlterar = db.Arquivos.FirstOrDefault(x => x.ID == this.ID);
                            arquivoAlterar.UrlArquivo = this.UrlArquivo;
                            arquivoAlterar.Status = this.Status;
                            arquivoAlterar.Success = this.Success;
                            arquivoAlterar.CodigoRoverPrint = this.CodigoRoverPrint;
                            db.Arquivos.Update(arquivoAlterar);
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        cacheLock.ExitReadLock();
                    }
                }
            }
        
        }
        /// <summary>
        /// Empties either the sent list or the pending list as a whole, not just the current user's
        /// entries. Errors reach the caller.
        /// </summary>
        public void DeleteAll(TipoArquivo tipo)
        {
            lock (cacheLock)
            {
                // The timeout here is 4 seconds, unlike the 5 used by Add and Update. A
                // TipoArquivo other than Enviado or Pendente matches neither branch, so nothing is
                // removed.
                if (cacheLock.TryEnterReadLock(4000))
                {
                    try
                    {
                        var db = new Lorvedex.Commom.Database.RoverPrintDb();
                        if (tipo == TipoArquivo.Enviado)
                        {
                            var arquivos = db.ArquivosEnviados;
                            // ToList takes a snapshot first, so Remove gets a separate list rather
                            // than enumerating the collection it is changing.
                            db.ArquivosEnviados.Remove(arquivos.ToList());
                        }

                        if (tipo == TipoArquivo.Pendente)
                        {
                            var arquivos = db.ArquivosPendentes;
                            db.ArquivosPendentes.Remove(arquivos.ToList());
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        cacheLock.ExitReadLock();
                    }
                }
            }
        }

        public Task DeleteAllAsync(TipoArquivo tipo)
        {
            // Runs DeleteAll on a thread-pool task. Its exceptions are stored in the returned Task
            // rather than thrown here.
            return Task.Factory.StartNew(() => this.DeleteAll(tipo));
        }

        public ObservableCollection<Arquivo> GetCurrentFiles()
        {
            // There is no Monitor lock and no timeout, so this waits until the read lock is free.
            cacheLock.EnterReadLock();
            try
            {
                // A missing file for today makes ReadAllText throw. The finally block still
                // releases the lock and the exception reaches the caller.
                var json = File.ReadAllText(NomeArquivo);
                var itensPendenteStore = JsonConvert.DeserializeObject<ObservableCollection<Arquivo>>(json);

                // When the JSON text deserializes to null (for example the literal null), callers
                // get an empty collection instead.
                if (itensPendenteStore == null)
                    return new ObservableCollection<Arquivo>();

                return itensPendenteStore;
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
        }
        /// <summary>
        /// Returns only the sent entries whose CodigoUsuario equals the current user's code. Any
        /// failure, including a COD_USUARIO that Convert.ToInt32 cannot parse, gives an empty
        /// collection, and so does a 4-second lock timeout. An empty result therefore does not tell
        /// "no files" apart from "error".
        /// </summary>
        public ObservableCollection<Arquivo> GetArquivosEnviados()
        {
            lock (cacheLock)
            {
                if (cacheLock.TryEnterReadLock(4000))
                {
                    try
                    {
                        var codigoUsuario = Convert.ToInt32(new Usuario().GetUser().COD_USUARIO);
                        var db = new Lorvedex.Commom.Database.RoverPrintDb();
                        var arquivos =
                            from arq in db.ArquivosEnviados
                            where arq.CodigoUsuario == codigoUsuario
                            select arq;
                        // The query is deferred. It actually runs here inside the try, so errors
                        // reading the store are caught by the catch below.
                        var listaArquivos = new ObservableCollection<Arquivo>(arquivos);
                        return listaArquivos;
                    }
                    catch (Exception)
                    {
                        return new ObservableCollection<Arquivo>();
                    }
                    finally
                    {
                        cacheLock.ExitReadLock();
                    }
                }
                return new ObservableCollection<Arquivo>();
            }
        }
        /// <summary>
        /// Same filtering and failure behavior as GetArquivosEnviados, but over the pending list.
        /// </summary>
        public ObservableCollection<Arquivo> GetArquivosNaoEnviados()
        {
            lock (cacheLock)
            {
                if (cacheLock.TryEnterReadLock(4000))
                {
                    try
                    {
                        var codigoUsuario = Convert.ToInt32(new Usuario().GetUser().COD_USUARIO);
                        var db = new Lorvedex.Commom.Database.RoverPrintDb();
                        var arquivos =
                            from arq in db.ArquivosPendentes
                            where arq.CodigoUsuario == codigoUsuario
                            select arq;
                        var listaArquivos = new ObservableCollection<Arquivo>(arquivos);
                        return listaArquivos;
                    }
                    catch (Exception)
                    {
                        return new ObservableCollection<Arquivo>();
                    }
                    finally
                    {
                        cacheLock.ExitReadLock();
                    }
                }
                return new ObservableCollection<Arquivo>();
            }
        }

        private void SaveInJson(string jsonText)
        {
            lock (cacheLock)
            {
                // Takes the writer lock, so it waits for readers holding the read lock. After a
                // 4-second timeout nothing is written and no error is raised.
                if (cacheLock.TryEnterWriteLock(4000))
                {
                    try
                    {
                        if (!File.Exists(Arquivo.NomeArquivo))
                        {
                            // The using disposes the handle returned by File.Create, so
                            // WriteAllText can open the same file right after.
                            using (File.Create(Arquivo.NomeArquivo))
                            { }
                        }

                        File.WriteAllText(Arquivo.NomeArquivo, jsonText);
                    }
                    finally
                    {
                        cacheLock.ExitWriteLock();
                    }
                }
            }
        }

        /// <summary>
        /// Builds one "NomCampo : Valor" line per field, each ending in Environment.NewLine. Fields
        /// A=1 and B=2 give "A : 1⏎B : 2⏎". An empty list gives an empty string; a null ArrayCampos
        /// throws.
        /// </summary>
        public override string ToString()
        {
           var sb = new StringBuilder();

            this.ArrayCampos.ForEach(campo => {
                sb.Append(campo.NomCampo)
                .Append(" : ")
                .Append(campo.Valor)
                .Append(Environment.NewLine);
            });

            return sb.ToString();
        }
    }
}
