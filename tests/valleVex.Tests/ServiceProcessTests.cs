/*
 * Tests of the service-side jobs on records stored as the capture form stores them. Gravado writes
 * a small PDF file and an Arquivo with the chosen status. The tests run ProcessoMyDocs with Upload
 * or EnvioDados, or FileUpload directly. They then check what the service received and how records
 * move between the pending and sent lists. Each test starts from a cleared store with a signed-in
 * user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Database;
using Lorvedex.Commom.Enums;
using Lorvedex.Commom.Model.Db;
using MyDocsPrinterService.Implementacao;
using Newtonsoft.Json.Linq;
using Xunit;

namespace valleVex.Tests
{
    [Collection("Store")]
    public class ServiceProcessTests
    {
        public ServiceProcessTests()
        {
            StoreFixture.Clear();
            new Usuario().Login("ANA", "ana123", false);
        }

        /// <summary>A record as the form stores it, its PDF made, with the given status.</summary>
        static Arquivo Gravado(UploadStatus status)
        {
            // A GUID file name gives each record its own PDF file.
            var pdf = Path.Combine(StoreFixture.AppData, Guid.NewGuid() + ".pdf");
            File.WriteAllText(pdf, "%PDF-1.4 teste");
            var arquivo = new Arquivo(5001, null, new TipoProcesso { Codigo = 31 }, new TipoDocumento { Codigo = 203, Descricao = "Contrato de Trabalho" }, new Estabelecimento { Codigo = 101, Descricao = "Loja Porto Alegre" }, false, "", "job.ps", pdf)
            {
                ID = Guid.NewGuid().ToString(),
                CodigoUsuario = 1,
                ArrayCampos = new List<Campo> { new Campo { NomCampo = "NOM_FUNCIONARIO", Valor = "Maria Alves" } },
                Status = status
            };
            // Add writes the record to the store's Arquivos list.
            arquivo.Add();
            return arquivo;
        }

        [Fact]
        public void UploadSendsPendingDocumentsAndFilesThemAsSent()
        {
            var arquivo = Gravado(UploadStatus.Cancelado);
            // The Cancelado record is placed on the pending list, which is what the Upload job
            // works from.
            new RoverPrintDb().ArquivosPendentes.Add(new ArquivoPendente(arquivo));

            new ProcessoMyDocs<Upload>().Process();

            byte[] pdf;
            var dados = StoreFixture.LastReceived(out pdf);
            Assert.Equal(5001, (int)dados["CodigoProcesso"]);
            Assert.Equal("Maria Alves", (string)dados["lstCampos"][0]["Valor"]);
            Assert.Empty(new RoverPrintDb().ArquivosPendentes);
            Assert.Equal(arquivo.ID, new RoverPrintDb().ArquivosEnviados.Single().ID);
            // The same record, now in Arquivos, is marked successful.
            Assert.True(new RoverPrintDb().Arquivos.Single().Success);
        }

        [Fact]
        public void WithTheServiceDownTheDocumentStaysPendingAndTheTaskFaults()
        {
            var arquivo = Gravado(UploadStatus.Cancelado);
            new RoverPrintDb().ArquivosPendentes.Add(new ArquivoPendente(arquivo));

            StoreFixture.Server.Stop();
            try
            {
                // Wait wraps the failure of the asynchronous upload in an AggregateException.
                Assert.Throws<AggregateException>(() => new FileUpload().UploadAsync().Wait());
            }
            finally
            {
                StoreFixture.StartService();
            }

            var pendente = new RoverPrintDb().ArquivosPendentes.Single();
            // The failed attempt leaves the pending record and its status unchanged.
            Assert.Equal(UploadStatus.Cancelado, pendente.Status);
            Assert.Empty(new RoverPrintDb().ArquivosEnviados);
        }

        [Fact]
        public void EnvioDadosSendsSavedRecordsOnly()
        {
            var salvo = Gravado(UploadStatus.Salvo);
            // A Cancelado record is stored next to the Salvo one. The count rising by exactly one
            // shows only Salvo records are sent.
            Gravado(UploadStatus.Cancelado);
            var antes = StoreFixture.ReceivedCount();

            new ProcessoMyDocs<EnvioDados>().Process();

            Assert.Equal(antes + 1, StoreFixture.ReceivedCount());
            Assert.Equal(salvo.ID, new RoverPrintDb().ArquivosEnviados.Single().ID);
            Assert.Equal(UploadStatus.Concluido, new RoverPrintDb().Arquivos.Single(a => a.ID == salvo.ID).Status);

            // A second run sends nothing more, because the record's status is now Concluido rather
            // than Salvo.
            new ProcessoMyDocs<EnvioDados>().Process();
            Assert.Single(new RoverPrintDb().ArquivosEnviados);
        }
    }
}
