/*
 * Holds user and company data for the main window, which fills only the two names.
 */
using Lorvedex.Commom.Enums;

namespace ZalvoRia.ViewModel
{
    public class MainWindowViewModel
    {
        public string NomeUsuario { get; set; }
        public int CodigoEmpresa { get; set; }
        public string NomeEmpresa { get; set; }
        public int CodigoFilial { get; set; }

    }
}
