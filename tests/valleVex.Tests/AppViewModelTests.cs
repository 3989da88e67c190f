/*
 * Checks that the pending and sent view models list only the documents of the user signed in as
 * ANA, and that the delete command removes a pending document but leaves one whose status is
 * Enviando. Each test signs in, adds records straight to RoverPrintDb, then builds the view model,
 * which reads the store when it is constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Database;
using Lorvedex.Commom.Enums;
using Xunit;
using ZalvoRia.ViewModel;

namespace valleVex.Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, so tests that share the JSON
    /// store and clear it in their constructor never overlap.
    /// </summary>
    [Collection("Store")]
    public class AppViewModelTests
    {
        public AppViewModelTests()
        {
            StoreFixture.Clear();
        }

        /// <summary>
        /// Gives each record a fresh ID and an empty field list. The assertions depend on user code
        /// 1 being the one signed in as ANA, while code 2 stands for another user.
        /// </summary>
        static Arquivo Novo(int usuario)
        {
            return new Arquivo { ID = Guid.NewGuid().ToString(), CodigoUsuario = usuario, ArrayCampos = new List<Campo>() };
        }

        [Fact]
        public void PendentesListsOnlyTheSignedInUsersDocuments()
        {
            new Usuario().Login("ANA", "ana123", false);
            var db = new RoverPrintDb();
            // Only this record belongs to the signed-in user, so it is the single item the view
            // model may show.
            var meu = new ArquivoPendente(Novo(1));
            db.ArquivosPendentes.Add(meu);
            db.ArquivosPendentes.Add(new ArquivoPendente(Novo(2)));

            var model = new ItemPendenteViewModel();

            Assert.Equal(meu.ID, model.Arquivos.Single().ID);
            Assert.Equal("Estabelecimento", model.HeaderEstabelecimento);
        }

        [Fact]
        public void DeleteFileCommandLeavesADocumentBeingSent()
        {
            new Usuario().Login("ANA", "ana123", false);
            var db = new RoverPrintDb();
            var parado = new ArquivoPendente(Novo(1));
            var enviando = new ArquivoPendente(Novo(1)) { Status = UploadStatus.Enviando };
            db.ArquivosPendentes.Add(parado);
            db.ArquivosPendentes.Add(enviando);
            var model = new ItemPendenteViewModel();

            // CanExecute is true here because the view model's list holds two documents.
            Assert.True(model.DeleteFileCommand.CanExecute(null));
            model.DeleteFileCommand.Execute(parado.ID);
            // A document being sent and an unknown ID must both be left alone without throwing, so
            // only the first call changes the store.
            model.DeleteFileCommand.Execute(enviando.ID);
            model.DeleteFileCommand.Execute("nenhum");

            // A fresh RoverPrintDb rereads the file, so this checks what was saved rather than the
            // model's in-memory list.
            Assert.Equal(enviando.ID, new RoverPrintDb().ArquivosPendentes.Single().ID);
            // Emptying the model's list is what disables the command, which shows that CanExecute
            // follows that list.
            model.Arquivos.Clear();
            Assert.False(model.DeleteFileCommand.CanExecute(null));
        }

        [Fact]
        public void EnviadosListsOnlyTheSignedInUsersDocuments()
        {
            new Usuario().Login("ANA", "ana123", false);
            var db = new RoverPrintDb();
            var meu = new ArquivoEnviado(Novo(1));
            db.ArquivosEnviados.Add(meu);
            db.ArquivosEnviados.Add(new ArquivoEnviado(Novo(2)));

            var model = new ItemEnviadoViewModel();

            Assert.Equal(meu.ID, model.Arquivos.Single().ID);
            Assert.Equal("Estabelecimento", model.HeaderEstabelecimento);
        }
    }
}
