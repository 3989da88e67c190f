/*
 * A plain data shape for a process-type tree. Each node carries its level, parent code, several
 * flags, and its child nodes in a list of the same type.
 */
namespace Lorvedex.Commom.Classes
{
    using System.Collections.Generic;

    public class ArvoreTipoProcessoEntity
    {
        public List<ItensArvoreTipoProcesso> TiposProcessos { get; set; }
    }

    public class ItensArvoreTipoProcesso
    {
        public int CodTipoProcesso { get; set; }
        public string DscTipoProcesso { get; set; }
        public byte CodNivel { get; set; }
        public string DscTipoProcessoNivel { get; set; }
        public int? CodTipoProcessoPai { get; set; }
        public bool IndFolha { get; set; }
        public bool IndConfereDocumento { get; set; }
        public bool IndUtilizaProcesso { get; set; }
        public bool IndNaoPossuiFolhas { get; set; }
        /// <summary>
        /// Children of this node, making the tree recursive. It stays null when none are assigned.
        /// </summary>
        public List<ItensArvoreTipoProcesso> TiposProcessos { get; set; }


    }
}
