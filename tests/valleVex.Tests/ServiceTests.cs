/*
 * Tests of signing in and of WsMyDocs calls against the running service of the Store collection.
 * LoginTests check what a successful login stores in RoverPrintDb, and that a wrong password or an
 * outdated version is refused with the service's message and leaves no stored user. WsMyDocsTests
 * sign in first and then read trees, fields, processes and numerators, validate values and upload
 * a document. The upload is checked through the request the service last received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Database;
using Lorvedex.Commom.Exceptions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace valleVex.Tests
{
    [Collection("Store")]
    public class LoginTests
    {
        public LoginTests()
        {
            StoreFixture.Clear();
        }

        [Fact]
        public void SignInStoresTheUserWithTreesAndCompany()
        {
            new Usuario().Login("ANA", "ana123", false);

            // A successful login stores exactly one user, with codes as strings and the document
            // and process-type trees included.
            var usuario = new RoverPrintDb().Usuarios.Single();
            Assert.Equal("1", usuario.COD_USUARIO);
            Assert.Equal("10", usuario.COD_EMPRESA);
            Assert.Equal("Ana Souza", usuario.NOM_USUARIO);
            Assert.Equal("Lorvedex Contabilidade", usuario.NOM_EMPRESA);
            Assert.Equal("Fiscal", usuario.ArvoreDocumental.ArvoreDocumental[0].DscItem);
            Assert.Equal(201, usuario.ArvoreDocumental.ArvoreDocumental[0].Itens[0].CodTipoDocumento);
            Assert.Equal("Admissão", usuario.ArvoreTipoProcesso.TiposProcessos[0].TiposProcessos[0].DscTipoProcesso);
        }

        [Fact]
        public void WrongPasswordIsRefusedWithTheServicesMessage()
        {
            new Usuario().Login("ANA", "ana123", false);

            // The first login succeeded, yet the refused second one leaves Usuarios empty. A
            // failed login therefore also removes the stored user.
            var ex = Assert.Throws<UnauthorizedAccessException>(() => new Usuario().Login("ANA", "errada", false));

            Assert.Equal("Usuário ou senha inválidos.", ex.Message);
            Assert.Empty(new RoverPrintDb().Usuarios);
        }

        [Fact]
        public void OutdatedVersionIsRefused()
        {
            StoreFixture.SetVersion("99.0.0.0");
            try
            {
                var ex = Assert.Throws<UnauthorizedAccessException>(() => new Usuario().Login("ANA", "ana123", false));
                Assert.Contains("desatualizada", ex.Message);
                Assert.Empty(new RoverPrintDb().Usuarios);
            }
            finally
            {
                // The finally block restores the required version to the entry assembly's own
                // version, so later tests can sign in.
                StoreFixture.SetVersion(System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString());
            }
        }
    }

    [Collection("Store")]
    public class WsMyDocsTests
    {
        /// <summary>
        /// xUnit creates a new test class instance per test, so each test gets its own WsMyDocs.
        /// </summary>
        readonly WsMyDocs ws = new WsMyDocs();

        public WsMyDocsTests()
        {
            StoreFixture.Clear();
            new Usuario().Login("ANA", "ana123", false);
        }

        [Fact]
        public void ArvoreOrganizacional()
        {
            var arvore = ws.ArvoreOrganizacional();
            // The tree has three levels: a root, a group and the establishment leaf carrying its
            // code.
            Assert.Equal("Loja Porto Alegre", arvore[0].Itens[0].Itens[0].DscItem);
            Assert.Equal(101, arvore[0].Itens[0].Itens[0].CodEstabelecimento);
        }

        [Fact]
        public void TiposDocumentosDoTipoProcesso()
        {
            // Process type 31 allows document types 203 and 205, in that order.
            Assert.Equal(new int?[] { 203, 205 }, ws.ConsultarArvoreDocumentalTipoProcesso(31).TiposDocumentos.Select(t => t.CodTipoDocumento));
        }

        [Fact]
        public void CamposDoTipoDocumento()
        {
            var campos = ws.GetCamposDocumento(201).CAMPOS_TIPO_PROCESSO.CAMPOS.Select(c => c.CAMPO).ToList();

            Assert.Equal("NUM_NOTA", campos[0].NOM_CAMPO);
            // Required is the string "S", and the length is a string too.
            Assert.Equal("S", campos[0].IND_OBRIGATORIO);
            Assert.Equal("9", campos[0].QTD_CARACTERES);
            // NUM_CNPJ_EMITENTE carries the validation class "cnpj". A field with no validation
            // class has an empty string.
            Assert.Equal("cnpj", campos.Single(c => c.NOM_CAMPO == "NUM_CNPJ_EMITENTE").DSC_CLASSE_VALIDACAO);
            Assert.Equal("", campos[0].DSC_CLASSE_VALIDACAO);
            Assert.Equal(new[] { "Compra", "Venda", "Serviço" }, campos.Single(c => c.COD_TIPO_CAMPO == "L").LISTA.Select(l => l.DSC_LISTA));
            // The numerator field's code is 900, the code used in the numerator test below.
            Assert.Equal("900", campos.Single(c => c.COD_TIPO_CAMPO == "N").COD_CAMPO);
        }

        [Fact]
        public void CamposDoTipoProcesso()
        {
            var campo = ws.GetCamposTipoProcesso(31).CAMPOS_TIPO_PROCESSO.CAMPOS.Single().CAMPO;
            Assert.Equal("NUM_MATRICULA", campo.NOM_CAMPO);
            // The process type's single field has origin code P.
            Assert.Equal("P", campo.COD_ORIGEM);
        }

        [Fact]
        public void ValidaCampoAtTheService()
        {
            // An empty validation class accepts any value.
            Assert.True(ws.ValidaCampo("", "qualquer", "Campo"));
            Assert.True(ws.ValidaCampo("email", "ana@exemplo.com", "E-mail"));
            // An invalid value throws ValidateException with a message built from the field label,
            // rather than returning false.
            var ex = Assert.Throws<ValidateException>(() => ws.ValidaCampo("email", "ana-exemplo", "E-mail"));
            Assert.Equal("O Valor digitado para o campo E-mail é inválido.", ex.Message);
        }

        [Fact]
        public void ProcessosOfTheTypeAndEstablishmentStillOpen()
        {
            var processos = ws.ConsultarProcessos(31, 101).Processos;

            Assert.Equal(new[] { 5001, 5002 }, processos.Select(p => p.CodProcesso));
            // Indexer descriptions are joined with CR LF, one line per indexer.
            Assert.Equal("Funcionário: João Lima\r\nCPF: 529.982.247-25", processos[0].DscIndexadores);
            Assert.Equal("Com Pendência", processos[1].DscSituacao);
        }

        [Fact]
        public void TipoDocumento()
        {
            var tipo = ws.ConsultarTipoDocumento(31, 205).TipoDocumento;
            Assert.Equal("Documento de Identidade", tipo.DscTipoDocumento);
            // Type 205 of process type 31 does not use indexers.
            Assert.False(tipo.IndUtilizarIndexadores);
        }

        [Fact]
        public void ProximoNumeradorGivesSuccessiveNumbers()
        {
            var primeiro = int.Parse(ws.ProximoNumerador("900"));
            Assert.Equal(primeiro + 1, int.Parse(ws.ProximoNumerador("900")));
            // An unknown numerator code is refused with UnauthorizedAccessException.
            Assert.Throws<UnauthorizedAccessException>(() => ws.ProximoNumerador("999"));
        }

        [Fact]
        public void UploadArrivesWithItsFields()
        {
            var pdf = new byte[] { 37, 80, 68, 70, 45, 49 };
            var campos = new List<Campo> { new Campo { NomCampo = "NUM_CPF", Valor = "52998224725" } };

            WsMyDocs.UploadDocumento(5001, false, 31, new Estabelecimento { Codigo = 101, Descricao = "Loja Porto Alegre" }, new TipoDocumento { Codigo = 203, Descricao = "Contrato de Trabalho" }, "I", pdf, "PDF", campos);

            byte[] recebido;
            var dados = StoreFixture.LastReceived(out recebido);
            // The received file is compared byte for byte with the array sent.
            Assert.Equal(pdf, recebido);
            Assert.Equal(5001, (int)dados["CodigoProcesso"]);
            Assert.Equal(203, (int)dados["CodigoTipoDocumento"]);
            // Fields arrive in lstCampos with their values unchanged.
            Assert.Equal("52998224725", (string)dados["lstCampos"][0]["Valor"]);
        }
    }
}
