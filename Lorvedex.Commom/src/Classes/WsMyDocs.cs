/*
 * Client for the external helper API used after login. Most instance methods first read the stored
 * user through Usuario.GetUser and build a URL under the ExternalBaseUrl setting, with codes as
 * path segments. They call it with a fresh WebClient and a JSON content type, then deserialize the
 * body with Json.NET. A missing user yields null, false or 0 without any request. CarregarCampos
 * maps API field definitions into the CAMPO envelope types. Most methods rethrow any failure as
 * UnauthorizedAccessException with the original message, so callers usually catch that one type.
 */
using Newtonsoft.Json;
using Lorvedex.Commom.Classes.Interfaces;
using Lorvedex.Commom.Classes.JsonObjects;
using Lorvedex.Commom.Database;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Security.Cryptography;
using System.Text;

namespace Lorvedex.Commom.Classes
{
    public class WsMyDocs
    {
        /// <summary>
        /// Read from the ExternalBaseUrl setting when the class is first used; the methods below
        /// format their URLs from the setting directly.
        /// </summary>
        public static string URL = ConfigurationManager.AppSettings["ExternalBaseUrl"];
        /// <summary>
        /// Suffix appended to the day string in GetToken.
        /// </summary>
        public static string Frase = "serviceToken";

        /// <summary>
        /// Builds today's day as two-digit day, two-digit month and four-digit year, appends Frase,
        /// and hashes the text twice, the second pass over the first hex string. The result is 40
        /// lowercase hex characters and changes when the local day changes. In a custom format "/"
        /// is the current culture's date separator, so the hashed text depends on culture.
        /// </summary>
        public static string GetToken()
        {
            string data = DateTime.Today.ToString("dd/MM/yyyy") + WsMyDocs.Frase;
            return gerarHash(gerarHash(data));
        }

        /// <summary>
        /// Plain UTF-8 bytes; GetBytes emits no byte-order mark.
        /// </summary>
        public static byte[] converterString(string str)
        {
            return new UTF8Encoding().GetBytes(str);
        }

        /// <summary>
        /// SHA-1 gives 20 bytes, each written as two lowercase hex digits, so the output is always
        /// 40 characters. For example, byte 0x0A becomes "0a".
        /// </summary>
        public static string gerarHash(string str)
        {
            SHA1 sha = SHA1.Create();
            StringBuilder strHash = new StringBuilder();

            byte[] hash = converterString(str);
            hash = sha.ComputeHash(hash);

            foreach (var x in hash)
            {
                strHash.Append(x.ToString("x2"));
            }

            return strHash.ToString();
        }

        /// <summary>
        /// Returns the root item list of the user's organizational tree, or null when no user is
        /// stored. The path is user code, then company code.
        /// </summary>
        public List<ItensArvoreOrganizacional> ArvoreOrganizacional()
        {
            try
            {
                var user = new Usuario().GetUser();

                if (user != null)
                {
                    ArvoreOrganizacionalEntity result = null;

                    using (var webClient = new WebClient())
                    {
                        var url = string.Format("{0}Api/Helper/ConsultarArvoreOrganizacional/{1}/{2}", ConfigurationManager.AppSettings["ExternalBaseUrl"], user.COD_USUARIO, user.COD_EMPRESA);

                        webClient.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";

                        var downloadString = webClient.DownloadString(url);

                        result = JsonConvert.DeserializeObject<ArvoreOrganizacionalEntity>(downloadString);
                    }

                    // A null deserialized body throws NullReferenceException here, and the catch
                    // converts it like any other error.
                    return result.ArvoreOrganizacional;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw new UnauthorizedAccessException(ex.Message);
            }
        }

        /// <summary>
        /// Flattens the tree in pre-order: each node adds one entry carrying the user's company
        /// code, followed by its descendants. A root with two leaf children yields three entries,
        /// root first. Every node's Itens must be non-null, because Count is read on it.
        /// </summary>
        private List<TIPOSPROCESSO> DesfazerArvoreHierarquica(Usuario user, List<ItensArvoreDocumental> tiposProcessos)
        {
            var result = new List<TIPOSPROCESSO>();

            foreach (var tipoProcesso in tiposProcessos)
            {
                result.Add(new TIPOSPROCESSO()
                    {
                        TIPO_PROCESSO = new TIPOPROCESSO()
                        {
                            COD_EMPRESA = user.COD_EMPRESA.ToString()
                        }
                    });


                if (tipoProcesso.Itens.Count > 0)
                    result.AddRange(DesfazerArvoreHierarquica(user, tipoProcesso.Itens));
            }

            return result;
        }

        /// <summary>
        /// Needs no stored user and has no catch, so WebClient and Json.NET exceptions reach the
        /// caller unchanged.
        /// </summary>
        public ArvoreDocumentalTipoProcesso ConsultarArvoreDocumentalTipoProcesso(int codTipoProcesso)
        {
            ArvoreDocumentalTipoProcesso result = null;

            using (var webClient = new WebClient())
            {
                var url = string.Format("{0}Api/Helper/ConsultarTiposDocumentos/{1}", ConfigurationManager.AppSettings["ExternalBaseUrl"], codTipoProcesso);

                webClient.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";

                var downloadString = webClient.DownloadString(url);

                result = JsonConvert.DeserializeObject<ArvoreDocumentalTipoProcesso>(downloadString);

                return result;
            }
        }

        /// <summary>
        /// The stored user is read before the try, so errors from GetUser are not converted. The
        /// path is document code, then company code, and a null pCodigoDocumento formats as an
        /// empty segment, as in "ConsultarCamposTipoDocumento//7".
        /// </summary>
        public CamposJson GetCamposDocumento(int? pCodigoDocumento)
        {
            Usuario user = new Usuario().GetUser();

            try
            {
                if (user != null)
                {
                    CamposResult result = null;
                    CamposJson retval = new CamposJson();
                    retval.CAMPOS_TIPO_PROCESSO = new CAMPOSTIPOPROCESSO();
                    retval.CAMPOS_TIPO_PROCESSO.CAMPOS = new List<JsonObjects.CAMPOS>();

                    using (var webClient = new WebClient())
                    {
                        var url = string.Format("{0}Api/Helper/ConsultarCamposTipoDocumento/{1}/{2}", ConfigurationManager.AppSettings["ExternalBaseUrl"], pCodigoDocumento, user.COD_EMPRESA);

                        webClient.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";

                        var downloadString = webClient.DownloadString(url);

                        result = JsonConvert.DeserializeObject<CamposResult>(downloadString);
                    }

                    // A null Campos list throws NullReferenceException, which the catch converts.
                    // An empty list leaves CAMPOS empty but non-null.
                    if (result.Campos.Count > 0)
                        retval.CAMPOS_TIPO_PROCESSO.CAMPOS.AddRange(CarregarCampos(result.Campos));

                    return retval;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw new UnauthorizedAccessException(ex.Message);
            }
        }

        /// <summary>
        /// Same flow as GetCamposDocumento, but the URL carries only the process-type code and no
        /// company code. A null code formats as an empty segment.
        /// </summary>
        public CamposJson GetCamposTipoProcesso(int? pCodigoProcesso)
        {
            Usuario user = new Usuario().GetUser();

            try
            {
                if (user != null)
                {
                    CamposResult result = null;
                    CamposJson retval;

                    using (var webClient = new WebClient())
                    {
                        var url = string.Format("{0}Api/Helper/ConsultarCamposTipoProcesso/{1}", ConfigurationManager.AppSettings["ExternalBaseUrl"], pCodigoProcesso);

                        webClient.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";

                        var downloadString = webClient.DownloadString(url);

                        result = JsonConvert.DeserializeObject<CamposResult>(downloadString);
                    }

                    retval = new CamposJson();
                    retval.CAMPOS_TIPO_PROCESSO = new CAMPOSTIPOPROCESSO();
                    retval.CAMPOS_TIPO_PROCESSO.CAMPOS = new List<JsonObjects.CAMPOS>();

                    if (result.Campos.Count > 0)
                        retval.CAMPOS_TIPO_PROCESSO.CAMPOS.AddRange(CarregarCampos(result.Campos));

                    return retval;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw new UnauthorizedAccessException(ex.Message);
            }
        }

        /// <summary>
        /// Turns each API Campo into a CAMPOS wrapper, keeping input order. Numbers are turned into
        /// strings (NumOrdem 3 becomes "3"), and IndObrigatorio true becomes "S".
        /// </summary>
        private List<JsonObjects.CAMPOS> CarregarCampos(List<Campo> campos)
        {
            var result = new List<JsonObjects.CAMPOS>();

            campos.ForEach(campo =>
                {
                    var lista = new List<CAMPO_LISTA>();

                    // ItensTipoLista must be non-null for every field, or ForEach throws
                    // NullReferenceException. COD_LISTA_CLIENTE is left unset.
                    campo.ItensTipoLista.ForEach(lst =>
                        {
                            lista.Add(new CAMPO_LISTA()
                            {
                                COD_LISTA = lst.CodItem.ToString(),
                                DSC_LISTA = lst.DscItem,
                                COD_TIPO_LISTA = lst.CodTipoLista.ToString()
                            });
                        });

                    result.Add(new JsonObjects.CAMPOS()
                    {
                        CAMPO = new CAMPO()
                        {
                            COD_TIPO_CAMPO = campo.CodTipoCampo,
                            COD_ORIGEM = campo.CodOrigem,
                            COD_TIPO_IDENTIFICADOR = campo.TipoIdentificador == null ? string.Empty : campo.TipoIdentificador.CodTipoIdentificador.ToString(),
                            DSC_TIPO_IDENTIFICADOR = campo.TipoIdentificador == null ? string.Empty : campo.TipoIdentificador.DscTipoIdentificador,
                            DSC_CLASSE_VALIDACAO = campo.TipoIdentificador == null ? string.Empty : campo.TipoIdentificador.DscClasseValidacao,
                            DSC_LABEL_CAMPO = campo.DscLabelCampo,
                            DSC_MASCARA = campo.DscMascara,
                            IND_OBRIGATORIO = campo.IndObrigatorio ? "S" : "N",
                            NOM_CAMPO = campo.NomCampo,
                            NUM_ORDEM = campo.NumOrdem.ToString(),
                            QTD_CARACTERES = campo.QtdCaracteres.ToString(),
                            LISTA = lista,
                            COD_CAMPO = campo.CodCampo
                        }
                    });
                });

            return result;
        }

        /// <summary>
        /// Posts the captured file and its classification to EnviarArquivo. pTipoDocumento and
        /// pEstabelecimento must be non-null, since their properties are read. The return value is
        /// 0 on both paths, so failures show up only as exceptions.
        /// </summary>
        public static int UploadDocumento(int? codProcesso, bool indCapturarSemClassificar, int? pCodigoTipoProcesso, Estabelecimento pEstabelecimento, TipoDocumento pTipoDocumento, string pCodigoDispositivo, byte[] fileStream, string extensaoArquivo, List<Campo> arrayCampos)
        {
            try
            {
                Usuario user = new Usuario().GetUser();

                if (user != null)
                {

                    using (var webClient = new WebClient())
                    {
                        // Json.NET writes the byte[] as a Base64 string, which is what Base64File
                        // carries. TipoArquivo is fixed at application/pdf.
                        var dados = new
                        {
                            CodigoEmpresa = user.COD_EMPRESA,
                            CodigoUsuario = user.COD_USUARIO,
                            NomeUsuario = user.NOM_USUARIO,
                            CodigoTipoProcesso = pCodigoTipoProcesso,
                            CodigoTipoDocumento = pTipoDocumento.Codigo,
                            DescricaoTipoDocumento = pTipoDocumento.Descricao,
                            CodigoEstabelecimento = pEstabelecimento.Codigo,
                            DescricaoEstabelecimento = pEstabelecimento.Descricao,
                            CodigoUsuarioEscaneador = pCodigoDispositivo,
                            CapturarSemClassificar = indCapturarSemClassificar,
                            CodigoProcesso = codProcesso,
                            TipoArquivo = "application/pdf",
                            Base64File = fileStream,
                            lstCampos = arrayCampos
                        };

                        var data = JsonConvert.SerializeObject(dados);

                        // Makes the JSON body go out as UTF-8, matching the charset declared in
                        // the header.
                        webClient.Encoding = Encoding.UTF8;
                        webClient.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";

                        var url = string.Format("{0}Api/Helper/EnviarArquivo", ConfigurationManager.AppSettings["ExternalBaseUrl"]);
                        var downloadString = webClient.UploadString(url, "POST", data);
                    }

                    return 0;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new UnauthorizedAccessException(ex.Message);
            }
        }

        /// <summary>
        /// Returns true without any request when no validation class is given, and false when no
        /// user is stored. Otherwise it asks ValidarCampo and either returns true or throws.
        /// </summary>
        public bool ValidaCampo(string dscClasseValidacao, string value, string nomeCampo)
        {
            if (string.IsNullOrEmpty(dscClasseValidacao))
                return true;

            var user = new Usuario().GetUser();

            if (user != null)
            {
                bool isValid = false;

                try
                {
                    using (var webClient = new WebClient())
                    {
                        var dados = new
                        {
                            DscClasseValidacao = dscClasseValidacao,
                            Value = value
                        };

                        var data = JsonConvert.SerializeObject(dados);

                        var url = string.Format("{0}Api/Helper/ValidarCampo", ConfigurationManager.AppSettings["ExternalBaseUrl"]);

                        webClient.Encoding = Encoding.UTF8;
                        webClient.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";

                        // UploadString without a method argument sends a POST.
                        var downloadString = webClient.UploadString(url, data);

                        var jsonResponse = JsonConvert.DeserializeObject<Dictionary<string, bool>>(downloadString);

                        // A missing IsValid key leaves isValid false, which the check below treats
                        // as an invalid value.
                        jsonResponse.TryGetValue("IsValid", out isValid);
                    }
                }
                catch (Exception ex)
                {
                    // Network and parse failures become UnauthorizedAccessException, kept apart
                    // from the ValidateException for a rejected value.
                    throw new UnauthorizedAccessException(string.Format("Ocorreu um erro ao validar o campo: {0}", ex.Message));
                }

                // Thrown outside the try, so it reaches the caller as ValidateException rather
                // than being converted.
                if (!isValid)
                    throw new Exceptions.ValidateException(string.Format("O Valor digitado para o campo {0} é inválido.", nomeCampo));

                return isValid;
            }
            else
                return false;
        }

        /// <summary>
        /// Searches the processes of one process type for the given branch, using the stored user's
        /// codes and profile flag. Returns null when no user is stored.
        /// </summary>
        public ConsultarProcessos ConsultarProcessos(int pCodigoTipoProcesso, int CodEstabelecimento)
        {
            try
            {
                Usuario user = new Usuario().GetUser();

                if (user != null)
                {

                    using (var webClient = new WebClient())
                    {
                        var dados = new
                        {
                            CodigoTipoProcesso = string.Concat("[", pCodigoTipoProcesso, "]"),
                            IndSituacaoProcesso = @"['A', 'P']",
                            IndPerfilSistema = user.IND_PERFIL_SISTEMA,
                            CodigoEmpresa = user.COD_EMPRESA,
                            CodigoUsuario = user.COD_USUARIO,
                            CodigoFilial = CodEstabelecimento
                        };

                        var data = JsonConvert.SerializeObject(dados);

                        webClient.Encoding = Encoding.UTF8;
                        webClient.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";
                        var url = string.Format("{0}Api/Helper/PesquisarProcessos", ConfigurationManager.AppSettings["ExternalBaseUrl"]);
                        var downloadString = webClient.UploadString(url, "POST", data);


                        // Each "<br />" in the response text becomes a CRLF before deserializing,
                        // so messages arrive with real line breaks.
                        return JsonConvert.DeserializeObject<ConsultarProcessos>(downloadString.Replace("<br />", "\r\n"));
                    }
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw new UnauthorizedAccessException(ex.Message);
            }
        }

        /// <summary>
        /// Needs no stored user; the path is process-type code, then document-type code.
        /// </summary>
        public TipoDocumentoEntity ConsultarTipoDocumento(int codigoTipoProcesso, int codTipoDocumento)
        {
            try
            {
                TipoDocumentoEntity result = null;

                using (var webClient = new WebClient())
                {
                    var url = string.Format("{0}Api/Helper/ConsultarTipoDocumento/{1}/{2}", ConfigurationManager.AppSettings["ExternalBaseUrl"], codigoTipoProcesso, codTipoDocumento);

                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";

                    var downloadString = webClient.DownloadString(url);

                    result = JsonConvert.DeserializeObject<TipoDocumentoEntity>(downloadString);
                }

                return result;
            }
            catch (Exception ex)
            {
                throw new UnauthorizedAccessException(ex.Message);
            }
        }

        /// <summary>
        /// The body is deserialized as a JSON string, so the service must return a quoted string
        /// value. Any failure, network or parse, is replaced by a fixed message and the cause is
        /// dropped.
        /// </summary>
        public string ProximoNumerador(string codCampo)
        {
            try
            {

                string result;

                using (var webClient = new WebClient())
                {
                    var url = string.Format("{0}Api/Helper/ProximoNumerador/{1}", ConfigurationManager.AppSettings["ExternalBaseUrl"], codCampo);

                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";

                    var downloadString = webClient.DownloadString(url);

                    result = JsonConvert.DeserializeObject<string>(downloadString);
                }

                return result;
            }
            catch
            {
                throw new UnauthorizedAccessException("Não foi possível carregar um novo número");
            }
        }
    }
}
