// Stand-in for the document service (Api/Helper/...) and the update server's version file: a small
// HTTP server on this machine that answers from its own data file (data/data.json) and keeps what
// it is sent in data/recebidos/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DocumentService
{
    public class DocumentServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;
        private readonly JObject data;
        private readonly Dictionary<string, long> numeradores = new Dictionary<string, long>();

        /// <summary>prefix: the address to listen on, such as http://127.0.0.1:5080/; folder: where data.json and updater.xml are.</summary>
        public DocumentServer(string prefix, string folder)
        {
            this.folder = folder;
            data = JObject.Parse(File.ReadAllText(Path.Combine(folder, "data.json")));
            foreach (var n in (JObject)data["Numeradores"])
                numeradores[n.Key] = (long)n.Value;
            listener.Prefixes.Add(prefix);
        }

        public string Recebidos { get { return Path.Combine(folder, "recebidos"); } }

        public static void Main(string[] args)
        {
            var folder = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            var server = new DocumentServer(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/", folder);
            server.Start();
            Console.WriteLine("Serviço de documentos em {0}, dados em {1}", string.Join(" ", server.listener.Prefixes), folder);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public void Stop()
        {
            listener.Close();
        }

        private void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }

            var response = context.Response;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                var path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                var answer = Answer(context.Request.HttpMethod, path, body);
                if (answer == null)
                    response.StatusCode = 404;
                Write(response, answer ?? "", path.Last() == "updater.xml" ? "text/xml" : "application/json");
            }
            catch (Exception ex)
            {
                response.StatusCode = 500;
                Write(response, JsonConvert.SerializeObject(new { Error = ex.Message }), "application/json");
            }
        }

        private static void Write(HttpListenerResponse response, string text, string type)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.ContentType = type + "; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private string Answer(string method, string[] path, string body)
        {
            if (path.Last() == "updater.xml")
                return File.ReadAllText(Path.Combine(folder, "updater.xml"));
            if (path.Length < 3 || path[0] != "Api" || path[1] != "Helper")
                return null;

            var args = path.Skip(3).ToArray();
            var request = method == "POST" && body.Length > 0 ? JObject.Parse(body) : null;
            switch (path[2])
            {
                case "AutenticarUsuario": return AutenticarUsuario(request);
                case "ConsultarArvoreDocumental": return Json(new { ArvoreDocumental = Empresa(args[1])["ArvoreDocumental"] });
                case "ConsultarTiposProcessos": return Json(new { TiposProcessos = Empresa(args[0])["TiposProcessos"] });
                case "ConsultarArvoreOrganizacional": return Json(new { ArvoreOrganizacional = Empresa(args[1])["ArvoreOrganizacional"] });
                case "ConsultarTiposDocumentos": return Json(new { TiposDocumentos = TiposDocumentos(args[0]) });
                case "ConsultarCamposTipoDocumento": return Json(new { Campos = data["CamposTipoDocumento"][args[0]] ?? new JArray() });
                case "ConsultarCamposTipoProcesso": return Json(new { Campos = data["CamposTipoProcesso"][args[0]] ?? new JArray() });
                case "ConsultarTipoDocumento":
                    return Json(new { TipoDocumento = TiposDocumentos(args[0]).FirstOrDefault(t => (string)t["CodTipoDocumento"] == args[1]) });
                case "ProximoNumerador": return ProximoNumerador(args[0]);
                case "ValidarCampo": return Json(new { IsValid = Valida((string)request["DscClasseValidacao"], (string)request["Value"]) });
                case "PesquisarProcessos": return PesquisarProcessos(request);
                case "EnviarArquivo": return EnviarArquivo(request);
                default: return null;
            }
        }

        private static string Json(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        private JToken Empresa(string codEmpresa)
        {
            return data["Empresas"][codEmpresa] ?? new JObject();
        }

        private IEnumerable<JToken> TiposDocumentos(string codTipoProcesso)
        {
            return data["TiposDocumentosProcesso"][codTipoProcesso] ?? new JArray();
        }

        private string AutenticarUsuario(JObject request)
        {
            var usuario = data["Usuarios"].FirstOrDefault(u => (string)u["Login"] == (string)request["Username"]);
            if (usuario == null || (string)usuario["Senha"] != (string)request["Password"])
                return Json(new { Error = "Usuário ou senha inválidos." });
            return Json(new { Usuario = usuario["Usuario"] });
        }

        private string ProximoNumerador(string codCampo)
        {
            lock (numeradores)
            {
                if (!numeradores.ContainsKey(codCampo))
                    return null;
                return Json((++numeradores[codCampo]).ToString());
            }
        }

        public static bool Valida(string classe, string valor)
        {
            switch (classe)
            {
                case "cpf": return Validacao.isCPF(valor, false);
                case "cnpj": return Validacao.isCNPJ(valor, false);
                case "cpf_cnpj": return Validacao.isCPFCNPJ(valor, false);
                case "ano_mes": return Validacao.isAnoMes(valor, false);
                case "email": return Regex.IsMatch(valor ?? "", @"^[^@\s]+@[^@\s]+$");
                case "cep": return Regex.Replace(valor ?? "", "[^0-9]", "").Length == 8;
                default: return false;
            }
        }

        /// <summary>
        /// The processes of the type and establishment asked for, whose situation is among those asked
        /// (the client sends the lists as text, such as "[5]" and "['A', 'P']").
        /// </summary>
        private string PesquisarProcessos(JObject request)
        {
            Func<string, string[]> lista = s => s.Trim('[', ']').Split(',').Select(x => x.Trim(' ', '\'')).ToArray();
            var tipos = lista((string)request["CodigoTipoProcesso"]);
            var situacoes = lista((string)request["IndSituacaoProcesso"]);
            var processos = data["Processos"].Where(p =>
                tipos.Contains((string)p["CodTipoProcesso"])
                && (string)p["CodEstabelecimento"] == (string)request["CodigoFilial"]
                && situacoes.Contains((string)p["CodSituacao"]));
            return Json(new { Processos = processos });
        }

        /// <summary>Keeps the PDF and the rest of the request (fields and codes) in a new folder under recebidos/.</summary>
        private string EnviarArquivo(JObject request)
        {
            var pdf = Convert.FromBase64String((string)request["Base64File"]);
            request.Remove("Base64File");
            string pasta;
            lock (numeradores)
            {
                Directory.CreateDirectory(Recebidos);
                pasta = Path.Combine(Recebidos, (Directory.GetDirectories(Recebidos).Length + 1).ToString("0000"));
                Directory.CreateDirectory(pasta);
            }
            File.WriteAllBytes(Path.Combine(pasta, "documento.pdf"), pdf);
            File.WriteAllText(Path.Combine(pasta, "dados.json"), request.ToString());
            return Json(new { Pasta = Path.GetFileName(pasta) });
        }
    }
}
