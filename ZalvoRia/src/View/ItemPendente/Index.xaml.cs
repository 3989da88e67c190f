/*
 * Lists pending files waiting to be sent and reloads them whenever a .json file in the per-user
 * valleVex Data folder changes. One button uploads documents through FileUpload. Another button
 * asks for confirmation and then deletes all records of type Send. Both buttons wait synchronously
 * and report failure only through the message they show. The grid is re-sorted descending on its
 * fifth column when the view is built, on source updates and on DataContext changes.
 */
using Lorvedex.Commom;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Enums;
using Lorvedex.Commom.Model.Db;
using Lorvedex.VirtualPrinter;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZalvoRia.Model;
using ZalvoRia.ViewModel;

namespace ZalvoRia.View.ItemPendente
{
    /// <summary>
    /// Interaction logic for Index.xaml
    /// </summary>
    public partial class Index : System.Windows.Controls.UserControl
    {
        private FileSystemWatcher m_Watcher;
        private ItemPendenteViewModel model;

        public Index()
        {
            try
            {
                InitializeComponent();
                model = new ItemPendenteViewModel();
                this.DataContext = model;

                // Uses the same folder, filter and event as the sent-items view, so both lists
                // refresh on the same file changes.
                m_Watcher = new FileSystemWatcher();
                var dir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var roverpath = Path.Combine(dir, "valleVex");
                var path = Path.Combine(roverpath, "Data");

                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                m_Watcher.Path = path;
                m_Watcher.Filter = "*.json";
                m_Watcher.NotifyFilter = NotifyFilters.LastAccess | NotifyFilters.LastWrite
                                                                              | NotifyFilters.FileName | NotifyFilters.DirectoryName;
                m_Watcher.EnableRaisingEvents = true;
                m_Watcher.Changed += OnChanged;

                this.gridPendentes.SortDataGrid(4, ListSortDirection.Descending);
            }
            catch (Exception ex)
            {

                IO.Log(ex.Message);
            }
        
           

        }

        


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Assigns a collection from a separate view model instance. It is not the instance set
            // as DataContext, whose Arquivos the watcher later replaces.
            gridPendentes.ItemsSource = GetArquivosPendentes();
        }

        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            // Rebuilds the pending list from a new view model and swaps it into the bound model.
            model.Arquivos = new ItemPendenteViewModel().Arquivos;

        }

        private ObservableCollection<Arquivo> GetArquivosPendentes()
        {
            return new ItemPendenteViewModel().Arquivos;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

            FileUpload fileUpload = new FileUpload();

            // This flag is set to true when the upload fails.
            var result = false;

            try
            {
                // Wait blocks the UI thread until the upload task ends. Any exception it raises
                // sets the flag and selects the partial-failure message.
                var task = fileUpload.UploadAsync();

                task.Wait();
            }
            catch (Exception ex)
            {
                result = true;
            }

            if (result)
                MessageBox.Show("Sincronização concluída.", "Alguns documentos não puderam ser enviados");
            else
                MessageBox.Show("Sincronização concluída.", "Todos os documentos foram enviados com sucesso");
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
                    // Send is the record type cleared from this pending view, while the sent-items
                    // view clears Receive.
                    var task = arquivo.DeleteAllAsync(TipoArquivo.Send);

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

        private void gridPendentes_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Re-applies the descending sort on the fifth column after the bound data is updated.
            this.gridPendentes.SortDataGrid(4, ListSortDirection.Descending);
        }

        private void gridPendentes_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Applies the same sort again whenever a new DataContext arrives.
            this.gridPendentes.SortDataGrid(4, ListSortDirection.Descending);
        }
    }
}
