/*
 * Lists received files. The grid binds to a view model whose Arquivos collection is rebuilt
 * whenever a .json file in the per-user valleVex Data folder changes. The grid is sorted
 * descending on its fifth column when the view is built. A button asks for confirmation and then
 * deletes all records of type Receive, blocking until the deletion ends.
 */
using System.Windows;
using Lorvedex.Commom;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Enums;
using Lorvedex.Commom.Model.Db;
using ZalvoRia.Model;
using ZalvoRia.ViewModel;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Lorvedex.VirtualPrinter;

namespace ZalvoRia.View.ItemEnviado
{
    /// <summary>
    /// Interaction logic for Index.xaml
    /// </summary>
    public partial class Index : System.Windows.Controls.UserControl
    {
        private readonly ItemEnviadoViewModel model;
        /// <summary>
        /// Held in a field so the watcher stays referenced for as long as the view exists.
        /// </summary>
        private FileSystemWatcher m_Watcher;
        public Index()
        {          
            

            try
            {
                InitializeComponent();
                model = new ItemEnviadoViewModel();
                this.DataContext = model;


                m_Watcher = new FileSystemWatcher();
                var dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var roverpath = Path.Combine(dir, "valleVex");
                var path = Path.Combine(roverpath, "Data");

                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                m_Watcher.Path = path;
                m_Watcher.Filter = "*.json";
                // Only Changed is subscribed below, so renames or deletions alone do not refresh
                // the list.
                m_Watcher.NotifyFilter = NotifyFilters.LastAccess | NotifyFilters.LastWrite
                                                                              | NotifyFilters.FileName | NotifyFilters.DirectoryName;
                m_Watcher.EnableRaisingEvents = true;
                m_Watcher.Changed += OnChanged;

                // Index 4 is the fifth column. If the grid has fewer columns, SortDataGrid
                // swallows the error and leaves the grid unsorted.
                this.gridRecebimentos.SortDataGrid(4, ListSortDirection.Descending);
            }
            catch (Exception ex)
            {
                IO.Log(ex.Message);
            }

            

        }

        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            // A fresh view model is built only to read its collection, which replaces the
            // collection on the bound model.
            model.Arquivos = new ItemEnviadoViewModel().Arquivos;

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            var result = true;

            var msgbox = MessageBox.Show("Limpar registros", "Confirma a limpeza dos registros ?", MessageBoxButton.YesNo);

            result = (msgbox == MessageBoxResult.Yes);

            if (result)
            {

                Arquivo arquivo = new Arquivo();

                var error = false;
                try
                {
                    // Wait blocks the UI thread until the deletion ends. Any exception from it
                    // only sets the error flag, which selects the partial-failure message.
                    var task = arquivo.DeleteAllAsync(TipoArquivo.Receive);

                    task.Wait();
                }
                catch (Exception ex)
                {
                    error = true;
                }

                if (error)
                    MessageBox.Show("Limpeza concluída.", "Alguns registros não puderam ser excluidos");
                else
                    MessageBox.Show("Limpeza concluída.", "Todos os registros foram excluidos com sucesso");
            }
        }
    }
}
