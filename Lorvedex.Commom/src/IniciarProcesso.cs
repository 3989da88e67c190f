/*
 * Plain data shapes for process listings, a single process summary, a finished-process check and a
 * process's document type. IniciarProcesso and TipoDocumentoEntity each just wrap one of these
 * shapes. CamposProcessos also turns its situation code into display text.
 */
namespace Lorvedex.Commom
{
    using System;
    using System.Collections.Generic;

    public class CamposProcessos
    {
        public int CodProcesso { get; set; }
        public int CodTipoProcesso { get; set; }
        public string DscTipoProcesso { get; set; }
        public string DscIndexadores { get; set; }
        public string CodSituacao { get; set; }
        /// <summary>
        /// Maps "A" and "P" to their texts and any other code to an empty string. The comparison is
        /// case-sensitive. Reading it needs CodSituacao to be set, because Equals is called on it.
        /// </summary>
        public string DscSituacao { get
            {
                var retorno = "";
                if (this.CodSituacao.Equals("A"))
                    retorno = "Em Aberto";
                if (this.CodSituacao.Equals("P"))
                    retorno = "Com Pendência";


                return retorno;

            }
        
        }
        public int QtdDocumentos { get; set; }


    }

    public class ConsultarProcessos
    {
        public List<Lorvedex.Commom.CamposProcessos> Processos { get; set; }
    }

    public class ConsultarProcessoFinalizado
    {
        public bool IndPossuiProcessoFinalizado { get; set; }
        public string DscSituacaoProcessoFinalizado { get; set; }
    }

    public class TipoDocumentoEntity
    {
        public TipoDocumentoTipoProcesso TipoDocumento { get; set; }

    }

    public class TipoDocumentoTipoProcesso
    {
        public int? CodTipoDocumento { get; set; }
        public string DscTipoDocumento { get; set; }
        public bool IndObrigatorio { get; set; }
        public bool IndUtilizarIndexadores { get; set; }
    }

    /// <summary>
    /// A process summary holding only the code, document count and situation code. IniciarProcesso
    /// wraps one of these.
    /// </summary>
    public class Processo
    {
        public int CodProcesso { get; set; }
        public int QtdDocumentos { get; set; }
        public string CodSituacao { get; set; }
    }

    public class IniciarProcesso

    {
        public Processo Processo { get; set; }
    }
}
