/*
 * Shapes the organizational tree JSON: a root list of items, each of which may hold its own child
 * item list, nested to any depth.
 */
using System.Collections.Generic;

namespace Lorvedex.Commom.Classes.JsonObjects
{
    public class ArvoreOrganizacionalEntity
    {
        public List<ItensArvoreOrganizacional> ArvoreOrganizacional { get; set; }
    }

    public class ItensArvoreOrganizacional
    {
        public string DscItemNivel { get; set; }
        public string DscItem { get; set; }
        public string CodTipoItem { get; set; }
        public int? CodEstabelecimento { get; set; }
        public List<ItensArvoreOrganizacional> Itens { get; set; }
    }
}
