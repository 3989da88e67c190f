/*
 * UI tests of FormDocumento on a PostScript print job, run against the service and local store of
 * the Store collection. Each test signs in and opens the form, chooses an establishment and a
 * document type or process in its trees, fills indexing fields found by control name, and presses
 * the send button. It then checks the last request the service received, the converted PDF and the
 * upload records in RoverPrintDb. Ui.Run's result is the list of message texts the assertions
 * expect. The tests that stop the service restart it in a finally block so later tests still have
 * it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ImpressoravalleVex;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Database;
using Lorvedex.Commom.Enums;
using Lorvedex.VirtualPrinter.Helpers;
using Newtonsoft.Json.Linq;
using Processador;
using Xunit;

namespace valleVex.Tests
{
    [Collection("Store")]
    public class PrinterTests
    {
        /// <summary>
        /// The job is rewritten for every test because one test overwrites it with text that is not
        /// PostScript.
        /// </summary>
        readonly string job = Path.Combine(StoreFixture.AppData, "job.ps");

        public PrinterTests()
        {
            StoreFixture.Clear();
            // A minimal one-page PostScript program that the form converts to PDF.
            File.WriteAllText(job, "%!PS\n/Helvetica findfont 20 scalefont setfont 72 720 moveto (Recibo valleVex) show showpage\n");
        }

        static string Campo(JObject dados, string nome)
        {
            // First throws when no entry in lstCampos has the given NomCampo, so a missing field
            // fails the test rather than returning null.
            return (string)dados["lstCampos"].First(c => (string)c["NomCampo"] == nome)["Valor"];
        }

        /// <summary>Opens the form on the print job with an establishment and the Recibo type chosen on the Documentos tab.</summary>
        FormDocumento OpenRecibo()
        {
            var form = new FormDocumento("job", job);
            form.Show();
            var org = Ui.Find<TreeView>(form, "trvArvoreOrganizacional");
            // An establishment leaf must be chosen. Sending with a folder node selected is
            // refused, as a later test shows.
            org.SelectedNode = Ui.Node(org, "Loja Porto Alegre");
            var tabs = Ui.Find<TabControl>(form, "tabControle");
            tabs.SelectedTab = tabs.TabPages["tabCaptura"];
            var docs = Ui.Find<TreeView>(form, "treeView");
            docs.SelectedNode = Ui.Node(docs, "Recibo");
            return form;
        }

        static void Enviar(Form form)
        {
            // button1 is the send button of the form.
            Ui.Find<Button>(form, "button1").PerformClick();
        }

        [Fact]
        public void SendOnTheDocumentosTab()
        {
            // Login has to happen before the form opens, because without it processing a job only
            // shows a message.
            new Usuario().Login("ANA", "ana123", false);

            Ui.Run(() =>
            {
                var form = OpenRecibo();
                Ui.Find<Control>(form, "NUM_CPF").Text = "52998224725";
                Ui.Find<Control>(form, "NUM_ANO_MES").Text = "202403";
                // The Brazilian-format amount "1.234,56" is expected to arrive as "1234.56":
                // thousands dots are removed and the decimal comma becomes a point.
                Ui.Find<Control>(form, "VAL_RECIBO").Text = "1.234,56";
                Enviar(form);
            });

            byte[] pdf;
            var dados = StoreFixture.LastReceived(out pdf);
            // The first four bytes of the uploaded file must read %PDF, which shows the job was
            // converted before sending.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
            Assert.Equal(202, (int)dados["CodigoTipoDocumento"]);
            // 101 is the code of Loja Porto Alegre in the service's organisational tree.
            Assert.Equal(101, (int)dados["CodigoEstabelecimento"]);
            Assert.False((bool)dados["CapturarSemClassificar"]);
            // The CPF typed as bare digits is sent masked. The Replace lets the mask use either
            // dots or commas.
            Assert.Equal("529,982,247-25", Campo(dados, "NUM_CPF").Replace(".", ","));
            // The undelimited "202403" is normalised to "2024/03" before sending.
            Assert.Equal("2024/03", Campo(dados, "NUM_ANO_MES"));
            Assert.Equal("1234.56", Campo(dados, "VAL_RECIBO"));
            var enviado = new RoverPrintDb().ArquivosEnviados.Single();
            Assert.True(enviado.Success);
            Assert.Equal(UploadStatus.Concluido, enviado.Status);
            // The user code 1 comes from the login at the start of the test.
            Assert.Equal(1, enviado.CodigoUsuario);
            Assert.Empty(new RoverPrintDb().ArquivosPendentes);
        }

        [Fact]
        public void SendIntoAProcess()
        {
            new Usuario().Login("ANA", "ana123", false);

            Ui.Run(() =>
            {
                var form = new FormDocumento("job", job);
                form.Show();
                var org = Ui.Find<TreeView>(form, "trvArvoreOrganizacional");
                org.SelectedNode = Ui.Node(org, "Loja Porto Alegre");
                var tipos = Ui.Find<TreeView>(form, "trvTiposProcesso");
                tipos.SelectedNode = Ui.Node(tipos, "Admissão");
                var grid = Ui.Find<DataGridView>(form, "dataGridProcessos");
                // Choosing Admissão lists the open processes 5001 and 5002. Column 5 holds the
                // status text shown by CamposProcessos.
                Assert.Equal(new[] { 5001, 5002 }, grid.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells[0].Value));
                Assert.Equal("Com Pendência", grid.Rows[1].Cells[5].Value);
                // Moving the current cell to the second row selects process 5002, which the
                // request must then carry.
                grid.CurrentCell = grid.Rows[1].Cells[3];
                var docs = Ui.Find<TreeView>(form, "trvArvoreDocumentalProcesso");
                docs.SelectedNode = Ui.Node(docs, "Contrato de Trabalho");
                Ui.Find<Control>(form, "NOM_FUNCIONARIO").Text = "Maria Alves";
                // 11144477735 has correct CPF check digits, 3 then 7, so it passes validation.
                Ui.Find<Control>(form, "NUM_CPF").Text = "11144477735";
                Ui.Find<Control>(form, "DSC_EMAIL").Text = "maria@exemplo.com";
                Ui.Find<Control>(form, "NUM_MATRICULA").Text = "4321";
                Enviar(form);
            });

            byte[] pdf;
            var dados = StoreFixture.LastReceived(out pdf);
            Assert.Equal(5002, (int)dados["CodigoProcesso"]);
            Assert.Equal(203, (int)dados["CodigoTipoDocumento"]);
            Assert.Equal("Maria Alves", Campo(dados, "NOM_FUNCIONARIO"));
            Assert.Equal("maria@exemplo.com", Campo(dados, "DSC_EMAIL"));
            Assert.Equal("4321", Campo(dados, "NUM_MATRICULA"));
            Assert.Single(new RoverPrintDb().ArquivosEnviados);
        }

        [Fact]
        public void RequiredFieldEmptyOrInvalidCpfIsRefusedAndNothingSent()
        {
            new Usuario().Login("ANA", "ana123", false);
            // Counting requests before and after shows that the refused sends reached nothing.
            var antes = StoreFixture.ReceivedCount();

            var messages = Ui.Run(() =>
            {
                var form = OpenRecibo();
                Ui.Find<Control>(form, "NUM_ANO_MES").Text = "202403";
                // The first send lacks the required CPF. The CPF typed next has a wrong last check
                // digit, so the second send gives the invalid-value message.
                Enviar(form);
                Ui.Find<Control>(form, "NUM_CPF").Text = "52998224724";
                Enviar(form);
                form.Dispose();
            });

            Assert.Equal(new[] { "O campo CPF é obrigatório", "O Valor digitado para o campo CPF é inválido." }, messages);
            Assert.Equal(antes, StoreFixture.ReceivedCount());
            // Refused sends leave no record at all in the store.
            Assert.Empty(new RoverPrintDb().Arquivos);
        }

        [Fact]
        public void FolderSelectionsAreRefusedWithAMessage()
        {
            new Usuario().Login("ANA", "ana123", false);
            var antes = StoreFixture.ReceivedCount();
            FormDocumento form = null;

            var messages = Ui.Run(() =>
            {
                form = OpenRecibo();
                Ui.Find<Control>(form, "NUM_CPF").Text = "52998224725";
                var org = Ui.Find<TreeView>(form, "trvArvoreOrganizacional");
                // Filial Sul is a folder in the organisational tree, not an establishment, so the
                // first send is refused.
                org.SelectedNode = Ui.Node(org, "Filial Sul");
                Enviar(form);
                org.SelectedNode = Ui.Node(org, "Loja Porto Alegre");
                var docs = Ui.Find<TreeView>(form, "treeView");
                // Fiscal is a folder of document types, so no indexers exist. The form asks
                // whether to send unclassified, and the DialogResult.No answer keeps the form open
                // with nothing sent.
                docs.SelectedNode = Ui.Node(docs, "Fiscal");
                Enviar(form);
                Assert.False(form.IsDisposed);
                form.Dispose();
            }, DialogResult.No);

            Assert.Equal(new[] { "Nenhum item da Árvore Organizacional selecionado!", "Nenhum indexador foi preenchido. Deseja enviar documentos sem classificar?" }, messages);
            Assert.Equal(antes, StoreFixture.ReceivedCount());
        }

        [Fact]
        public void FieldsThatFailToLoadAreReported()
        {
            new Usuario().Login("ANA", "ana123", false);
            FormDocumento form = null;

            var messages = Ui.Run(() =>
            {
                form = new FormDocumento("job", job);
                form.Show();
                var tabs = Ui.Find<TabControl>(form, "tabControle");
                tabs.SelectedTab = tabs.TabPages["tabCaptura"];
                var docs = Ui.Find<TreeView>(form, "treeView");
                // The service is stopped only while the Recibo node is selected, so loading its
                // fields fails.
                StoreFixture.Server.Stop();
                try { docs.SelectedNode = Ui.Node(docs, "Recibo"); }
                finally { StoreFixture.StartService(); }
                form.Dispose();
            });

            Assert.Equal(new[] { "Ocorreu um erro ao carregar os campos do documento." }, messages);
            // After the failed load the form holds no field items.
            Assert.Empty(form.ItensFormulario);
        }

        [Fact]
        public void FailedUploadIsFiledAsPending()
        {
            new Usuario().Login("ANA", "ana123", false);

            var messages = Ui.Run(() =>
            {
                var form = OpenRecibo();
                Ui.Find<Control>(form, "NUM_CPF").Text = "52998224725";
                // Stopping the service during the send makes the upload fail after the PDF has
                // been made.
                StoreFixture.Server.Stop();
                try { Enviar(form); }
                finally { StoreFixture.StartService(); }
            });

            Assert.Contains("Ocorreu um erro ao enviar o documento.", messages);
            var pendente = new RoverPrintDb().ArquivosPendentes.Single();
            Assert.False(pendente.Success);
            Assert.Equal(UploadStatus.Cancelado, pendente.Status);
            Assert.Empty(new RoverPrintDb().ArquivosEnviados);
            // The pending record still points at the generated file, which allows a later retry.
            Assert.NotNull(new RoverPrintDb().Arquivos.Single(a => a.ID == pendente.ID).UrlArquivo);
        }

        [Fact]
        public void PdfFailureIsFiledAsPending()
        {
            new Usuario().Login("ANA", "ana123", false);
            // Replacing the job with plain text makes PDF conversion fail, so nothing reaches the
            // service.
            File.WriteAllText(job, "isto não é PostScript");
            var antes = StoreFixture.ReceivedCount();

            var messages = Ui.Run(() =>
            {
                var form = OpenRecibo();
                Ui.Find<Control>(form, "NUM_CPF").Text = "52998224725";
                Enviar(form);
            });

            // StartsWith is used because the message carries more text after this prefix.
            Assert.Contains(messages, m => m.StartsWith("Ocorreu um erro ao gerar o arquivo PDF"));
            Assert.Equal(antes, StoreFixture.ReceivedCount());
            Assert.Equal(UploadStatus.Cancelado, new RoverPrintDb().ArquivosPendentes.Single().Status);
        }

        [Fact]
        public void DroppedFileReachesTheProcessorThatOpensTheForm()
        {
            new Usuario().Login("ANA", "ana123", false);
            var temp = Path.Combine(StoreFixture.AppData, "Temp");
            new IOMonitorHelper().StartMonitor(temp);
            // The monitor is started twice on the same folder. The Single check below shows one
            // dropped file still opens only one form.
            new IOMonitorHelper().StartMonitor(temp);

            File.Copy(job, Path.Combine(temp, "impressao.ps"));

            FormDocumento form = null;
            // Polls every 200 ms for up to 100 tries, about 20 seconds, for the form the processor
            // opens.
            for (int i = 0; i < 100 && form == null; i++)
            {
                Thread.Sleep(200);
                form = Application.OpenForms.OfType<FormDocumento>().FirstOrDefault();
            }
            Assert.NotNull(form);
            Assert.Single(Application.OpenForms.OfType<FormDocumento>());
            // The form was created on the monitor's thread, so its controls are read through
            // Invoke. Six is the count of nodes at all levels.
            var nodes = (int)form.Invoke(new Func<int>(() => Ui.Find<TreeView>(form, "trvArvoreOrganizacional").GetNodeCount(true)));
            Assert.Equal(6, nodes);
            form.Invoke(new Action(form.Close));
        }

        static void TypeIn(Control box, string text)
        {
            box.Text = text;
            // Setting Text alone does not run the filter in these tests, so the protected OnKeyUp
            // is raised through reflection after the text changes.
            typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.A) });
        }

        static string[] Leaves(TreeView tree)
        {
            // Each child of a root node counts as a leaf if it has no children; otherwise its own
            // children are taken. Only three levels are flattened.
            return tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>().SelectMany(c => c.Nodes.Count > 0 ? c.Nodes.Cast<TreeNode>() : new[] { c })).Select(n => n.Text).ToArray();
        }

        [Fact]
        public void FiltersNumeratorAndListFields()
        {
            new Usuario().Login("ANA", "ana123", false);

            var messages = Ui.Run(() =>
            {
                var form = new FormDocumento("job", job);
                form.Show();
                var org = Ui.Find<TreeView>(form, "trvArvoreOrganizacional");
                // The filter "curi" leaves a single establishment under a single branch and
                // selects it automatically.
                TypeIn(Ui.Find<TextBox>(form, "textFilterArvOrganizacional"), "curi");
                Assert.Equal(new[] { "Loja Curitiba" }, Leaves(org));
                Assert.Single(org.Nodes[0].Nodes);
                Assert.Equal("Loja Curitiba", org.SelectedNode.Text);

                var tabs = Ui.Find<TabControl>(form, "tabControle");
                tabs.SelectedTab = tabs.TabPages["tabCaptura"];
                var docs = Ui.Find<TreeView>(form, "treeView");
                TypeIn(Ui.Find<TextBox>(form, "textFilter"), "NOTA");
                // The upper-case filter "NOTA" still matches Nota Fiscal, so the match ignores
                // case.
                Assert.Equal("Fiscal", docs.Nodes.Cast<TreeNode>().Single().Text);
                Assert.Equal(new[] { "Nota Fiscal" }, docs.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                var tipos = Ui.Find<TreeView>(form, "trvTiposProcesso");
                TypeIn(Ui.Find<TextBox>(form, "textFilterArvoreProcesso"), "resc");
                Assert.Equal(new[] { "Rescisão" }, tipos.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                org.SelectedNode = org.Nodes[0];
                // Selecting the root folder does not replace the selected establishment.
                Assert.Equal("Loja Curitiba", org.SelectedNode.Text);

                docs.SelectedNode = Ui.Node(docs, "Nota Fiscal");
                // The field NUM_PROTOCOLO is three controls sharing one name. Element 0 holds the
                // number, pressing element 2 fetches the next one, and pressing element 1 clears
                // it.
                var numerador = Ui.Find<Control>(form, "panelCamposDoc").Controls.Find("NUM_PROTOCOLO", false);
                ((Button)numerador[2]).PerformClick();
                var primeiro = int.Parse(numerador[0].Text);
                ((Button)numerador[2]).PerformClick();
                // Two presses give consecutive numbers from the service, for example 7 and then 8.
                Assert.Equal(primeiro + 1, int.Parse(numerador[0].Text));
                ((Button)numerador[1]).PerformClick();
                Assert.Equal("", numerador[0].Text);

                var categoria = Ui.Find<ComboBox>(form, "COD_CATEGORIA");
                // List items are key-value pairs with a nullable key. The placeholder comes before
                // the three options from the service.
                Assert.Equal(new[] { "-- Selecione --", "Compra", "Venda", "Serviço" }, categoria.Items.Cast<System.Collections.Generic.KeyValuePair<int?, string>>().Select(i => i.Value));

                TypeIn(Ui.Find<TextBox>(form, "textFilter"), "");
                docs.SelectedNode = Ui.Node(docs, "Holerite");
                var cpfCnpj = Ui.Find<Control>(form, "NUM_CPF_CNPJ");
                cpfCnpj.Text = "11111111111";
                // Raising OnLostFocus runs the field's validation. Eleven identical digits fail,
                // which produces the only message expected at the end.
                typeof(Control).GetMethod("OnLostFocus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(cpfCnpj, new object[] { EventArgs.Empty });

                var db = new RoverPrintDb();
                var usuario = db.Usuarios.Single();
                // The stored user's document tree is replaced by the first folder's items before
                // the next filter runs.
                usuario.ArvoreDocumental.ArvoreDocumental = usuario.ArvoreDocumental.ArvoreDocumental[0].Itens;
                db.Usuarios.Update(usuario);
                // A filter that matches no document type leaves the tree with no nodes.
                TypeIn(Ui.Find<TextBox>(form, "textFilter"), "xyz");
                Assert.Empty(docs.Nodes);
                form.Dispose();
            });

            Assert.Equal(new[] { "O Valor digitado para o campo CPF ou CNPJ é inválido." }, messages);
        }

        [Fact]
        public void NobodySignedInGetsTheMessageAndNoForm()
        {
            // The constructor cleared the store and nobody signed in, so processing shows a
            // message and opens no form.
            var messages = Ui.Run(() => new Processor().Process("job", job));

            Assert.Equal(new[] { "É necessário estar logado para enviar documentos. " }, messages);
            Assert.Empty(Application.OpenForms.OfType<FormDocumento>());
        }
    }
}
