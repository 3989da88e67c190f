/*
 * Plain data shapes for a document tree and for the list of document types tied to a process type.
 * Tree nodes nest through their own Itens list. Every numeric field is nullable, so a missing
 * value stays null instead of becoming zero.
 */
namespace Lorvedex.Commom.Classes
{
    using System.Collections.Generic;

    public class ArvoreDocumentalEntity
    {
        public List<ItensArvoreDocumental> ArvoreDocumental { get; set; }
    }

    public class ItensArvoreDocumental
    {
        public int? CodItem { get; set; }
        public string DscItem { get; set; }
        public string DscItemNivel { get; set; }
        public string CodTipoItem { get; set; }
        public int? CodTipoDocumento { get; set; }
        /// <summary>
        /// Holds the parent node's code alongside the nesting in Itens. It is null when no parent
        /// is given.
        /// </summary>
        public int? CodItemPai { get; set; }        
        public short? NumSequencia { get; set; }
        public byte? CodNivel { get; set; }        
        /// <summary>
        /// Child nodes of the same type, so the tree can be any depth. It stays null when no
        /// children are set.
        /// </summary>
        public List<ItensArvoreDocumental> Itens { get; set; }
    }

    public class ItensArvoreDocumentalTipoProcesso
    {
        public int? CodTipoDocumento { get; set; }
        public string DscTipoDocumento { get; set; }
        public bool IndObrigatorio { get; set; }
        public bool IndUtilizarIndexadores { get; set; }

    }

    /// <summary>
    /// A flat list of document types, each carrying mandatory and indexer flags, with no nesting.
    /// </summary>
    public class ArvoreDocumentalTipoProcesso
    {
        public List<ItensArvoreDocumentalTipoProcesso> TiposDocumentos { get; set; }
    }

}
