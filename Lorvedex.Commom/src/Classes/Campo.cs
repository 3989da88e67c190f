using System.Collections.Generic;

namespace Lorvedex.Commom.Classes
{
    /// <summary>
    /// A field of a document type or process type, as the service returns it, and as the form
    /// sends it back with its value.
    /// </summary>
    public class Campo
    {
        public string CodCampo { get; set; }
        public string NomCampo { get; set; }
        public string DscLabelCampo { get; set; }
        public string CodTipoCampo { get; set; }
        public string CodOrigem { get; set; }
        public string DscMascara { get; set; }
        public bool IndObrigatorio { get; set; }
        public short NumOrdem { get; set; }
        public int? QtdCaracteres { get; set; }
        public TipoIdentificador TipoIdentificador { get; set; }
        public List<ItemTipoLista> ItensTipoLista { get; set; }
        public string Valor { get; set; }
        public string CodLista { get; set; }
    }

    public class TipoIdentificador
    {
        public int? CodTipoIdentificador { get; set; }
        public string DscTipoIdentificador { get; set; }
        public string DscClasseValidacao { get; set; }
    }

    public class ItemTipoLista
    {
        public int? CodItem { get; set; }
        public string DscItem { get; set; }
        public int? CodTipoLista { get; set; }
    }

    public class CamposResult
    {
        public List<Campo> Campos { get; set; }
    }
}
