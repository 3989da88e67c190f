/*
 * Builds a Windows Forms dialog that files a PostScript file under an establishment and a document
 * type, optionally inside an existing process, and uploads it as PDF. The constructor fills the
 * organizational, document and process-type trees from the current user and a web service.
 * Selecting nodes fetches field definitions into ItensFormulario, and AddPanel turns them into
 * input controls on panelCamposDoc. On send, button1_Click reads those controls and validates them
 * through montaArrayCampos, stores an Arquivo record locally, converts the file with Ghostscript
 * in ToPdf and uploads the bytes. DoWork and closeWait share one wait window across these steps.
 */
using Ghostscript.NET.Processor;
using Lorvedex.CustomControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Lorvedex.Commom;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Exceptions;
using Lorvedex.Commom.Enums;
using Lorvedex.Commom.Database;
using Lorvedex.Commom.Classes.JsonObjects;
using CAMPOS = Lorvedex.Commom.Classes.JsonObjects.CAMPOS;

namespace Processador
{
    /// <summary>
    /// Form whose field dictionary and dynamic panel are rebuilt on each tree selection. The tab
    /// that is active at send time decides whether the file goes in as a standalone document or
    /// into the process chosen in the grid.
    /// </summary>
    public class FormDocumento : Form
    {
        #region Variáveis

        TreeNode _nodePreSelected = null;
        /// <summary>
        /// Process type of the selected leaf in trvTiposProcesso.
        /// trvArvoreDocumentalProcesso_AfterSelect reads its Value, and
        /// trvTiposProcesso_AfterSelect sets it before filling that tree.
        /// </summary>
        public int? codTipoProcesso { get; set; }
        public Font FontType { get; set; }
        /// <summary>
        /// Document-tree node that was last selected, kept so the next selection can reset its
        /// colour.
        /// </summary>
        public TreeNode selectedNode { get; set; }
        /// <summary>
        /// Path of the PostScript file given to the second constructor; ToPdf converts it and the
        /// resulting PDF is uploaded.
        /// </summary>
        private String psFilename { get; set; }
        private String key = null;
        private int _countProcess = 0;
        /// <summary>
        /// Number of establishment leaves that passed the filter in the last organizational tree
        /// build; when it is exactly 1, the tree auto-selects _dscItem.
        /// </summary>
        private int _contEstebelecimento;
        /// <summary>
        /// Last establishment leaf built, which is the one auto-selected when _contEstebelecimento
        /// is 1.
        /// </summary>
        private TreeNode _dscItem = null;
        private TreeNode _dscTipoProcesso = null;
        private TreeNode _dscTipoDocumento = null;
        private TreeNode _dscDocumentoProcesso = null;
        /// <summary>
        /// Leaf counters; _dscTipoDocumento, _dscTipoProcesso and _dscDocumentoProcesso keep the
        /// last leaf built in each tree.
        /// </summary>
        private int _countTiposDocumentos = 0;
        private int _countTiposProcesso = 0;
        private int _countTiposDocumentosProcesso = 0;
        /// <summary>
        /// Running vertical offset, in pixels, at which AddPanel places the next label. AddPanel
        /// only adds to it, so the tree AfterSelect handlers reset it to 0 before each redraw.
        /// </summary>
        private int altura = 0;
        /// <summary>
        /// Copy of altura below the last field that AddPanel laid out.
        /// </summary>
        private int alturaProcesso = 0;
        /// <summary>
        /// Field definitions keyed by NOM_CAMPO. AddPanel names each input control after its key.
        /// BtnProximoNumero_Click, BtnClear_Click, maskTxt_LostFocus, montaArrayCampos and
        /// button1_Click use that name to find controls and definitions again.
        /// </summary>
        public IDictionary<string, CAMPO> ItensFormulario { get; set; }
        /// <summary>
        /// Single wait window shared by DoWork and closeWait; null means none is shown.
        /// </summary>
        private FormAguarde wait;
        /// <summary>
        /// Document type of the current selection, from either document tree; it is null after a
        /// folder is selected or after loading fails.
        /// </summary>
        private int? codTipoDocumento = null;
        /// <summary>
        /// Set to panelCamposDoc once AddPanel shows it.
        /// </summary>
        private Control _auxCntrolDocumento;
        /// <summary>
        /// Process chosen in dataGridProcessos and passed as the process of the upload. Only
        /// button1_Click on the process tab sets it, and the selection handlers clear it.
        /// </summary>
        int? codProcesso = null;
        /// <summary>
        /// Raised while the process-type tree is built; CarregaTiposProcessos removes the process
        /// tab when it stays false.
        /// </summary>
        bool indUtilizaProcesso = false;

        #endregion

        #region ImagensIndex
        ImageList myImageList = new ImageList();
        /// <summary>
        /// Organizational tree fetched once by CarregaComboEstabelecimento, so filtering rebuilds
        /// the tree view from this list without calling the web service again.
        /// </summary>
        List<ItensArvoreOrganizacional> arvoreOrganizacional = null;
        #endregion

        #region Construtores
        public FormDocumento()
        {
            // Designer controls are created first because every loader below writes into these
            // tree views and into tabControle.
            InitializeComponent();
            // Stays empty until a tree selection loads field definitions, so a send with nothing
            // selected reads no fields.
            ItensFormulario = new Dictionary<string, CAMPO>();
            this.StartPosition = FormStartPosition.CenterScreen;
            // The document and process-type trees come from the current user object; the
            // organizational tree comes from the web service in CarregaComboEstabelecimento.
            CarregaArvoreDocumental(new Usuario().GetUser().ArvoreDocumental.ArvoreDocumental);
            // An empty process-type list removes the process tab here, which moves tabCaptura to
            // index 0.
            CarregaTiposProcessos(new Usuario().GetUser().ArvoreTipoProcesso.TiposProcessos);
            CarregaComboEstabelecimento();
            this.textFilter.KeyUp += new KeyEventHandler(textFilter_KeyUp);
        }

        /// <summary>
        /// Chains to the parameterless constructor, so all trees are loaded before the key and the
        /// file path are stored.
        /// </summary>
        public FormDocumento(String pKey, String psFileName)
            : this()
        {
            this.key = pKey;
            this.psFilename = psFileName;
        }
        #endregion

        #region Carregar itens

        /// <summary>
        /// Fetches the organizational tree and builds it under the wait window. Any error is shown
        /// in a message and the form still opens; if the fetch itself failed, no establishments are
        /// listed.
        /// </summary>
        private void CarregaComboEstabelecimento()
        {
            try
            {
                WsMyDocs mywsMyDocs = new WsMyDocs();
                arvoreOrganizacional = mywsMyDocs.ArvoreOrganizacional();
                this.Controls.Remove(this.Controls["painelFormulario"]);

                DoWork();

                CarregaArvoreOrganizacional();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Atenção");
            }
            finally
            {
                // Runs on success and on failure, so the wait window opened by DoWork never
                // outlives the load.
                closeWait();
            }
        }

        #region Arvore Documental
        /// <summary>
        /// Rebuilds the capture-tab document tree from scratch. Folders (CodTipoItem "A") are
        /// always kept and recurse through CarregaTreeView. Other items are kept only when their
        /// DscItem contains the trimmed filter text, ignoring case, so typing "nota" keeps "Nota
        /// Fiscal". Clear later prunes folders that the filter left without documents.
        /// </summary>
        private void CarregaArvoreDocumental(List<ItensArvoreDocumental> arvoreDocumental)
        {
            if (FontType == null) FontType = new Font(treeView.Font, FontStyle.Bold);

            treeView.Nodes.Clear();

            treeView.BeginUpdate();
            foreach (ItensArvoreDocumental itens in arvoreDocumental)
            {
                TreeNode node = null;

                // Image index 0 is the folder icon and 1 the document icon in imageList1; Clear
                // relies on index 0 to tell folders apart.
                if (itens.CodTipoItem.Equals("A"))
                {
                    node = new TreeNode(itens.DscItem);
                    node.ImageIndex = 0;
                    node.SelectedImageIndex = 0;
                    node.Tag = itens;
                    CarregaTreeView(node, itens.Itens);
                }
                else
                {
                    if (String.IsNullOrEmpty(textFilter.Text.Trim()) || (itens.DscItem.ToUpper().Contains(textFilter.Text.ToUpper().Trim())))
                    {
                        node = new TreeNode(itens.DscItem);
                        node.ImageIndex = 1;
                        node.Tag = itens;
                        node.SelectedImageIndex = 1;
                        _countTiposDocumentos++;
                        _dscTipoDocumento = node;
                    }
                }

                // Repeats the filter test, so the null node left when a leaf fails the filter is
                // never added.
                if (itens.CodTipoItem.Equals("A") || String.IsNullOrEmpty(textFilter.Text.Trim()) || (itens.DscItem.ToUpper().Contains(textFilter.Text.ToUpper().Trim())))
                    treeView.Nodes.Add(node);
            }

            // EndUpdate after BeginUpdate redraws the tree once instead of once per added node.
            // ExpandAll then opens every folder so that filter hits are visible.
            treeView.EndUpdate();
            treeView.ExpandAll();
            if (treeView.Nodes.Count > 0)
                treeView.Nodes[0].EnsureVisible();
            // Keeps the selected node highlighted while focus is in the field panel.
            treeView.HideSelection = false;
        }

        /// <summary>
        /// Fills the flat list of document types that the chosen process type allows. This tree has
        /// no folder level and no filter, and its counter is reset before each fill.
        /// </summary>
        private void CarregaArvoreDocumentalTipoProcesso(List<ItensArvoreDocumentalTipoProcesso> arvoreDocumental)
        {
            if (FontType == null) FontType = new Font(trvArvoreDocumentalProcesso.Font, FontStyle.Bold);

            trvArvoreDocumentalProcesso.Nodes.Clear();

            trvArvoreDocumentalProcesso.BeginUpdate();
            _countTiposDocumentosProcesso = 0;

            foreach (ItensArvoreDocumentalTipoProcesso itens in arvoreDocumental)
            {
                TreeNode node = null;

                node = new TreeNode(itens.DscTipoDocumento);
                node.ImageIndex = 1;
                node.Tag = itens;
                node.SelectedImageIndex = 1;
                _countTiposDocumentosProcesso++;
                _dscDocumentoProcesso = node;
                trvArvoreDocumentalProcesso.Nodes.Add(node);
            }
        
            trvArvoreDocumentalProcesso.EndUpdate();
            trvArvoreDocumentalProcesso.ExpandAll();
            trvArvoreDocumentalProcesso.HideSelection = false;
        }


        /// <summary>
        /// Builds the process-type tree the same way as the document tree, with IndFolha marking
        /// leaves and the textFilterArvoreProcesso text filtering them. With no process types at
        /// all, it removes the first tab page; that page is tabProcesso because the designer adds
        /// it first.
        /// </summary>
        private void CarregaTiposProcessos(List<ItensArvoreTipoProcesso> arvoreTipoProcesso)
        {
            if (arvoreTipoProcesso.Count() > 0)
            {
                if (FontType == null) FontType = new Font(trvTiposProcesso.Font, FontStyle.Bold);

                trvTiposProcesso.Nodes.Clear();

                trvTiposProcesso.BeginUpdate();
                _countTiposProcesso = 0;

                foreach (ItensArvoreTipoProcesso itens in arvoreTipoProcesso)
                {
                    TreeNode node = null;
                    // Every top-level item raises the flag, whatever its own IndUtilizaProcesso
                    // value.
                    indUtilizaProcesso = true;
                    if (!itens.IndFolha)
                    {
                        node = new TreeNode(itens.DscTipoProcesso);
                        node.ImageIndex = 0;
                        node.SelectedImageIndex = 0;
                        node.Tag = itens;
                        CarregaTreeViewTipoProcesso(node, itens.TiposProcessos);
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(textFilterArvoreProcesso.Text.Trim()) || (itens.DscTipoProcesso.ToUpper().Contains(textFilterArvoreProcesso.Text.ToUpper().Trim())))
                        {
                            node = new TreeNode(itens.DscTipoProcesso);
                            node.ImageIndex = 1;
                            node.Tag = itens;
                            node.SelectedImageIndex = 1;
                            _countTiposProcesso++;
                            _dscTipoProcesso = node;
                        }
                    }

                    if (!itens.IndFolha || String.IsNullOrEmpty(textFilterArvoreProcesso.Text.Trim()) || (itens.DscTipoProcesso.ToUpper().Contains(textFilterArvoreProcesso.Text.ToUpper().Trim())))
                        trvTiposProcesso.Nodes.Add(node);
                }
                trvTiposProcesso.EndUpdate();
                trvTiposProcesso.ExpandAll();
                if (trvTiposProcesso.Nodes.Count > 0)
                    trvTiposProcesso.Nodes[0].EnsureVisible();
                trvTiposProcesso.HideSelection = false;
                if (!indUtilizaProcesso)
                    tabControle.TabPages.Remove(tabControle.TabPages[0]);
            }
            else
                tabControle.TabPages.Remove(tabControle.TabPages[0]);
        }

        /// <summary>
        /// Loads the fields of codTipoDocumento into ItensFormulario. Entries whose COD_ORIGEM is
        /// "D" or null are dropped first, and entries of any other origin stay next to the new
        /// document fields. Errors are rethrown to the AfterSelect handler, which clears the panel
        /// and shows a message.
        /// </summary>
        private void CarregaCamposDocumento()
        {
            try
            {
                DoWork();

                WsMyDocs WS = new WsMyDocs();
                CamposJson camposJson = WS.GetCamposDocumento(codTipoDocumento);

                // Keys are copied into a list before removal because a Dictionary cannot be
                // changed while it is being enumerated.
                IList<String> itensExcluir = ItensFormulario.Where(x => x.Value.COD_ORIGEM == "D").ToList().Select(x => x.Key).ToList();
                foreach (string item in itensExcluir)
                {
                    ItensFormulario.Remove(item);
                }

                IList<String> itensExcluir1 = ItensFormulario.Where(x => x.Value.COD_ORIGEM == null).ToList().Select(x => x.Key).ToList();
                foreach (string item in itensExcluir1)
                {
                    ItensFormulario.Remove(item);
                }

                // Keys are NOM_CAMPO. A name already in the dictionary makes Add throw, and the
                // error reaches the caller.
                foreach (CAMPOS enviarDocsEntity in camposJson.CAMPOS_TIPO_PROCESSO.CAMPOS)
                {
                    ItensFormulario.Add(enviarDocsEntity.CAMPO.NOM_CAMPO, enviarDocsEntity.CAMPO);
                }
                // closeWait appears in try, catch and finally; after the first call wait is null,
                // so the later calls return at once.
                closeWait();
            }
            catch (Exception e)
            {
                closeWait();
                throw;
            }
            finally
            {
                closeWait();
            }
        }

        /// <summary>
        /// Replaces ItensFormulario with the fields of codTipoProcesso. Failures are caught and
        /// only close the wait window, with no message. The dictionary then holds whatever was
        /// added before the error, possibly nothing.
        /// </summary>
        private void CarregaCamposTipoProcesso()
        {
            try
            {
                DoWork();

                WsMyDocs WS = new WsMyDocs();
                CamposJson camposJson = WS.GetCamposTipoProcesso(codTipoProcesso);

                ItensFormulario = new Dictionary<string, CAMPO>();
                foreach (CAMPOS enviarDocsEntity in camposJson.CAMPOS_TIPO_PROCESSO.CAMPOS)
                {
                    ItensFormulario.Add(enviarDocsEntity.CAMPO.NOM_CAMPO, enviarDocsEntity.CAMPO);
                }
        
                closeWait();

            }
            catch (Exception e)
            {
                closeWait();
            }
            finally
            {
                closeWait();
            }
        }

        /// <summary>
        /// Rebuilds the organizational tree from the cached arvoreOrganizacional, filtered by the
        /// textFilterArvOrganizacional text, and counts visible establishment leaves in
        /// _contEstebelecimento. When exactly one remains, it is selected and painted white on
        /// CornflowerBlue. Setting SelectedNode raises AfterSelect, which loads processes for that
        /// establishment.
        /// </summary>
        public void CarregaArvoreOrganizacional()
        {
            if (FontType == null) FontType = new Font(treeView.Font, FontStyle.Bold);

            trvArvoreOrganizacional.Nodes.Clear();

            trvArvoreOrganizacional.BeginUpdate();
            // Reset before the walk; CarregaTrvArvoreOrganizacional adds the leaves found below
            // each folder to the same count.
            _contEstebelecimento = 0;
            foreach (ItensArvoreOrganizacional itens in arvoreOrganizacional)
            {
                TreeNode node = null;

                if (itens.CodTipoItem.Equals("A"))
                {
                    node = new TreeNode(itens.DscItem);
                    node.ImageIndex = 0;
                    node.SelectedImageIndex = 0;
                    node.Tag = itens;
                    CarregaTrvArvoreOrganizacional(node, itens.Itens);
                }
                else
                {
                    if (String.IsNullOrEmpty(textFilterArvOrganizacional.Text.Trim()) || (itens.DscItem.ToUpper().Contains(textFilterArvOrganizacional.Text.ToUpper().Trim())))
                    {
                        node = new TreeNode(itens.DscItem);
                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 1;
                        node.Tag = itens;
                        _contEstebelecimento++;
                        _dscItem = node;
                    }
                }

                if (itens.CodTipoItem.Equals("A") || String.IsNullOrEmpty(textFilterArvOrganizacional.Text.Trim()) || (itens.DscItem.ToUpper().Contains(textFilterArvOrganizacional.Text.ToUpper().Trim())))
                    trvArvoreOrganizacional.Nodes.Add(node);
            }

            trvArvoreOrganizacional.EndUpdate();
            trvArvoreOrganizacional.ExpandAll();
            if (trvArvoreOrganizacional.Nodes.Count > 0)
                trvArvoreOrganizacional.Nodes[0].EnsureVisible();
            trvArvoreOrganizacional.HideSelection = false;

            if (_contEstebelecimento == 1)
            {
                trvArvoreOrganizacional.SelectedNode = _dscItem;
                trvArvoreOrganizacional.SelectedNode.BackColor = System.Drawing.Color.CornflowerBlue;
                trvArvoreOrganizacional.SelectedNode.ForeColor = System.Drawing.Color.White;
            }
        }

        /// <summary>
        /// Recursive step for organizational folders, with the same folder and filter rules as the
        /// top level. Children are appended to nodeMaster, and _contEstebelecimento and _dscItem
        /// are updated.
        /// </summary>
        public void CarregaTrvArvoreOrganizacional(TreeNode nodeMaster, List<ItensArvoreOrganizacional> itens)
        {
            foreach (ItensArvoreOrganizacional itens2 in itens)
            {
                TreeNode node = null;
                if (itens2.CodTipoItem.Equals("A"))
                {
                    node = new TreeNode(itens2.DscItem);
                    node.ImageIndex = 0;
                    node.SelectedImageIndex = 0;
                    node.Tag = itens2;
                    CarregaTrvArvoreOrganizacional(node, itens2.Itens);
                }
                else
                {
                    if (String.IsNullOrEmpty(textFilterArvOrganizacional.Text.Trim()) || (itens2.DscItem.ToUpper().Contains(textFilterArvOrganizacional.Text.ToUpper().Trim())))
                    {
                        node = new TreeNode(itens2.DscItem);
                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 1;
                        node.Tag = itens2;
                        _contEstebelecimento++;
                        _dscItem = node;
                    }
                }

                if (itens2.CodTipoItem.Equals("A") || String.IsNullOrEmpty(textFilterArvOrganizacional.Text.Trim()) || (itens2.DscItem.ToUpper().Contains(textFilterArvOrganizacional.Text.ToUpper().Trim())))
                    nodeMaster.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Recursive step for document folders, using the same rules as CarregaArvoreDocumental and
        /// appending to nodeMaster.
        /// </summary>
        public void CarregaTreeView(TreeNode nodeMaster, List<ItensArvoreDocumental> itens)
        {
            foreach (ItensArvoreDocumental itens2 in itens)
            {
                TreeNode node = null;
                if (itens2.CodTipoItem.Equals("A"))
                {
                    node = new TreeNode(itens2.DscItem);
                    node.ImageIndex = 0;
                    node.SelectedImageIndex = 0;
                    node.Tag = itens2;
                    CarregaTreeView(node, itens2.Itens);
                }
                else
                {
                    if (String.IsNullOrEmpty(textFilter.Text.Trim()) || (itens2.DscItem.ToUpper().Contains(textFilter.Text.ToUpper().Trim())))
                    {
                        node = new TreeNode(itens2.DscItem);
                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 1;
                        node.Tag = itens2;
                        _countTiposDocumentos++;
                        _dscTipoDocumento = node;
                    }
                }

                if (itens2.CodTipoItem.Equals("A") || String.IsNullOrEmpty(textFilter.Text.Trim()) || (itens2.DscItem.ToUpper().Contains(textFilter.Text.ToUpper().Trim())))
                    nodeMaster.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Recursive step for process-type branches. Here indUtilizaProcesso is raised only by
        /// items whose IndUtilizaProcesso is true.
        /// </summary>
        public void CarregaTreeViewTipoProcesso(TreeNode nodeMaster, List<ItensArvoreTipoProcesso> itens)
        {
            foreach (ItensArvoreTipoProcesso itens2 in itens)
            {
                TreeNode node = null;
                if (itens2.IndUtilizaProcesso)
                    indUtilizaProcesso = true;
                if (!itens2.IndFolha)
                {
                    node = new TreeNode(itens2.DscTipoProcesso);
                    node.ImageIndex = 0;
                    node.SelectedImageIndex = 0;
                    node.Tag = itens2;
                    CarregaTreeViewTipoProcesso(node, itens2.TiposProcessos);
                }
                else
                {
                    if (String.IsNullOrEmpty(textFilterArvoreProcesso.Text.Trim()) || (itens2.DscTipoProcesso.ToUpper().Contains(textFilterArvoreProcesso.Text.ToUpper().Trim())))
                    {
                        node = new TreeNode(itens2.DscTipoProcesso);
                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 1;
                        node.Tag = itens2;
                        _countTiposProcesso++;
                        _dscTipoProcesso = node;
                    }
                }

                if (!itens2.IndFolha || String.IsNullOrEmpty(textFilterArvoreProcesso.Text.Trim()) || (itens2.DscTipoProcesso.ToUpper().Contains(textFilterArvoreProcesso.Text.ToUpper().Trim())))
                    nodeMaster.Nodes.Add(node);
            }
        }



        #endregion

        #endregion

        #region Métodos componentes dinamicos.

        /// <summary>
        /// Rebuilds panelCamposDoc with one label and one input per entry of ItensFormulario,
        /// stacked from the current altura. Each label sits at altura, its input 11 px lower, and
        /// the next field starts 30 px below the input; a memo adds another 30. With altura 0, a
        /// text field has its label at y 0 and its input at y 11, and the next label lands at y 41.
        /// "D" builds 470 px wide controls for the capture tab; any other value builds 245 px
        /// controls for the process tab.
        /// </summary>
        private void AddPanel(String tipoCaptura)
        {
            // Old controls are removed first; with an empty dictionary, the panel is only cleared
            // and stays where it is.
            panelCamposDoc.Controls.Clear();
            int x = ItensFormulario.Count;
            if (x > 0)
            {
                Label label = new Label();
                foreach (KeyValuePair<string, CAMPO> item in ItensFormulario)
                {
                    label = new Label();
                    CAMPO campo = item.Value;
                    // Required fields get an asterisk after their label; montaArrayCampos enforces
                    // the same IND_OBRIGATORIO flag on send.
                    if (campo.IND_OBRIGATORIO == "S")
                        label.Text = string.Format("{0} *", campo.DSC_LABEL_CAMPO);
                    else
                        label.Text = campo.DSC_LABEL_CAMPO;

                    label.Location = new System.Drawing.Point(3, altura);

                    if (tipoCaptura.Equals("D"))
                        label.Size = new Size(470, 12);
                    else
                        label.Size = new Size(245, 12);

                    this.panelCamposDoc.Controls.Add(label);
                    altura += 11;
                    if (campo.COD_TIPO_CAMPO == "V")
                    {
                        CurrencyTextBox decTxt = new CurrencyTextBox();
                        decTxt.Name = campo.NOM_CAMPO;
                        decTxt.Location = new System.Drawing.Point(3, altura);
                        if (tipoCaptura.Equals("D"))
                            decTxt.Size = new Size(470, 20);
                        else
                            decTxt.Size = new Size(245, 20);

                        this.panelCamposDoc.Controls.Add(decTxt);

                    }
                    else if (campo.COD_TIPO_CAMPO == "D")
                    {
                        MaskedTextBox dateTxt = new MaskedTextBox();
                        // In MaskedTextBox mask syntax, 9 accepts an optional digit and / shows
                        // the culture's date separator; maskTxt_LostFocus checks the value when
                        // the box loses focus.
                        dateTxt.Mask = "99/99/9999";
                        dateTxt.Name = campo.NOM_CAMPO;
                        dateTxt.Location = new System.Drawing.Point(3, altura);
                        if (tipoCaptura.Equals("D"))
                            dateTxt.Size = new Size(470, 20);
                        else
                            dateTxt.Size = new Size(245, 20);
                        dateTxt.LostFocus += new EventHandler(maskTxt_LostFocus);
                        this.panelCamposDoc.Controls.Add(dateTxt);
                    }
                    else if (campo.COD_TIPO_CAMPO == "I")
                    {
                        DecimalTextBox numTxt = new DecimalTextBox();
                        // QTD_CARACTERES is text; a value that does not parse as an integer leaves
                        // MaxLength at its default.
                        if (!string.IsNullOrEmpty(campo.QTD_CARACTERES))
                        {
                            Int32 tam;
                            if (Int32.TryParse(campo.QTD_CARACTERES, out tam))
                                numTxt.MaxLength = tam;
                        }
                        numTxt.Name = campo.NOM_CAMPO;
                        numTxt.Location = new System.Drawing.Point(3, altura);
                        if (tipoCaptura.Equals("D"))
                            numTxt.Size = new Size(470, 20);
                        else
                            numTxt.Size = new Size(245, 20);

                        this.panelCamposDoc.Controls.Add(numTxt);
                    }
                    else if (campo.COD_TIPO_CAMPO == "S")
                    {
                        MaskedTextBox maskTxt;
                        // DSC_MASCARA selects the mask. The words cpf, cnpj and cpf_cnpj, compared
                        // case-insensitively, map to fixed masks. Any other text is used as the
                        // mask with each . turned into ,.
                        if (!string.IsNullOrEmpty(campo.DSC_MASCARA))
                        {
                            if (campo.DSC_MASCARA.ToLower() == "cpf")
                            {
                                maskTxt = new MaskedTextBox("999,999,999-99");
                            }
                            else if (campo.DSC_MASCARA.ToLower() == "cnpj")
                            {
                                maskTxt = new MaskedTextBox("99,999,999/9999-99");
                            }
                            else if (campo.DSC_MASCARA.ToLower() == "cpf_cnpj")
                            {
                                // cpf_cnpj starts with the longer mask and lets maskTxt_KeyPress
                                // switch between the two shapes as digits are typed. Validation on
                                // leaving is attached here only when no DSC_CLASSE_VALIDACAO is
                                // set, because otherwise it is attached below.
                                maskTxt = new MaskedTextBox("99,999,999/9999-99");
                                maskTxt.KeyPress += new KeyPressEventHandler(maskTxt_KeyPress);
                                if (string.IsNullOrEmpty(campo.DSC_CLASSE_VALIDACAO))
                                    maskTxt.LostFocus += new EventHandler(maskTxt_LostFocus);
                            }
                            else
                            {
                                // In mask syntax, , is the thousands placeholder and . the decimal
                                // placeholder. Turning . into , makes every dot of the stored mask
                                // render as the culture's thousands separator. Where that
                                // separator is ".", 999,999,999-99 shows as 000.000.000-00.
                                maskTxt = new MaskedTextBox(campo.DSC_MASCARA.Replace(".", ","));
                            }
                        }
                        else
                        {
                            maskTxt = new MaskedTextBox();
                        }
                        if (!string.IsNullOrEmpty(campo.QTD_CARACTERES))
                        {
                            Int32 tam2;
                            if (Int32.TryParse(campo.QTD_CARACTERES, out tam2))
                                maskTxt.MaxLength = tam2;
                        }
                        if (!string.IsNullOrEmpty(campo.DSC_CLASSE_VALIDACAO))
                            maskTxt.LostFocus += new EventHandler(maskTxt_LostFocus);

                        // For NUM_ANO_MES, a new year/month box replaces the one built above. Only
                        // its own LostFocus handler applies, and none of the settings made on the
                        // earlier box carry over.
                        if (campo.NOM_CAMPO == "NUM_ANO_MES")
                        {
                            maskTxt = new MaskedTextBox("9999/99");
                            maskTxt.LostFocus += new EventHandler(maskTxt_LostFocus);
                        }
                        else if (campo.NOM_CAMPO == "NUM_CPF_CNPJ")
                        {
                            maskTxt.KeyPress += new KeyPressEventHandler(maskTxt_KeyPress);
                            if (string.IsNullOrEmpty(campo.DSC_CLASSE_VALIDACAO))
                                maskTxt.LostFocus += new EventHandler(maskTxt_LostFocus);
                        }

                        maskTxt.Name = campo.NOM_CAMPO;
                        maskTxt.Location = new System.Drawing.Point(3, altura);
                        if (tipoCaptura.Equals("D"))
                            maskTxt.Size = new Size(470, 20);
                        else
                            maskTxt.Size = new Size(245, 20);
                        this.panelCamposDoc.Controls.Add(maskTxt);
                    }
                    else if (campo.COD_TIPO_CAMPO == "L")
                    {
                        ComboBox cmbBox = new ComboBox();
                        cmbBox.Name = campo.NOM_CAMPO;
                        // The data source starts with a placeholder whose key is null;
                        // getComboboxValue and getComboboxText turn that entry into an empty
                        // value.
                        cmbBox.DataSource = GetComboDataSource(campo.LISTA);
                        cmbBox.ValueMember = "Key";
                        cmbBox.DisplayMember = "Value";
                        cmbBox.Location = new System.Drawing.Point(3, altura);
                        if (tipoCaptura.Equals("D"))
                            cmbBox.Size = new Size(470, 20);
                        else
                            cmbBox.Size = new Size(245, 20);

                        this.panelCamposDoc.Controls.Add(cmbBox);
                    }
                    else if (campo.COD_TIPO_CAMPO == "M")
                    {
                        TextBox memoTxt = new TextBox();
                        memoTxt.Multiline = true;
                        memoTxt.Name = campo.NOM_CAMPO;
                        memoTxt.Location = new System.Drawing.Point(3, altura);
                        if (tipoCaptura.Equals("D"))
                            memoTxt.Size = new Size(470, 50);
                        else
                            memoTxt.Size = new Size(245, 50);

                        if (!string.IsNullOrEmpty(campo.QTD_CARACTERES))
                        {
                            Int32 tam2;
                            if (Int32.TryParse(campo.QTD_CARACTERES, out tam2))
                                memoTxt.MaxLength = tam2;
                        }
                        // The extra 30 px makes room for the 50 px tall memo.
                        altura += 30;
                        this.panelCamposDoc.Controls.Add(memoTxt);
                    }
                    else if (campo.COD_TIPO_CAMPO == "N")
                    {
                        // Numerator field: a read-only box that the Gerar button fills from the
                        // web service. The box and both buttons share NOM_CAMPO as Name, and the
                        // box is added first. Controls[name] returns the first match, so it finds
                        // the box.
                        TextBox numeradorTxt = new TextBox();
                        numeradorTxt.Name = campo.NOM_CAMPO;
                        numeradorTxt.ReadOnly = true;
                        numeradorTxt.Location = new System.Drawing.Point(3, altura);
                        Button btnProximoNumero = new Button();
                        Button btnLimpar = new Button();

                        // Capture-tab layout is a 175 px box with buttons at x 180 and 326; the
                        // process-tab layout is a 120 px box with buttons at x 125 and 185.
                        if (tipoCaptura.Equals("D"))
                        {
                            numeradorTxt.Size = new Size(175, 50);
                            btnProximoNumero.Location = new System.Drawing.Point(180, altura);
                            btnLimpar.Location = new System.Drawing.Point(326, altura);
                            btnLimpar.Size = new Size(145, 20);
                            btnProximoNumero.Size = new Size(145, 20);
                            btnLimpar.Text = "Limpar";
                            btnProximoNumero.Text = "Gerar número";

                        }
                        else
                        {
                            numeradorTxt.Size = new Size(120, 50);
                            btnProximoNumero.Location = new System.Drawing.Point(125, altura);
                            btnLimpar.Location = new System.Drawing.Point(185, altura);
                            btnProximoNumero.Size = new Size(58, 20);
                            btnLimpar.Size = new Size(58, 20);
                            btnLimpar.Text = "Limpar";
                            btnProximoNumero.Text = "Gerar";

                        }
                        btnLimpar.Font = new Font(this.Font, FontStyle.Bold);
                        btnProximoNumero.Font = new Font(this.Font, FontStyle.Bold);
                        btnLimpar.Click += new EventHandler(BtnClear_Click);
                        btnProximoNumero.Click += new EventHandler(BtnProximoNumero_Click);
                        btnLimpar.Name = campo.NOM_CAMPO;
                        btnProximoNumero.Name = campo.NOM_CAMPO;
                        // Required numerators hide Limpar, so a generated number cannot be emptied
                        // again from the form.
                        if (campo.IND_OBRIGATORIO == "S")
                            btnLimpar.Visible = false;
                        this.panelCamposDoc.Controls.Add(numeradorTxt);
                        this.panelCamposDoc.Controls.Add(btnLimpar);
                        this.panelCamposDoc.Controls.Add(btnProximoNumero);
                    }
                    //Metodo criado para armazenar a ultima linha da lista do form.
                    altura += 30;
                    alturaProcesso = altura;

                }
                // The panel is added to the form and then reparented to a tab page; setting Parent
                // moves it out of the form's collection.
                this.Controls.Add(this.panelCamposDoc);
                if (tipoCaptura.Equals("D"))
                {
                    // tabProcesso is page 0 unless CarregaTiposProcessos removed it, so either
                    // index lands on tabCaptura.
                    if (this.tabControle.TabPages.Count == 1)
                        this.panelCamposDoc.Parent = this.tabControle.TabPages[0];
                    else
                        this.panelCamposDoc.Parent = this.tabControle.TabPages[1];
                    this.panelCamposDoc.AutoScroll = true;
                    this.panelCamposDoc.Location = new System.Drawing.Point(478, 7);
                    this.panelCamposDoc.Size = new System.Drawing.Size(490, 310);
                    this.tabCaptura.SuspendLayout();
                    this.tabCaptura.Controls.Add(this.panelCamposDoc);
                    this.tabCaptura.ResumeLayout();
                }
                else
                {
                    // TabPages[0] is the process tab here because only the process document tree
                    // calls AddPanel with "P", and that tree exists only while tabProcesso is
                    // kept.
                    this.panelCamposDoc.Parent = this.tabControle.TabPages[0];
                    this.panelCamposDoc.AutoScroll = true;
                    this.panelCamposDoc.Location = new System.Drawing.Point(250, 7);
                    this.panelCamposDoc.Size = new System.Drawing.Size(269, 219);
                    // The final Location, (699, 134), puts the panel right of
                    // trvArvoreDocumentalProcesso, which spans x 420 to 693 at the same height.
                    this.panelCamposDoc.Location = new System.Drawing.Point(699, 134);
                    this.tabProcesso.SuspendLayout();
                    this.tabProcesso.Controls.Add(this.panelCamposDoc);
                    this.tabProcesso.ResumeLayout();
                }

                // BringToFront keeps the panel above the tab's other controls where their bounds
                // overlap.
                this.panelCamposDoc.BringToFront();
                this.panelCamposDoc.Show();
                _auxCntrolDocumento = this.panelCamposDoc;
            }
        }


        /// <summary>
        /// Asks the web service for the next number of the numerator whose button was clicked. The
        /// button's Name equals the field's NOM_CAMPO, so the loop matches that one N entry and
        /// writes the returned number into its read-only box. On a service error, a message is
        /// shown and the box keeps its old text.
        /// </summary>
        private void BtnProximoNumero_Click(object sender, EventArgs e)
        {
            WsMyDocs WS = new WsMyDocs();
            Control currentControl;
            string nomeObjeto = ((Control)sender).Name;
            String novoNumero;
            foreach (KeyValuePair<string, CAMPO> item in ItensFormulario)
            {
                currentControl = this.panelCamposDoc.Controls[item.Value.NOM_CAMPO];
                // Exact type check: only a plain TextBox passes, and the code and name test below
                // narrows it to the clicked numerator.
                if (currentControl.GetType() == typeof(TextBox))
                {
                    if ((item.Value.COD_TIPO_CAMPO == "N")
                        && (item.Value.NOM_CAMPO.Equals(nomeObjeto)))
                    {
                        try
                        {
                            novoNumero = WS.ProximoNumerador(item.Value.COD_CAMPO);
                            (currentControl as TextBox).Text = novoNumero;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empties the numerator box whose Name matches the clicked Limpar button, found the same
        /// way as in BtnProximoNumero_Click.
        /// </summary>
        private void BtnClear_Click(object sender, EventArgs e)
        {
            Control currentControl;
            string nomeObjeto = ((Control)sender).Name;
            foreach (KeyValuePair<string, CAMPO> item in ItensFormulario)
            {
                currentControl = this.panelCamposDoc.Controls[item.Value.NOM_CAMPO];
                if (currentControl.GetType() == typeof(TextBox))
                {
                    if ((item.Value.COD_TIPO_CAMPO == "N")
                        && (item.Value.NOM_CAMPO.Equals(nomeObjeto)))
                        (currentControl as TextBox).Text = String.Empty;
                }
            }
        }

        /// <summary>
        /// Switches a CPF/CNPJ box between the 11-digit mask 999,999,999-99 and the 14-digit mask
        /// 99,999,999/9999-99 while typing, then puts the caret after the last digit. Clearing the
        /// mask first turns the box into plain text, so stripping separators leaves only the
        /// digits; assigning a mask again reformats them.
        /// </summary>
        private void maskTxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            int templateMask = 0;
            MaskedTextBox txt = (MaskedTextBox)sender;
            string str = string.Empty;
            // A Text of 14 characters, the length of a filled 999,999,999-99, means the next digit
            // no longer fits the CPF shape, so the box moves to the CNPJ mask. Eleven digits there
            // take 3 separators, so the caret goes to 11 + 3 = 14.
            if (txt.Text.Length == 14)
            {
                txt.Mask = string.Empty;
                str = txt.Text.Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Trim();
                txt.Mask = "99,999,999/9999-99";
                templateMask = 3;
            }
            else
            {
                txt.Mask = string.Empty;
                str = txt.Text.Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Trim();
                // Up to 11 digits, the CPF mask is used and templateMask counts the separators
                // before the caret: digits 4 to 6 follow one, 7 to 9 two, 10 and 11 three. For 5
                // digits the box reads 123,45 in mask form, and the caret goes to 5 + 1 = 6, just
                // after the 5.
                if (!(str.Length > 11))
                {
                    if ((str.Length >= 4) && !(str.Length > 6))
                        templateMask = 1;
                    else if ((str.Length >= 7) && !(str.Length > 9))
                        templateMask = 2;
                    else if (!(str.Length < 10))
                        templateMask = 3;

                    txt.Mask = "999,999,999-99";
                }
                else if (str.Length > 11)
                {
                    // More than 11 digits keep the CNPJ mask, with a caret offset of 4, the
                    // separator count of a full CNPJ.
                    txt.Mask = "99,999,999/9999-99";
                    templateMask = 4;
                }
            }

            // With no digits, the caret is left where it is.
            if (str.Length > 0)
            {
                txt.SelectionStart = str.Length + templateMask;
                txt.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Validates a masked box when it loses focus; a box holding only separators is skipped.
        /// Validation class cpf, cnpj, cpf_cnpj or ano_mes picks a local Validacao check, a date
        /// field uses isData, and any other class goes to the web service through ValidaCampo. A
        /// failure only shows a message and the entered value is kept; montaArrayCampos checks
        /// again on send.
        /// </summary>
        private void maskTxt_LostFocus(object sender, EventArgs e)
        {
            WsMyDocs WS = new WsMyDocs();
            MaskedTextBox txt = (MaskedTextBox)sender;
            CAMPO campo = ItensFormulario.FirstOrDefault(x => x.Key == txt.Name).Value;
            Boolean isValid = false;
            try
            {
                // Stripping . , - / removes the mask literals, so an untouched mask counts as
                // empty.
                if (string.IsNullOrEmpty(txt.Text.Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Trim()))
                    return;

                if (campo.DSC_CLASSE_VALIDACAO == "cpf")
                {
                    isValid = Validacao.isCPF(txt.Text, true);
                    if (!isValid)
                    {
                        throw new ValidateException(String.Format("O Valor digitado para o campo {0} é inválido.",  campo.DSC_LABEL_CAMPO));
                    }
                }
                else if (campo.DSC_CLASSE_VALIDACAO == "cnpj")
                {
                    isValid = Validacao.isCNPJ(txt.Text, true);
                    if (!isValid)
                    {
                        throw new ValidateException(String.Format("O Valor digitado para o campo {0} é inválido.", campo.DSC_LABEL_CAMPO));
                    }
                }
                else if (campo.DSC_CLASSE_VALIDACAO == "cpf_cnpj")
                {
                    isValid = Validacao.isCPFCNPJ(txt.Text, true);
                    if (!isValid)
                    {
                        throw new ValidateException(String.Format("O Valor digitado para o campo {0} é inválido.", campo.DSC_LABEL_CAMPO));
                    }
                }
                else if (campo.DSC_CLASSE_VALIDACAO == "ano_mes")
                {
                    isValid = Validacao.isAnoMes(txt.Text, true);
                    if (!isValid)
                    {
                        throw new ValidateException(String.Format("O Valor digitado para o campo {0} é inválido.",  campo.DSC_LABEL_CAMPO));
                    }
                }
                else if (campo.COD_TIPO_CAMPO == "D")
                {
                    isValid = Validacao.isData(txt.Text);
                    if (!isValid)
                    {
                        throw new ValidateException(String.Format("O Valor digitado para o campo {0} é inválido.", campo.DSC_LABEL_CAMPO));
                    }
    
                }
                else
                {
                    WS.ValidaCampo(campo.DSC_CLASSE_VALIDACAO, txt.Text, campo.DSC_LABEL_CAMPO);
                }

            }
            catch (ValidateException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion
        #region Métodos que tratam os campos

        /// <summary>
        /// Builds the ComboBox source as key/value pairs: a null-keyed placeholder first, then each
        /// non-null CAMPO_LISTA with COD_LISTA converted to int as its key. A null list yields an
        /// empty source without the placeholder. A COD_LISTA that does not convert makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public BindingList<KeyValuePair<int?, string>> GetComboDataSource(IEnumerable<CAMPO_LISTA> lista)
        {
            // criando a lista que terá os itens da combobox.
            BindingList<KeyValuePair<int?, string>> dataSource = new BindingList<KeyValuePair<int?, string>>();
            // se lista de listas for diferente de nula
            if (lista != null)
            {
                // adiciona na bindingList o item padrão.
                dataSource.Add(new KeyValuePair<int?, string>(null, "-- Selecione --"));
                // faz o foreach para montar a lista de itens que irão no combo.
                foreach (CAMPO_LISTA item in lista)
                {
                    // caso o item for diferente de nulo.
                    if (item != null)
                        // adiciona na BindingList que é a origem dos dados do comboBox.
                        dataSource.Add(new KeyValuePair<int?, string>(Convert.ToInt32(item.COD_LISTA), item.DSC_LISTA));
                }
            }
            // retorna a lista.
            return dataSource;
        }

        /// <summary>
        /// Reads every field control into a Campo list for the upload. With indCamposPreenchido
        /// true, it enforces required fields and runs the same checks as maskTxt_LostFocus,
        /// throwing DataException on the first failure so button1_Click shows the message and
        /// stops. With false, it only collects values. Empty masks become "", currency text is
        /// normalised, and list fields carry both the shown text and the selected code.
        /// </summary>
        public List<Campo> montaArrayCampos(Boolean indCamposPreenchido)
        {
            Control currentControl;
            String valor = String.Empty;
            String codCampoLista = String.Empty;
            List<Campo> campos = new List<Campo>();
            foreach (KeyValuePair<string, CAMPO> item in ItensFormulario)
            {
                // Controls[name] returns the first control with that Name. That is the input
                // itself, because labels are unnamed and numerator buttons are added after their
                // box.
                currentControl = this.panelCamposDoc.Controls[item.Value.NOM_CAMPO];

                // Exact type tests: a field whose found control is a Label or a Button is skipped
                // and adds no Campo.
                if ((currentControl.GetType() != typeof(Label)) && (currentControl.GetType() != typeof(Button)))
                {
                    if (item.Value.COD_TIPO_CAMPO != "L")
                    {
                        // Each branch matches one exact control type, so a custom box is read only
                        // by its own branch.
                        if (currentControl.GetType() == typeof(MaskedTextBox))
                            valor = (currentControl as MaskedTextBox).Text;
                        if (currentControl.GetType() == typeof(TextBox))
                            valor = (currentControl as TextBox).Text;
                        if (currentControl.GetType() == typeof(DecimalTextBox))
                            valor = (currentControl as DecimalTextBox).Text;
                        if (currentControl.GetType() == typeof(CurrencyTextBox))
                            valor = (currentControl as CurrencyTextBox).Text;


                        WsMyDocs WS = new WsMyDocs();
                        CAMPO campo = ItensFormulario.FirstOrDefault(x => x.Key == currentControl.Name).Value;

                        // Underscore, the default prompt character, is also stripped, so a mask
                        // showing only prompts counts as empty. This required check sits outside
                        // the try, so its DataException reaches the caller unchanged.
                        if ((indCamposPreenchido) && (item.Value.IND_OBRIGATORIO == "S") && (string.IsNullOrEmpty(valor.Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Replace("_", "").Trim())))
                        {
                            throw new DataException(String.Format("O campo {0} é obrigatório",  item.Value.DSC_LABEL_CAMPO));
                        }

                        try
                        {
                            Boolean isValid = false;

                            // Validation runs only when a value is present, so an empty optional
                            // field passes. A date field with an empty validation class falls
                            // through to the date check below.
                            if ((indCamposPreenchido) && (campo.DSC_CLASSE_VALIDACAO != "")
                                && (valor.Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Replace("_", "").Trim() != ""))
                            {
                                if (campo.DSC_CLASSE_VALIDACAO == "cpf")
                                {
                                    
                                    isValid = Validacao.isCPF(currentControl.Text, true);
                                    if (!isValid)
                                    {
                                        throw new ValidateException(String.Format("O Valor digitado para o campo {0} é inválido.", campo.DSC_LABEL_CAMPO));
                                    }
                                }
                                else if (campo.DSC_CLASSE_VALIDACAO == "cnpj")
                                {
                                    
                                    isValid = Validacao.isCNPJ(currentControl.Text, true);
                                    if (!isValid)
                                    {
                                        throw new ValidateException(String.Format("O Valor digitado para o campo {0} é inválido.",  campo.DSC_LABEL_CAMPO));
                                    }
                                   
                                }
                                else if (campo.DSC_CLASSE_VALIDACAO == "cpf_cnpj")
                                {
                                    isValid = Validacao.isCPFCNPJ(currentControl.Text, true);
                                    if (!isValid)
                                    {
                                        throw new ValidateException(String.Format("O Valor digitado para o campo {0} é inválido.",  campo.DSC_LABEL_CAMPO));
                                    }
                                }
                                else if (campo.DSC_CLASSE_VALIDACAO == "ano_mes")
                                {
                                    isValid = Validacao.isAnoMes(currentControl.Text, true);
                                    if (!isValid)
                                    {
                                        throw new ValidateException(String.Format("O Valor digitado para o campo {0} é inválido.",  campo.DSC_LABEL_CAMPO));
                                    }
                                }
                                else
                                    WS.ValidaCampo(campo.DSC_CLASSE_VALIDACAO, valor.Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Replace("_", "").Trim(), campo.DSC_LABEL_CAMPO);
                            }

                            else if ((campo.COD_TIPO_CAMPO == "D") && (!string.IsNullOrEmpty(valor.Replace("/", string.Empty).Trim())))
                            {
                                isValid = Validacao.isData(currentControl.Text);
                                if (!isValid)
                                {
                                    throw new ValidateException(String.Format("O Valor digitado para o campo {0} é inválido.", campo.DSC_LABEL_CAMPO));
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            throw new DataException(ex.Message);
                        }
                    }
                    
                    // A required list field needs both a non-placeholder text and a code.
                    if (item.Value.COD_TIPO_CAMPO == "L")
                    {
                        valor = getComboboxText(currentControl) ?? string.Empty;
                        // Nullable ToString returns "" when there is no value, so no selection and
                        // the placeholder both give an empty code and fail the required check.
                        codCampoLista = getComboboxValue(currentControl).ToString();
                        if ((indCamposPreenchido) && (item.Value.IND_OBRIGATORIO == "S") && (string.IsNullOrEmpty(valor.Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Trim()) || String.IsNullOrEmpty(codCampoLista)))
                        {
                            throw new DataException(String.Format("O campo {0} é obrigatório",  item.Value.DSC_LABEL_CAMPO));
                        }
                    }
                    else if (item.Value.COD_TIPO_CAMPO == "D")
                    {
                        if (string.IsNullOrEmpty(valor.Replace("/", string.Empty).Trim()))
                            valor = string.Empty;
                    }
                    else if (item.Value.COD_TIPO_CAMPO == "V")
                    {
                        // Currency text drops its dots and turns the comma into a point, so
                        // 1.234,56 becomes 1234.56.
                        valor = valor.Replace(".", string.Empty).Replace(",", ".");
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(valor.Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Trim()))
                            valor = string.Empty;
                    }

                    //Jogar no array de campos
                    campos.Add(new Campo() { NomCampo = item.Value.NOM_CAMPO, NumOrdem = Int16.Parse(item.Value.NUM_ORDEM), CodTipoCampo = item.Value.COD_TIPO_CAMPO, Valor = valor, DscLabelCampo = item.Value.DSC_LABEL_CAMPO, CodLista = codCampoLista, CodCampo = item.Value.COD_CAMPO });
                    // Clearing valor and codCampoLista keeps the next field from inheriting them
                    // when no type branch assigns a value.
                    valor = string.Empty;
                    codCampoLista = string.Empty;
                }
            }
            return campos;
        }

        /// <summary>
        /// Returns the key of the selected pair, or null when nothing is selected or the
        /// placeholder is. The cast assumes the data source built by GetComboDataSource.
        /// </summary>
        public int? getComboboxValue(Control combo)
        {
            ComboBox cmb = combo as ComboBox;

            object item = cmb.SelectedItem;

            if (item == null)
                return null;

            int? key = ((KeyValuePair<int?, string>)item).Key;

            return key;

        }

        /// <summary>
        /// Returns the shown text of the selection, with the placeholder reduced to "". It returns
        /// null when nothing is selected, and montaArrayCampos turns that into "".
        /// </summary>
        public string getComboboxText(Control combo)
        {
            ComboBox cmb = combo as ComboBox;

            object item = cmb.SelectedItem;

            if (item == null)
                return null;

            string value = ((KeyValuePair<int?, string>)item).Value;

            return value.Replace("-- Selecione --", "");
        }

        #endregion

        #region Métodos do form


        /// <summary>
        /// Send handler: validates the form, stores an Arquivo record, converts the PostScript file
        /// to PDF, uploads it and closes the form. Validation errors raised before arquivo.Add and
        /// a declined confirmation leave the form open and store nothing. Conversion or upload
        /// failures mark the record Cancelado and queue it in ArquivosPendentes; success records it
        /// in ArquivosEnviados.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            String valor = string.Empty;
            // id is a new GUID; it keys the local record that the finally block later updates.
            var id = Guid.NewGuid().ToString();
            Arquivo arquivo = new Arquivo();
            String txtNewFilename = string.Empty;
            string error = string.Empty;
            List<Campo> campos = new List<Campo>();
            Usuario usuario = new Usuario().GetUser();
            bool success = true;
            bool saveArquivo = false;
            Estabelecimento estabelecimento = new Estabelecimento();
            TipoDocumento tipoDocumento = new TipoDocumento();
            TipoProcesso tipoProcesso = new TipoProcesso();
            Boolean indCamposPreenchido = false;
            UploadStatus uploadStatus = UploadStatus.NaoIniciado;
            // Local database holding the Arquivos records and the sent and pending lists written
            // in finally.
            var rover = new RoverPrintDb();

            try
            {
                //Verificar se ja existe o registro na base
                arquivo = rover.Arquivos.FirstOrDefault(x => x.ID == id);
                // When no record with this id exists, this branch gathers and validates input and
                // creates the record; the conversion and upload below run in either case.
                if (arquivo == null)
                {
                    saveArquivo = false;

                    DoWork();

                    // This first pass only decides whether anything was typed: a field counts as
                    // filled when its value keeps something after . , - / are removed. For a list
                    // field, the value is the selected code, which is empty for the placeholder.
                    foreach (KeyValuePair<string, CAMPO> item in ItensFormulario)
                    {
                        Control c = panelCamposDoc.Controls[item.Value.NOM_CAMPO];

                        if (c.GetType() == typeof(Label))
                            continue;

                        if (item.Value.COD_TIPO_CAMPO != "L")
                        {
                            if (c.GetType() == typeof(MaskedTextBox))
                                valor = (c as MaskedTextBox).Text;
                            if (c.GetType() == typeof(TextBox))
                                valor = (c as TextBox).Text;
                            if (c.GetType() == typeof(DecimalTextBox))
                                valor = (c as DecimalTextBox).Text;
                            if (c.GetType() == typeof(CurrencyTextBox))
                                valor = (c as CurrencyTextBox).Text;

                        }
                        else
                        {
                            valor = getComboboxValue(c).ToString();
                        }

                        valor = valor.Replace(".", "").Replace(",", "").Replace("-", "").Replace("/", "").Trim();

                        if (!string.IsNullOrEmpty(valor))
                        {
                            indCamposPreenchido = true;
                        }

                    }

                    var nodeEstab = trvArvoreOrganizacional.SelectedNode;

                    // A folder node has no CodEstabelecimento and is refused like no selection.
                    if(nodeEstab == null || !((ItensArvoreOrganizacional)nodeEstab.Tag).CodEstabelecimento.HasValue)
                    {
                        throw new ArgumentException("Nenhum item da Árvore Organizacional selecionado!");
                    }

                    ItensArvoreOrganizacional estabelecimentoEntity = ((ItensArvoreOrganizacional)this.trvArvoreOrganizacional.SelectedNode.Tag);
                    estabelecimento = new Estabelecimento() { Codigo = estabelecimentoEntity.CodEstabelecimento.Value, Descricao = estabelecimentoEntity.DscItem };

                    //Caso a selecionado a  tabCaptura.
                    if (this.tabControle.SelectedTab == tabControle.TabPages["tabCaptura"])
                    {
                        // Capture tab: the file is sent as a standalone document. A document type
                        // is required only when some field was filled, so an unclassified send may
                        // go out without one.
                        codProcesso = null;
                        if (!codTipoDocumento.HasValue && indCamposPreenchido)
                            throw new ArgumentException("Nenhum tipo de documento da Árvore Documental foi selecionada!");

                        // The selected node may be a folder; the folder's description is then sent
                        // together with the null codTipoDocumento that selecting a folder leaves.
                        var nodeTipoDoc = this.treeView.SelectedNode;

                        if (nodeTipoDoc != null)
                        {
                            ItensArvoreDocumental documento = ((ItensArvoreDocumental)this.treeView.SelectedNode.Tag);
                            tipoDocumento = new TipoDocumento() { Codigo = codTipoDocumento, Descricao = documento.DscItem };
                        }
                    }
                    else //Caso a seleção seja para o filtro de processo
                    {
                        // Process tab: a document type with a code and a selected grid row are
                        // both required.
                        var tipoDocumentoProcesso = this.trvArvoreDocumentalProcesso.SelectedNode;

                        if (tipoDocumentoProcesso == null)
                            throw new ArgumentException("Nenhum tipo de documento selecionado para o processo!");

                        ItensArvoreDocumentalTipoProcesso itemArvDoc = ((ItensArvoreDocumentalTipoProcesso)this.trvArvoreDocumentalProcesso.SelectedNode.Tag);

                        if (!itemArvDoc.CodTipoDocumento.HasValue)
                            throw new ArgumentException("Nenhum tipo de documento selecionado para o processo!");

                        tipoDocumento = new TipoDocumento() { Codigo = itemArvDoc.CodTipoDocumento, Descricao = itemArvDoc.DscTipoDocumento };

                        if (dataGridProcessos.SelectedRows.Count == 0)
                            throw new ArgumentException("Nenhum processo foi selecionado!");

                        // The process code comes from the first cell of the row holding the first
                        // selected cell; CarregarProcessos hides that column, but the cell still
                        // holds the value.
                        codProcesso = Int32.Parse(dataGridProcessos.Rows[dataGridProcessos.SelectedCells[0].RowIndex].Cells[0].Value.ToString());
                        // Forcing the flag on makes montaArrayCampos enforce required fields and
                        // keeps the record from being marked as captured without classification.
                        indCamposPreenchido = true;
                    }

                    // With the flag false, montaArrayCampos collects values without validating, so
                    // an unclassified capture never fails here.
                    campos = montaArrayCampos(indCamposPreenchido);

                    if (!indCamposPreenchido)
                    {

                        var result = MessageBox.Show("Nenhum indexador foi preenchido. Deseja enviar documentos sem classificar?", "Atenção", MessageBoxButtons.YesNo);

                        if (result == DialogResult.No)
                        {
                            // This exception serves only as a signal: its catch below does
                            // nothing, so answering No leaves the form open and stores nothing.
                            throw new InvalidProgramException();
                        }
                    }

                    // tipoProcesso stays the empty instance created above. The record is added to
                    // the local store before conversion, so later failures can be tracked under
                    // id.
                    arquivo = new Lorvedex.Commom.Classes.Arquivo(codProcesso, error, tipoProcesso, tipoDocumento, estabelecimento, false, string.Empty, psFilename, string.Empty);

                    arquivo.ArrayCampos = campos;
                    arquivo.CodigoEstabelecimento = estabelecimento.Codigo;
                    arquivo.ID = id;
                    arquivo.CodigoUsuario = Convert.ToInt32(usuario.COD_USUARIO);
                    arquivo.DataReferencia = DateTime.Now;
                    arquivo.IndCapturarSemClassificar = !indCamposPreenchido;
                    arquivo.Add();                    
                }

                // Ghostscript failures surface here as GhostscriptAPICallException or
                // GhostscriptLibraryNotInstalledException, which are caught below.
                ToPdf(psFilename, out txtNewFilename);

                arquivo.UrlArquivo = txtNewFilename;
                // Status moves to Salvo and then to Enviando, each saved, before the upload
                // starts.
                arquivo.Status = UploadStatus.Salvo;
                arquivo.Update();
                arquivo.Status = UploadStatus.Enviando;
                arquivo.Update();

                // The upload carries the PDF bytes, the field list and, on the process tab,
                // codProcesso. The second argument is true for an unclassified capture.
                WsMyDocs.UploadDocumento(codProcesso, !indCamposPreenchido, tipoProcesso.Codigo, estabelecimento, tipoDocumento,"I", FileToByteArray(txtNewFilename), "PDF", campos);
                // Reached only after the upload returns, so finally records the file as sent with
                // status Concluido.
                saveArquivo = true;
                uploadStatus = UploadStatus.Concluido;

                // The form is disposed before the wait window closes and before the success
                // message appears.
                this.Dispose();
                closeWait();
                
                MessageBox.Show("Documento enviado com sucesso.", "Atenção");
            }
            catch (DataException ex1)
            {
                // On a validation failure, the form stays open and saveArquivo is still false, so
                // finally records nothing.
                MessageBox.Show(ex1.Message, "Atenção");
            }
            catch (InvalidProgramException)
            {
                //Programa de erro nada ocorre apenas deixa o programa continuar
            }
            catch (Ghostscript.NET.GhostscriptAPICallException)
            {
                // PDF conversion failed: the record is marked Cancelado, finally queues it as
                // pending, and the form closes.
                success = false;
                saveArquivo = true;
                uploadStatus = UploadStatus.Cancelado;
                MessageBox.Show("Ocorreu um erro ao gerar o arquivo PDF do documento. \r\nPor favor, tente novamente ou entre em contato com o Administrador do sistema.", "Atenção");

                this.Dispose();
            }
            catch (Ghostscript.NET.GhostscriptLibraryNotInstalledException)
            {
                saveArquivo = true;
                success = false;
                uploadStatus = UploadStatus.Cancelado;
                MessageBox.Show("Esse sistema utiliza o software GhostScript, o qual não foi instalado nesse computador. \r\nPor favor, instale o biblioteca ou entre em contato com o administrador do sistema", "Atenção");

                this.Dispose();
            }
            catch (ArgumentException ex2)
            {
                MessageBox.Show(ex2.Message, "Atenção");
            }
            catch (Exception ex)
            {
                // Any other failure, upload errors included, is handled like a conversion failure.
                success = false;
                saveArquivo = true;
                uploadStatus = UploadStatus.Cancelado;
                MessageBox.Show("Ocorreu um erro ao enviar o documento.", "Atenção");

                this.Dispose();
            }
            finally
            {
                try
                {
                    // Closes the wait window on every path, then records the outcome only when
                    // saveArquivo was set.
                    closeWait();
                    if (saveArquivo)
                    {
                        arquivo.Success = success;

                        arquivo.Status = uploadStatus;
                        if (success)
                        {
                            // The sent or pending list gets an entry built from the record; the
                            // record's Success and Status are then written again and saved.
                            rover.ArquivosEnviados.Add(new ArquivoEnviado(arquivo));
                        }
                        else
                        {
                            rover.ArquivosPendentes.Add(new ArquivoPendente(arquivo));
                        }

                        arquivo.Success = success;
                        arquivo.Status = uploadStatus;
                        arquivo.Update();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Reads the whole PDF into memory for the upload; a missing file throws, and
        /// button1_Click's general catch handles it.
        /// </summary>
        public byte[] FileToByteArray(String filename)
        {
            return File.ReadAllBytes(filename);
        }

        /// <summary>
        /// Converts the PostScript file at psFilename to PDF with Ghostscript's pdfwrite device and
        /// hands back the new path through txtFilename; the return value is always empty. The files
        /// folder under the user's application data is created on first use.
        /// </summary>
        public static string ToPdf(string psFilename, out string txtFilename)
        {
            string appDataFolder = Environment.GetFolderPath(
                Environment.SpecialFolder.ApplicationData);
            string appFolder = Path.Combine(appDataFolder, "valleVex");
            string Files = Path.Combine(appFolder, "files");

            if (!Directory.Exists(Files))
                Directory.CreateDirectory(Files);

            List<string> switches = new List<string>();
            // Each conversion writes a new GUID-named PDF under %AppData%\valleVex\files, so
            // repeated sends never overwrite an earlier PDF.
            txtFilename = Files + "\\" + Guid.NewGuid() + ".pdf";
            // The Ghostscript API treats the first argument as the program name, so this
            // placeholder keeps the real switches from being skipped.
            switches.Add("-empty");
            switches.Add("-dQUIET");
            // -dSAFER limits what the PostScript program may do with files, -dBATCH exits after
            // the input, and -dNOPAUSE and -dNOPROMPT keep Ghostscript from waiting for input.
            switches.Add("-dSAFER");
            switches.Add("-dBATCH");
            switches.Add("-dNOPAUSE");
            switches.Add("-dNOPROMPT");
            switches.Add("-sDEVICE=pdfwrite");
            switches.Add("-sOutputFile=" + txtFilename);
            // -f marks the next argument as the input file.
            switches.Add("-f");
            switches.Add(psFilename);
            // The processor is disposed as soon as StartProcessing returns.
            using (GhostscriptProcessor processor = new GhostscriptProcessor())
            {
                processor.StartProcessing(switches.ToArray(), null);
            }
            return string.Empty;
        }

        /// <summary>
        /// Shows the wait window unless one is already open, so nested calls share one window.
        /// DoEvents lets it paint before the caller blocks on a web service call.
        /// </summary>
        public void DoWork()
        {
            if (wait == null)
            {
                wait = new FormAguarde(this);
                wait.Show();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Closes and forgets the wait window; extra calls return at once.
        /// </summary>
        public void closeWait()
        {
            if (wait == null) return;
            wait.Dispose();
            wait = null;
        }

        /// <summary>
        /// Selecting a document type loads its fields and redraws the document-tab panel. Folders
        /// have no CodTipoDocumento; for them the panel and the fields are emptied.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // AddPanel stacks controls from altura, so it is reset before the panel is
                // rebuilt.
                altura = 0;
                ItensArvoreDocumental itensArvoreDocumental = (this.treeView.SelectedNode.Tag as ItensArvoreDocumental);
                if (!itensArvoreDocumental.CodTipoDocumento.HasValue)
                {
                    this.treeView.SelectedNode.ForeColor = Color.Black;
                    panelCamposDoc.Controls.Clear();
                    ItensFormulario = new Dictionary<string, CAMPO>();
                    codTipoDocumento = null;
                    return;
                }

                // Only the previously chosen node's colour is reset; the new node is stored for
                // the next selection.
                if (selectedNode != null)
                    selectedNode.ForeColor = Color.Black;

                this.treeView.SelectedNode.SelectedImageIndex = 1;
                selectedNode = this.treeView.SelectedNode;
                this.treeView.SelectedNode.ForeColor = Color.Black;

                if (itensArvoreDocumental.CodTipoDocumento.HasValue)
                {
                    this.treeView.SelectedNode.ImageIndex = 1;
                    panelCamposDoc.Controls.Clear();
                    ItensFormulario = new Dictionary<string, CAMPO>();
                    codTipoDocumento = itensArvoreDocumental.CodTipoDocumento;
                    // ItensFormulario was just replaced, so the origin filtering in
                    // CarregaCamposDocumento finds nothing to remove here.
                    CarregaCamposDocumento();
                    AddPanel("D");
                    // Choosing a document on this tab clears any process choice.
                    codProcesso = null;
                }
                else
                    codTipoProcesso = 0;
            }
            catch
            {
                // On any load error, the panel, the fields and the document type are cleared, so a
                // send sees no document type.
                panelCamposDoc.Controls.Clear();
                ItensFormulario = new Dictionary<string, CAMPO>();
                codTipoDocumento = null;
                MessageBox.Show("Ocorreu um erro ao carregar os campos do documento.", "Atenção");
            }
            
        }

        /// <summary>
        /// Selecting a process-type leaf loads its fields into a fresh dictionary, fills
        /// trvArvoreDocumentalProcesso with the document types it allows, and refreshes the process
        /// grid. The field panel is drawn only when a document type is picked in that tree. A
        /// folder clears the fields, the panel and the document list and leaves the grid unchanged.
        /// Any error is swallowed.
        /// </summary>
        private void trvTiposProcesso_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {

                var ws = new WsMyDocs();
                altura = 0;
                ItensArvoreTipoProcesso itensArvoreTipoProcesso = (this.trvTiposProcesso.SelectedNode.Tag as ItensArvoreTipoProcesso);

                if (!itensArvoreTipoProcesso.IndFolha)
                {
                    this.trvTiposProcesso.SelectedNode.ForeColor = Color.Black;
                    panelCamposDoc.Controls.Clear();
                    ItensFormulario = new Dictionary<string, CAMPO>();
                    this.trvArvoreDocumentalProcesso.Nodes.Clear();
                    return;
                }

                if (selectedNode != null)
                    selectedNode.ForeColor = Color.Black;

                this.trvTiposProcesso.SelectedNode.SelectedImageIndex = 1;
                selectedNode = this.treeView.SelectedNode;
                this.trvTiposProcesso.SelectedNode.ForeColor = Color.Black;

                if (itensArvoreTipoProcesso.IndFolha)
                {
                    this.trvTiposProcesso.SelectedNode.ImageIndex = 1;
                    panelCamposDoc.Controls.Clear();
                    ItensFormulario = new Dictionary<string, CAMPO>();
                    // Stored for trvArvoreDocumentalProcesso_AfterSelect, which reads
                    // codTipoProcesso.Value.
                    codTipoProcesso = itensArvoreTipoProcesso.CodTipoProcesso;
                    CarregaCamposTipoProcesso();
                    ArvoreDocumentalTipoProcesso arvoreDocumentalTipoProcesso = ws.ConsultarArvoreDocumentalTipoProcesso(itensArvoreTipoProcesso.CodTipoProcesso);

                    CarregaArvoreDocumentalTipoProcesso(arvoreDocumentalTipoProcesso.TiposDocumentos);

                    codProcesso = null;
                }
                else
                {
                    codTipoProcesso = null;
                    codProcesso = null;
                }

                // Reloads the grid for the new type and the selected establishment; it changes
                // nothing unless the process tab is active.
                CarregarProcessos();
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// Clears leftover items once a combo's data source is removed.
        /// </summary>
        private void cmb_DataSourceChanged(object sender, EventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;

            if (cmb.DataSource == null)
                cmb.Items.Clear();
        }

        /// <summary>
        /// Closes the form without sending.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// Restores and activates the form when it first appears.
        /// </summary>
        private void FormDocumento_Shown(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
            this.Activate();
        }

        /// <summary>
        /// Establishment selection: a leaf reloads the process grid. A folder, when only one
        /// establishment exists, moves the selection back to that establishment; this raises
        /// AfterSelect again and loads its processes.
        /// </summary>
        private void trvArvoreOrganizacional_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Resets the tree's own colours; the highlight set on an auto-selected node stays on
            // that node.
            this.trvArvoreOrganizacional.BackColor = System.Drawing.Color.White;
            this.trvArvoreOrganizacional.ForeColor = System.Drawing.Color.Black;
            ItensArvoreOrganizacional itensArvoreOrganizacional = (this.trvArvoreOrganizacional.SelectedNode.Tag as ItensArvoreOrganizacional);
            if (!itensArvoreOrganizacional.CodEstabelecimento.HasValue)
            {
                if (_contEstebelecimento == 1)
                {
                    this.trvArvoreOrganizacional.SelectedNode = _dscItem;
                    this.trvArvoreOrganizacional.SelectedNode.BackColor = System.Drawing.Color.CornflowerBlue;
                    this.trvArvoreOrganizacional.SelectedNode.ForeColor = System.Drawing.Color.White;
                }
            }
            else
                CarregarProcessos();
        }

        /// <summary>
        /// Carrega os campos de acordo com o tipo de documento selecionado.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trvArvoreDocumentalProcesso_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Reset so that AddPanel stacks the process-tab fields from the top.
            altura = 0;
            ItensArvoreDocumentalTipoProcesso itensArvoreDocumentalTipoProcesso = (this.trvArvoreDocumentalProcesso.SelectedNode.Tag as ItensArvoreDocumentalTipoProcesso);
            
            WsMyDocs ws = new WsMyDocs();
            codTipoDocumento = itensArvoreDocumentalTipoProcesso.CodTipoDocumento;
            // Asks whether this document type, within the current process type, uses index fields;
            // trvTiposProcesso_AfterSelect sets codTipoProcesso before it fills this tree.
            TipoDocumentoEntity tp = ws.ConsultarTipoDocumento(codTipoProcesso.Value, codTipoDocumento.Value);

            if(tp.TipoDocumento.IndUtilizarIndexadores)
            {
                // Adds the document's fields beside the process-type fields already loaded, after
                // dropping those of origin "D" or null.
                CarregaCamposDocumento();
            } else {
                // Without index fields, only entries of null origin are dropped, so the
                // process-type fields remain.
                IList<String> itensExcluir1 = ItensFormulario.Where(x => x.Value.COD_ORIGEM == null).ToList().Select(x => x.Key).ToList();
                foreach (string item in itensExcluir1)
                {
                    ItensFormulario.Remove(item);
                }
            }

            // Process-tab layout: 245 px controls in the panel to the right of the document list.
            AddPanel("P");
        }

        /// <summary>
        /// Each key release rebuilds the document tree from the user's data with the new filter,
        /// then prunes folders left without documents.
        /// </summary>
        private void textFilter_KeyUp(object sender, KeyEventArgs e)
        {
            CarregaArvoreDocumental(new Usuario().GetUser().ArvoreDocumental.ArvoreDocumental);
            Clear(this.treeView);
        }

        /// <summary>
        /// Each key release rebuilds the process-type tree with the new filter, then prunes folders
        /// left without leaves.
        /// </summary>
        private void textFilterTipoProcesso_KeyUp(object sender, KeyEventArgs e)
        {
            CarregaTiposProcessos(new Usuario().GetUser().ArvoreTipoProcesso.TiposProcessos);
            Clear(this.trvTiposProcesso);
        }

        /// <summary>
        /// Removes top-level folders (image index 0) that end up with no documents beneath them. A
        /// folder with children is pruned through ClearRecursive and is removed too if nothing is
        /// left in it. When a null node is met, the pass starts over.
        /// </summary>
        private void Clear(HierarchyTreeView tree)
        {
            bool retry = true;

            while (retry)
            {
                retry = false;
                foreach (TreeNode tn in tree.Nodes)
                {
                    if (tn == null)
                    {
                        retry = true;
                        break;
                    }
                    if (tn.ImageIndex == 0)
                    {
                        if (tn.GetNodeCount(false) == 0)
                            tree.Nodes.Remove(tn);
                        else
                        {
                            if (ClearRecursive(tn.Nodes, tn))
                                tree.Nodes.Remove(tn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes empty folders below nodePai, depth first, and reports whether nodePai is left
        /// with no children. For a folder A holding only an empty folder B, B is removed, A then
        /// has no children and the call returns true, so the caller removes A as well.
        /// </summary>
        private bool ClearRecursive(TreeNodeCollection treeNode, TreeNode nodePai)
        {
            bool retry = true;

            while (retry)
            {
                retry = false;
                foreach (TreeNode tn in treeNode)
                {
                    if (tn == null)
                    {
                        retry = true;
                        break;
                    }
                    if (tn.ImageIndex == 0)
                    {
                        if (tn.GetNodeCount(false) == 0)
                            nodePai.Nodes.Remove(tn);
                        else
                        {
                            if (ClearRecursive(tn.Nodes, tn))
                                nodePai.Nodes.Remove(tn);
                        }
                    }
                }
            }

            // A folder still holding any document leaf returns false and is kept.
            return nodePai.Nodes.Count == 0;
        }

        /// <summary>
        /// Fills dataGridProcessos with the processes of the selected process type at the selected
        /// establishment. It queries only when a process-type leaf and an establishment leaf are
        /// both selected and tabProcesso is the active tab; otherwise the grid keeps its rows.
        /// </summary>
        private void CarregarProcessos()
        {
            //Carregar tabela de Processos para serem exibidos
            int? codTipoProcesso = null;
            // The codTipoProcesso just above is a local that hides the property of the same name,
            // so this method leaves the form's state unchanged.
            int? codEstabelecimento = null;
            WsMyDocs ws = new WsMyDocs();
            if (this.trvTiposProcesso.SelectedNode != null)
            {
                ItensArvoreTipoProcesso tipoProcesso = (this.trvTiposProcesso.SelectedNode.Tag as ItensArvoreTipoProcesso);
                if (tipoProcesso.IndFolha)
                    codTipoProcesso = tipoProcesso.CodTipoProcesso;
                else
                    codTipoProcesso = null;
            }
            if(this.trvArvoreOrganizacional.SelectedNode != null)
            {
                ItensArvoreOrganizacional estabelecimentoProcesso = (this.trvArvoreOrganizacional.SelectedNode.Tag as ItensArvoreOrganizacional);
                codEstabelecimento = estabelecimentoProcesso.CodEstabelecimento;
            }

            if (codTipoProcesso.HasValue && codEstabelecimento.HasValue && this.tabControle.SelectedTab == this.tabControle.TabPages["tabProcesso"])
            {
                ConsultarProcessos consultarProcessos = ws.ConsultarProcessos(codTipoProcesso.Value, codEstabelecimento.Value);

                this.dataGridProcessos.DataSource = consultarProcessos.Processos;

                // Columns are addressed by position. Column 0, hidden here, supplies the process
                // code that button1_Click reads.
                this.dataGridProcessos.Columns[0].Visible = false;
                this.dataGridProcessos.Columns[1].Visible = false;
                this.dataGridProcessos.Columns[2].Visible = false;
                this.dataGridProcessos.Columns[3].HeaderText = "Indexadores";
                this.dataGridProcessos.Columns[4].Visible = false;
                this.dataGridProcessos.Columns[5].HeaderText = "Situação";
                this.dataGridProcessos.Columns[6].HeaderText = "Qtd. Documentos";
                this.dataGridProcessos.Columns[6].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                this.dataGridProcessos.Columns[3].Width = 283;
                this.dataGridProcessos.Columns[5].Width = 100;
                this.dataGridProcessos.Columns[6].Width = 120;
            }

        }

        /// <summary>
        /// Rebuilds the organizational tree from the cached list with the new filter, which may
        /// auto-select a lone establishment, then prunes empty folders.
        /// </summary>
        private void textFilterArvOrganizacional_KeyUp(object sender, KeyEventArgs e)
        {
            CarregaArvoreOrganizacional();
            Clear(this.trvArvoreOrganizacional);
        }

        /// <summary>
        /// Disposes the designer container and its components, such as imageList1, before the base
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        //Required designer variable.
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        /// <summary>
        /// Image 0 is the folder icon and image 1 the document icon; the tree builders set these
        /// indexes and Clear uses 0 to recognise folders.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        private HierarchyTreeView trvArvoreOrganizacional;
        /// <summary>
        /// tabProcesso is added before tabCaptura, so it is page 0 unless it has been removed.
        /// </summary>
        private System.Windows.Forms.TabControl tabControle;
        private System.Windows.Forms.TabPage tabCaptura;
        private System.Windows.Forms.TabPage tabProcesso;
        private HierarchyTreeView treeView;
        private System.Windows.Forms.TextBox textFilter;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Host of the dynamic field controls; AddPanel moves it between tabCaptura and
        /// tabProcesso.
        /// </summary>
        private System.Windows.Forms.Panel panelCamposDoc;
        private HierarchyTreeView trvTiposProcesso;
        private System.Windows.Forms.TextBox textFilterArvoreProcesso;
        private System.Windows.Forms.Label label2;
        private HierarchyTreeView trvArvoreDocumentalProcesso;
        /// <summary>
        /// Read-only grid with single full-row selection; button1_Click takes the process code from
        /// the selected row.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridProcessos;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textFilterArvOrganizacional;
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDocumento));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.trvArvoreOrganizacional = new Lorvedex.CustomControls.HierarchyTreeView();
            this.tabControle = new System.Windows.Forms.TabControl();
            this.tabProcesso = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.trvArvoreDocumentalProcesso = new Lorvedex.CustomControls.HierarchyTreeView();
            this.dataGridProcessos = new System.Windows.Forms.DataGridView();
            this.trvTiposProcesso = new Lorvedex.CustomControls.HierarchyTreeView();
            this.textFilterArvoreProcesso = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tabCaptura = new System.Windows.Forms.TabPage();
            this.panelCamposDoc = new System.Windows.Forms.Panel();
            this.treeView = new Lorvedex.CustomControls.HierarchyTreeView();
            this.textFilter = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textFilterArvOrganizacional = new System.Windows.Forms.TextBox();
            this.tabControle.SuspendLayout();
            this.tabProcesso.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridProcessos)).BeginInit();
            this.tabCaptura.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(35)))), ((int)(((byte)(103)))));
            this.label1.Location = new System.Drawing.Point(12, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Árvore Organizacional";
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(35)))), ((int)(((byte)(103)))));
            this.button1.Location = new System.Drawing.Point(15, 635);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(115, 25);
            this.button1.TabIndex = 11;
            this.button1.Text = "Enviar";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(35)))), ((int)(((byte)(103)))));
            this.button2.Location = new System.Drawing.Point(163, 635);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(119, 25);
            this.button2.TabIndex = 12;
            this.button2.Text = "Cancelar";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder2.png");
            this.imageList1.Images.SetKeyName(1, "paper.png");
            // 
            // trvArvoreOrganizacional
            // 
            this.trvArvoreOrganizacional.ImageIndex = 0;
            this.trvArvoreOrganizacional.ImageList = this.imageList1;
            this.trvArvoreOrganizacional.Location = new System.Drawing.Point(14, 51);
            this.trvArvoreOrganizacional.Name = "trvArvoreOrganizacional";
            this.trvArvoreOrganizacional.SelectedImageIndex = 0;
            this.trvArvoreOrganizacional.Size = new System.Drawing.Size(982, 186);
            this.trvArvoreOrganizacional.TabIndex = 14;
            this.trvArvoreOrganizacional.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvArvoreOrganizacional_AfterSelect);
            // 
            // tabControle
            // 
            this.tabControle.Controls.Add(this.tabProcesso);
            this.tabControle.Controls.Add(this.tabCaptura);
            this.tabControle.Location = new System.Drawing.Point(14, 243);
            this.tabControle.Name = "tabControle";
            this.tabControle.SelectedIndex = 0;
            this.tabControle.Size = new System.Drawing.Size(982, 386);
            this.tabControle.TabIndex = 16;
            // 
            // tabProcesso
            // 
            this.tabProcesso.Controls.Add(this.label4);
            this.tabProcesso.Controls.Add(this.label3);
            this.tabProcesso.Controls.Add(this.trvArvoreDocumentalProcesso);
            this.tabProcesso.Controls.Add(this.dataGridProcessos);
            this.tabProcesso.Controls.Add(this.trvTiposProcesso);
            this.tabProcesso.Controls.Add(this.textFilterArvoreProcesso);
            this.tabProcesso.Controls.Add(this.label2);
            this.tabProcesso.Location = new System.Drawing.Point(4, 23);
            this.tabProcesso.Name = "tabProcesso";
            this.tabProcesso.Padding = new System.Windows.Forms.Padding(3);
            this.tabProcesso.Size = new System.Drawing.Size(974, 359);
            this.tabProcesso.TabIndex = 1;
            this.tabProcesso.Text = "Documentos Processo";
            this.tabProcesso.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(35)))), ((int)(((byte)(103)))));
            this.label4.Location = new System.Drawing.Point(417, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 14);
            this.label4.TabIndex = 26;
            this.label4.Text = "Processos";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(35)))), ((int)(((byte)(103)))));
            this.label3.Location = new System.Drawing.Point(420, 118);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 14);
            this.label3.TabIndex = 25;
            this.label3.Text = "Árvore Documental";
            // 
            // trvArvoreDocumentalProcesso
            // 
            this.trvArvoreDocumentalProcesso.Location = new System.Drawing.Point(420, 134);
            this.trvArvoreDocumentalProcesso.Name = "trvArvoreDocumentalProcesso";
            this.trvArvoreDocumentalProcesso.Size = new System.Drawing.Size(273, 219);
            this.trvArvoreDocumentalProcesso.TabIndex = 23;
            this.trvArvoreDocumentalProcesso.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvArvoreDocumentalProcesso_AfterSelect);
            // 
            // dataGridProcessos
            // 
            this.dataGridProcessos.AllowUserToAddRows = false;
            this.dataGridProcessos.AllowUserToDeleteRows = false;
            this.dataGridProcessos.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            this.dataGridProcessos.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridProcessos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(35)))), ((int)(((byte)(103)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridProcessos.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridProcessos.Location = new System.Drawing.Point(420, 20);
            this.dataGridProcessos.MultiSelect = false;
            this.dataGridProcessos.Name = "dataGridProcessos";
            this.dataGridProcessos.ReadOnly = true;
            this.dataGridProcessos.RowHeadersWidth = 26;
            this.dataGridProcessos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridProcessos.Size = new System.Drawing.Size(548, 92);
            this.dataGridProcessos.TabIndex = 22;
            // 
            // trvTiposProcesso
            // 
            this.trvTiposProcesso.ImageIndex = 0;
            this.trvTiposProcesso.ImageList = this.imageList1;
            this.trvTiposProcesso.Location = new System.Drawing.Point(6, 42);
            this.trvTiposProcesso.Name = "trvTiposProcesso";
            this.trvTiposProcesso.SelectedImageIndex = 0;
            this.trvTiposProcesso.Size = new System.Drawing.Size(408, 311);
            this.trvTiposProcesso.TabIndex = 20;
            this.trvTiposProcesso.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvTiposProcesso_AfterSelect);
            // 
            // textFilterArvoreProcesso
            // 
            this.textFilterArvoreProcesso.Location = new System.Drawing.Point(6, 20);
            this.textFilterArvoreProcesso.Name = "textFilterArvoreProcesso";
            this.textFilterArvoreProcesso.Size = new System.Drawing.Size(408, 20);
            this.textFilterArvoreProcesso.TabIndex = 21;
            this.textFilterArvoreProcesso.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textFilterTipoProcesso_KeyUp);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(35)))), ((int)(((byte)(103)))));
            this.label2.Location = new System.Drawing.Point(6, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(111, 14);
            this.label2.TabIndex = 19;
            this.label2.Text = "Tipos de Processo";
            // 
            // tabCaptura
            // 
            this.tabCaptura.Controls.Add(this.panelCamposDoc);
            this.tabCaptura.Controls.Add(this.treeView);
            this.tabCaptura.Controls.Add(this.textFilter);
            this.tabCaptura.Controls.Add(this.label5);
            this.tabCaptura.Location = new System.Drawing.Point(4, 23);
            this.tabCaptura.Name = "tabCaptura";
            this.tabCaptura.Padding = new System.Windows.Forms.Padding(3);
            this.tabCaptura.Size = new System.Drawing.Size(974, 359);
            this.tabCaptura.TabIndex = 0;
            this.tabCaptura.Text = "Documentos";
            this.tabCaptura.UseVisualStyleBackColor = true;
            // 
            // panelCamposDoc
            // 
            this.panelCamposDoc.AutoScroll = true;
            this.panelCamposDoc.Location = new System.Drawing.Point(478, 7);
            this.panelCamposDoc.Name = "panelCamposDoc";
            this.panelCamposDoc.Size = new System.Drawing.Size(490, 324);
            this.panelCamposDoc.TabIndex = 19;
            // 
            // treeView
            // 
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.imageList1;
            this.treeView.Location = new System.Drawing.Point(6, 42);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = 0;
            this.treeView.Size = new System.Drawing.Size(466, 275);
            this.treeView.TabIndex = 17;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // textFilter
            // 
            this.textFilter.Location = new System.Drawing.Point(6, 20);
            this.textFilter.Name = "textFilter";
            this.textFilter.Size = new System.Drawing.Size(466, 20);
            this.textFilter.TabIndex = 18;
            this.textFilter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textFilter_KeyUp);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(35)))), ((int)(((byte)(103)))));
            this.label5.Location = new System.Drawing.Point(3, 7);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(113, 14);
            this.label5.TabIndex = 16;
            this.label5.Text = "Árvore Documental";
            // 
            // textFilterArvOrganizacional
            // 
            this.textFilterArvOrganizacional.Location = new System.Drawing.Point(14, 25);
            this.textFilterArvOrganizacional.Name = "textFilterArvOrganizacional";
            this.textFilterArvOrganizacional.Size = new System.Drawing.Size(417, 20);
            this.textFilterArvOrganizacional.TabIndex = 17;
            this.textFilterArvOrganizacional.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textFilterArvOrganizacional_KeyUp);
            // 
            // FormDocumento
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 678);
            this.Controls.Add(this.textFilterArvOrganizacional);
            this.Controls.Add(this.tabControle);
            this.Controls.Add(this.trvArvoreOrganizacional);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(35)))), ((int)(((byte)(103)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormDocumento";
            this.Text = "Impressora 2Safe - Envio de Documentos";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.FormDocumento_Shown);
            this.tabControle.ResumeLayout(false);
            this.tabProcesso.ResumeLayout(false);
            this.tabProcesso.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridProcessos)).EndInit();
            this.tabCaptura.ResumeLayout(false);
            this.tabCaptura.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
