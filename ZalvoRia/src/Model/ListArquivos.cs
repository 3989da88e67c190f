/*
 * Observable list of Arquivo items that notifies bound controls of added or removed items.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Enums;

namespace ZalvoRia.Model
{
    public class ListArquivos : ObservableCollection<Arquivo>
    {
        public ListArquivos()
        {
            
        }
    }
}
