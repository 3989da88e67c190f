/*
 * Exposes the already-sent files and the current user to a bound view. The constructor loads both
 * once, Arquivos raises PropertyChanged whenever it is replaced, and HeaderEstabelecimento is
 * recomputed from the user on every read.
 */
namespace ZalvoRia.ViewModel
{
    using System.Collections.ObjectModel;

    using System.ComponentModel;

    using Lorvedex.Commom.Classes;

    public class ItemEnviadoViewModel : INotifyPropertyChanged
    {
        #region Variáveis
        private ObservableCollection<Arquivo> _arquivos { get; set; }
        #endregion

        #region Propriedades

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

        public string HeaderEstabelecimento
        {
            get
            {
                // Falls back to the fixed label when user is null, which happens if GetUser threw
                // in the constructor, or when the user's label is null or empty.
                if (user != null && !string.IsNullOrEmpty(user.DSC_LABEL_ESTABELECIMENTO))
                    return user.DSC_LABEL_ESTABELECIMENTO;
                else
                    return "Estabelecimento";
            }
        }
        #endregion

        #region Eventos
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor
        /// </summary>
        public ItemEnviadoViewModel()
        {
            try
            {
                // A null result from GetUser is replaced by a blank Usuario, so user is non-null
                // unless the call throws.
                user = new Usuario().GetUser() ?? new Usuario();
                _arquivos = new Arquivo().GetArquivosEnviados();
            }
            catch
            {
                // Any failure while loading leaves bindings with an empty list rather than null.
                _arquivos = new ObservableCollection<Arquivo>();
            }
        }
        #endregion

        public void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a subscriber removed between the check and the call
            // cannot cause a null invocation.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
