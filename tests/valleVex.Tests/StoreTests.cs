/*
 * Each test starts from an empty store with one user: the constructor deletes the valleVex folder
 * under the tests' application-data folder and adds user "7", named Ana. Documents come from
 * NovoArquivo, are written through Arquivo methods or RoverPrintDb lists, and are checked through
 * fresh RoverPrintDb instances or Arquivo queries. The Store collection runs these tests one at a
 * time, so no two of them use the folder at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Database;
using Lorvedex.Commom.Enums;
using Xunit;

namespace valleVex.Tests
{
    [Collection("Store")]
    public class StoreTests
    {
        public StoreTests()
        {
            StoreFixture.Clear();
            // The list tests expect documents with CodigoUsuario 7 to count as this user's, and
            // those with 8 or 9 to be left out.
            new RoverPrintDb().Usuarios.Add(new Usuario { COD_USUARIO = "7", NOM_USUARIO = "Ana" });
        }

        static Arquivo NovoArquivo(int usuario)
        {
            // A new GUID on each call keeps IDs distinct, and the single cpf field is what the
            // Index check builds on.
            return new Arquivo { ID = Guid.NewGuid().ToString(), CodigoUsuario = usuario, ArrayCampos = new List<Campo> { new Campo { NomCampo = "cpf", Valor = "52998224725" } } };
        }

        [Fact]
        public void AddThenUpdateChangesOnlyTheUploadState()
        {
            var arquivo = NovoArquivo(7);
            arquivo.UrlPostScript = "job.ps";
            arquivo.Add();

            // Changing the PostScript path after Add shows that Update does not store it: the
            // record keeps job.ps while it takes the new PDF path and status.
            arquivo.UrlPostScript = "outro.ps";
            arquivo.UrlArquivo = "job.pdf";
            arquivo.Status = UploadStatus.Salvo;
            arquivo.Update();

            var stored = new RoverPrintDb().Arquivos.Single();
            Assert.Equal(arquivo.ID, stored.ID);
            Assert.Equal("job.pdf", stored.UrlArquivo);
            Assert.Equal(UploadStatus.Salvo, stored.Status);
            Assert.Equal("job.ps", stored.UrlPostScript);
            // The index is expected to hold each field's name, " : " and value, followed by a
            // newline.
            Assert.Equal("cpf : 52998224725" + Environment.NewLine, stored.Index);
        }

        [Fact]
        public void ListsHoldOnlyTheSignedInUsersDocuments()
        {
            var db = new RoverPrintDb();
            db.ArquivosEnviados.Add(new ArquivoEnviado(NovoArquivo(7)));
            db.ArquivosEnviados.Add(new ArquivoEnviado(NovoArquivo(8)));
            db.ArquivosPendentes.Add(new ArquivoPendente(NovoArquivo(7)));
            db.ArquivosPendentes.Add(new ArquivoPendente(NovoArquivo(7)));
            db.ArquivosPendentes.Add(new ArquivoPendente(NovoArquivo(9)));

            // One of the two sent documents and two of the three pending ones belong to user 7.
            Assert.Single(new Arquivo().GetArquivosEnviados());
            Assert.Equal(2, new Arquivo().GetArquivosNaoEnviados().Count);
            Assert.All(new Arquivo().GetArquivosNaoEnviados(), a => Assert.Equal(7, a.CodigoUsuario));
        }

        [Fact]
        public void DeleteAllClearsOnlyTheListOfItsTab()
        {
            var db = new RoverPrintDb();
            db.ArquivosEnviados.Add(new ArquivoEnviado(NovoArquivo(7)));
            db.ArquivosPendentes.Add(new ArquivoPendente(NovoArquivo(7)));

            // Send clears the pending list, and Receive clears the sent list.
            new Arquivo().DeleteAll(TipoArquivo.Send);
            Assert.Empty(new RoverPrintDb().ArquivosPendentes);
            Assert.Single(new RoverPrintDb().ArquivosEnviados);

            new Arquivo().DeleteAll(TipoArquivo.Receive);
            Assert.Empty(new RoverPrintDb().ArquivosEnviados);
        }

        [Fact]
        public void AStoreThatCannotBeWrittenReachesTheCaller()
        {
            var data = Path.Combine(StoreFixture.AppData, "valleVex", "Data");
            // Folders with the names of the store's files make writing those files fail, and the
            // test expects that failure to come out of Add and DeleteAll.
            Directory.CreateDirectory(Path.Combine(data, "arquivo.json"));
            Directory.CreateDirectory(Path.Combine(data, "arquivopendente.json"));

            Assert.ThrowsAny<Exception>(() => NovoArquivo(7).Add());
            Assert.ThrowsAny<Exception>(() => new Arquivo().DeleteAll(TipoArquivo.Send));
        }

        [Fact]
        public void GetCurrentFilesReadsTheDaysFile()
        {
            File.WriteAllText(Arquivo.NomeArquivo, "[{\"ID\":\"a1\",\"CodigoUsuario\":7}]");
            try
            {
                Assert.Equal("a1", new Arquivo().GetCurrentFiles().Single().ID);
                // A file that holds JSON null gives an empty list, not null or an error.
                File.WriteAllText(Arquivo.NomeArquivo, "null");
                Assert.Empty(new Arquivo().GetCurrentFiles());
            }
            finally
            {
                // The day's file is removed even when an assertion fails.
                File.Delete(Arquivo.NomeArquivo);
            }
        }
    }
}
