/*
 * Backs the pending-files view. The constructor loads the user, fixes the header label once and
 * loads the files not yet sent. DeleteFileCommand removes a pending record by id from a
 * RoverPrintDb context unless that record is uploading, and it is offered only while the loaded
 * list is non-empty.
 */
namespace ZalvoRia.ViewModel
{
    using System;
    using System.Linq;
    using System.IO;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using System.ComponentModel;

    using Lorvedex.Commom.Classes;
    using Lorvedex.Commom.Enums;

    using System.Windows.Threading;
    using System.Timers;


    using ZalvoRia.Model;

    using Lorvedex.Commom.Database;

    public class ItemPendenteViewModel : INotifyPropertyChanged
    {
        #region Variáveis
        private ObservableCollection<Arquivo> _arquivos { get; set; }

        #endregion

        #region Propriedades

        public string HeaderEstabelecimento { get; set; }

        public RelayCommand deleteCommand { get; set;}

        public RelayCommand DeleteFileCommand
        {
            get
            {
                // Each read builds a new RelayCommand and stores it in deleteCommand, replacing
                // whatever the setter or an earlier read put there; the command parameter's
                // ToString gives the record id.
                deleteCommand = new RelayCommand(param =>
                    this.DeleteFile(param.ToString()),
                    this.CanDeleteFile
                );

                return deleteCommand;
            }

            set
            {
                deleteCommand = value;
            }
        }

        private void DeleteFile(string id)
        {

            RoverPrintDb context = new RoverPrintDb();

            // FirstOrDefault yields null for an unknown id; the resulting NullReferenceException
            // on the status check is caught, so that id does nothing.
            ArquivoPendente arquivo = context.ArquivosPendentes.FirstOrDefault(x => x.ID == id);
            try
            {
                // Records with status Enviando are left in place, so a file mid-upload is not
                // removed.
                if (arquivo.Status != UploadStatus.Enviando)
                    context.ArquivosPendentes.Remove(arquivo);

            }
            catch (NullReferenceException) { }
        }

        private bool CanDeleteFile()
        {
            // Checks only that files are loaded, not that the given id is among them.
            return Arquivos != null && Arquivos.Count > 0;
        }

        public ObservableCollection<Arquivo> Arquivos

        {
            get
            {
                return _arquivos;
            }

            set
            {
                _arquivos = value;
                OnPropertyChanged("Arquivos");
            }
        }

        public Usuario user { get; set; }
        #endregion

        #region Eventos
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Construtor

        public ItemPendenteViewModel()
        {
            try
            {
                user = new Usuario().GetUser() ?? new Usuario();

                // The header is resolved once here, so later changes to user do not update it and
                // no PropertyChanged is raised for it.
                if (user != null && !string.IsNullOrEmpty(user.DSC_LABEL_ESTABELECIMENTO))
                    HeaderEstabelecimento = user.DSC_LABEL_ESTABELECIMENTO;
                else
                    HeaderEstabelecimento = "Estabelecimento";

                _arquivos = new Arquivo().GetArquivosNaoEnviados();
            }
            catch
            {
                // On any failure the header takes the fixed label and the list an empty
                // collection.
                HeaderEstabelecimento = "Estabelecimento";
                _arquivos = new ObservableCollection<Arquivo>();
            }
        }
        #endregion

        #region Metodos

        public ObservableCollection<Arquivo> GetItensPendentes()
        {
            string json = System.IO.File.ReadAllText(Arquivo.NomeArquivo);
            // The result comes from GetCurrentFiles, not from GetArquivosNaoEnviados as in the
            // constructor.
            return new Arquivo().GetCurrentFiles();
        }

        #endregion

        public void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
