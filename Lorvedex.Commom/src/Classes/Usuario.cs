/*
 * Holds the locally stored user and performs login. Login clears the stored users and checks this
 * build's version against the updater feed. It then authenticates against the external API,
 * downloads the user's document and process-type trees, and stores a new Usuario built from those
 * results. GetUser returns the first stored user, and WsMyDocs takes its company and user codes
 * from it. Every failure inside Login is rethrown as UnauthorizedAccessException carrying only the
 * original message. DoLogin runs the same sequence on a task.
 */
using Newtonsoft.Json;
using Lorvedex.Commom.Classes.Implementacao;
using Lorvedex.Commom.Classes.Interfaces;
using Lorvedex.Commom.Database;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace Lorvedex.Commom.Classes
{
    /// <summary>
    /// Classe da Entidade Usuario
    /// </summary>
    public class Usuario
    {
        /// <summary>
        /// Codigo de empresa do Usuario
        /// </summary>
        public string COD_EMPRESA { get; set; }
        public string NOM_EMPRESA { get; set; }
        /// <summary>
        /// Codigo do Usuario
        /// </summary>
        public string COD_USUARIO { get; set; }
        /// <summary>
        /// Nome do Usuario
        /// </summary>
        public string NOM_USUARIO { get; set; }
        /// <summary>
        /// Login do Usuario
        /// </summary>
        public string DSC_LOGIN { get; set; }
        /// <summary>
        /// Senha do Usuario
        /// </summary>
        public string DSC_SENHA { get; set; }
        /// <summary>
        /// Tipo do Usuario
        /// </summary>
        public string COD_TIPO_USUARIO { get; set; }
        public List<int> ESTABELECIMENTO { get; set; }
        public string NOM_ESTABELECIMENTO { get; set; }
        public string DSC_LABEL_FILIAL { get; set; }
        public string DSC_LABEL_GRUPO_ESTABELECIMENTO { get; set; }
        public string DSC_LABEL_ESTABELECIMENTO { get; set; }
        public bool IND_PERFIL_SISTEMA { get; set; }

        /// <summary>
        /// Menu de TiposDocumento
        /// </summary>
        public ArvoreDocumentalEntity ArvoreDocumental { get; set; }
        /// <summary>
        /// Menu de tipoProcesso
        /// </summary>
        public ArvoreTipoProcessoEntity ArvoreTipoProcesso { get; set; }

        /// <summary>
        /// Returns the stored password decrypted and then Base64-encoded as UTF-8. For example, a
        /// decrypted "abc" becomes "YWJj". Returns null when no user or no password is stored.
        /// </summary>
        internal string GetSenha()
        {
            var user = this.GetUser();
            if (user == null || user.DSC_SENHA == null)
                return null;
            DESCryptography cryptography = new DESCryptography();

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(cryptography.Decrypt(user.DSC_SENHA)));
        }

        /// <summary>
        /// Loads every stored user and hands the list to Usuarios.Remove. Login calls this first so
        /// the user it adds is the one GetUser finds.
        /// </summary>
        internal void DeleteAll()
        {
            try
            {
                RoverPrintDb context = new RoverPrintDb();
                var result = context.Usuarios.Select(x => x).ToList();
                context.Usuarios.Remove(result);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Opens a new context on each call. FirstOrDefault yields null when nothing is stored, and
        /// WsMyDocs treats that as "not logged in".
        /// </summary>
        public Usuario GetUser()
        {
            RoverPrintDb context = new RoverPrintDb();

            return context.Usuarios.Select(x => x).FirstOrDefault();
        }

        /// <summary>
        /// manterLogado is accepted but not read here. Any exception, including the version
        /// mismatch and service errors below, leaves the method as UnauthorizedAccessException.
        /// </summary>
        public void Login(string username, string password, bool? manterLogado)
        {
            try
            {
                // Runs before any network call, so a login that fails later has still cleared the
                // previously stored user.
                DeleteAll();

                var versao = Assembly.GetEntryAssembly().GetName().Version;
                var request = WebRequest.Create(ConfigurationManager.AppSettings["UpdaterUrl"]);
                // NoCacheNoStore forces a fresh read of the updater feed so a cached copy cannot
                // hide a newer version.
                request.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                var response = request.GetResponse();
                var sr = response.GetResponseStream();
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(sr);
                response.Close();
                XmlNodeList xNodes = xDoc.SelectNodes("item");
                Version verVersao = null;
                // If several item nodes carry a version, the last one wins. If none does,
                // verVersao stays null and the check below fails.
                foreach (XmlNode xn in xNodes)
                {
                    XmlNode xVersao = xn.SelectSingleNode("version");

                    if (xVersao != null)
                    {
                        string versaoCurrent = xVersao.InnerText;
                        verVersao = new Version(versaoCurrent);
                    }
                }

                if (verVersao != versao)
                    throw new UnauthorizedAccessException("Sua impressora RoverDoc esta desatualizada, atualize para poder acessar-la!");

                // Serialized as {"Username":...,"Password":...} and posted as the
                // AutenticarUsuario body.
                var user = new { Username = username, Password = password };
                UsuarioLogado usuarioLogado = null;
                ArvoreDocumentalEntity ArvoreDocumental = null;
                ArvoreTipoProcessoEntity ArvoreTipoProcesso = null;

                using (WebClient client = new WebClient())
                {
                    string data = JsonConvert.SerializeObject(user);
                    client.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";

                    string response2 = client.UploadString(ConfigurationManager.AppSettings["ExternalBaseUrl"] + "Api/Helper/AutenticarUsuario", data);
                    usuarioLogado = JsonConvert.DeserializeObject<UsuarioLogado>(response2);
                }

                // A non-empty Error means the service rejected the credentials. A null
                // deserialized response fails here with NullReferenceException, which the outer
                // catch also converts.
                if (!string.IsNullOrEmpty(usuarioLogado.Error))
                {
                    throw new UnauthorizedAccessException(usuarioLogado.Error);
                }

                using (var webClient = new WebClient())
                {
                    // The path segments are user code, then company code. The process-type call
                    // below uses the opposite order, so keep each as written.
                    var url = string.Format("{0}Api/Helper/ConsultarArvoreDocumental/{1}/{2}",
                        ConfigurationManager.AppSettings["ExternalBaseUrl"],
                        usuarioLogado.Usuario.CodUsuario,
                        usuarioLogado.Usuario.CodEmpresa);

                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";

                    var downloadString = webClient.DownloadString(url);

                    ArvoreDocumental = JsonConvert.DeserializeObject<ArvoreDocumentalEntity>(downloadString);
                }

                using (var webClient = new WebClient())
                {
                    // The path segments are company code first, then user code.
                    var url = string.Format("{0}Api/Helper/ConsultarTiposProcessos/{1}/{2}",
                        ConfigurationManager.AppSettings["ExternalBaseUrl"],
                        usuarioLogado.Usuario.CodEmpresa,
                        usuarioLogado.Usuario.CodUsuario);

                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";

                    var downloadString = webClient.DownloadString(url);

                    ArvoreTipoProcesso = JsonConvert.DeserializeObject<ArvoreTipoProcessoEntity>(downloadString);
                }

                if (string.IsNullOrEmpty(usuarioLogado.Error))
                {
                    var responseUsuario = new UsuarioRoverPrint();

                    responseUsuario.AUTENTICACAO_USUARIO = new AUTENTICACAOUSUARIO();
                    // Only company, user, login name and the two trees are filled. The new user is
                    // wrapped in UsuarioRoverPrint.AUTENTICACAO_USUARIO before it is passed to
                    // Usuarios.Add.
                    responseUsuario.AUTENTICACAO_USUARIO.USUARIO = new Usuario()
                    {
                        COD_EMPRESA = usuarioLogado.Usuario.CodEmpresa.ToString(),
                        NOM_EMPRESA = usuarioLogado.Usuario.Empresa.NomEmpresa,
                        COD_USUARIO = usuarioLogado.Usuario.CodUsuario.ToString(),
                        NOM_USUARIO = usuarioLogado.Usuario.NomUsuario,
                        DSC_LOGIN = username,
                        ArvoreDocumental = ArvoreDocumental,
                        ArvoreTipoProcesso = ArvoreTipoProcesso
                    };

                    RoverPrintDb context = new RoverPrintDb();
                    context.Usuarios.Add(responseUsuario.AUTENTICACAO_USUARIO.USUARIO);
                }
                else
                    throw new UnauthorizedAccessException(usuarioLogado.Error);
            }
            catch (Exception ex)
            {
                // Only the message survives. Callers see a single exception type, whatever the
                // original cause was.
                throw new UnauthorizedAccessException(ex.Message);
            }
        }

        /// <summary>
        /// Starts Login on a new task. Exceptions from Login are captured in the returned Task and
        /// surface when it is awaited or waited on.
        /// </summary>
        public Task DoLogin(string username, string password, bool? manterLogado)
        {
            return Task.Factory.StartNew(() => Login(username, password, manterLogado));
        }
    }
}
