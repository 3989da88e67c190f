/*
 * Envelope for the user's process-type JSON: PROCESSOS_USUARIO holds TIPOS_PROCESSOS, a list in
 * which each TIPOSPROCESSO wraps one TIPOPROCESSO, alongside RESPONSE, STATUS and CODE.
 * WsMyDocs.DesfazerArvoreHierarquica also builds TIPOSPROCESSO entries when it flattens a tree.
 */
using System.Collections.Generic;

namespace Lorvedex.Commom.Classes.JsonObjects
{
    public class TIPOPROCESSO
    {
        public string COD_EMPRESA { get; set; }
        public string COD_ESTABELECIMENTO { get; set; }
        public string COD_TIPO_PROCESSO { get; set; }
        public string DSC_TIPO_PROCESSO { get; set; }
        public string COD_GRUPO_PAI { get; set; }
        public string COD_GRUPO { get; set; }
    }

    public class TIPOSPROCESSO
    {
         /// <summary>
         /// Content visibility makes the designer serialize the nested TIPOPROCESSO's own
         /// properties rather than the object reference.
         /// </summary>
         [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]   
        public TIPOPROCESSO TIPO_PROCESSO { get; set; }
    }

    public class PROCESSOSUSUARIO
    {
        public List<TIPOSPROCESSO> TIPOS_PROCESSOS { get; set; }
    }

    public class TipoProcessoJson
    {
        public PROCESSOSUSUARIO PROCESSOS_USUARIO { get; set; }
        public RESPONSE RESPONSE { get; set; }
        public string STATUS { get; set; }
        public string CODE { get; set; }
    }
}
