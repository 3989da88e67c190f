/*
 * Envelope for the document-type JSON: DOCUMENTOS holds a list of DOCUMENTO1, each wrapping one
 * DOCUMENTO2 with a type code and description, alongside RESPONSE, STATUS and CODE.
 */
using System.Collections.Generic;

namespace Lorvedex.Commom.Classes.JsonObjects
{
    public class DOCUMENTO2
    {
        public string COD_TIPO_DOCUMENTO { get; set; }
        public string DSC_TIPO_DOCUMENTO { get; set; }
    }

    public class DOCUMENTO1
    {
        public DOCUMENTO2 DOCUMENTO { get; set; }
    }

    public class DOCUMENTOS1
    {
        public List<DOCUMENTO1> DOCUMENTOS { get; set; }
    }

    public class TipoDocumentoJson
    {
        public DOCUMENTOS1 DOCUMENTOS { get; set; }
        public RESPONSE RESPONSE { get; set; }
        public string STATUS { get; set; }
        public string CODE { get; set; }
    }
}
