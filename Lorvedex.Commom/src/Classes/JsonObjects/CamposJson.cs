/*
 * Envelope types for the field-definition JSON. CamposJson holds CAMPOS_TIPO_PROCESSO, whose
 * CAMPOS list wraps each CAMPO in its own object, plus RESPONSE, STATUS and CODE.
 * WsMyDocs.CarregarCampos fills these types from the API's Campo objects.
 */
using System.Collections.Generic;

namespace Lorvedex.Commom.Classes.JsonObjects
{
    public class CAMPO
    {
        public string NOM_CAMPO { get; set; }
        public string DSC_LABEL_CAMPO { get; set; }
        public string COD_TIPO_CAMPO { get; set; }
        public string QTD_CARACTERES { get; set; }
        public string NUM_ORDEM { get; set; }
        /// <summary>
        /// Set to "S" when the field is required and "N" otherwise by WsMyDocs.CarregarCampos.
        /// </summary>
        public string IND_OBRIGATORIO { get; set; }

        public string COD_TIPO_IDENTIFICADOR { get; set; }
        public string DSC_MASCARA { get; set; }
        public string DSC_TIPO_IDENTIFICADOR { get; set; }
        public string DSC_CLASSE_VALIDACAO { get; set; }
        public string COD_TIPO_LISTA { get; set; }

        public string COD_ORIGEM { get; set; }

        /// <summary>
        /// Choice items for list-type fields; CarregarCampos leaves it empty, not null, when there
        /// are no items.
        /// </summary>
        public List<CAMPO_LISTA> LISTA { get; set; }

        public string COD_CAMPO { get; set; }
    }

    public class CAMPO_LISTA
    {
        public string COD_LISTA { get; set; }
        public string COD_LISTA_CLIENTE { get; set; }
        public string COD_TIPO_LISTA { get; set; }
        public string DSC_LISTA { get; set; }
    }

    public class CAMPOS
    {
        /// <summary>
        /// Wrapper so that each list element serializes as an object with a single CAMPO key.
        /// </summary>
        public CAMPO CAMPO { get; set; }
    }

    public class CAMPOSTIPOPROCESSO
    {
        public List<CAMPOS> CAMPOS { get; set; }
    }

    public class CamposJson
    {
        public CAMPOSTIPOPROCESSO CAMPOS_TIPO_PROCESSO { get; set; }
        public RESPONSE RESPONSE { get; set; }
        public string STATUS { get; set; }
        public string CODE { get; set; }
    }
}
