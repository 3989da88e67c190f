/*
 * A subclass of Arquivo that the store keeps in its pending list. It can be built empty or copied
 * field by field from an existing Arquivo.
 */
namespace Lorvedex.Commom.Classes
{
    public class ArquivoPendente:Arquivo
    {

        public ArquivoPendente(){}

        /// <summary>
        /// Copies the same subset of fields as ArquivoEnviado's copy constructor and shares a's
        /// ArrayCampos list. Reading a.Index needs a.ArrayCampos to be non-null.
        /// </summary>
        public ArquivoPendente(Arquivo a)
        {
            this.ID = a.ID;
            this.ArrayCampos = a.ArrayCampos;
            this.Estabelecimento = a.Estabelecimento;
            this.DescStatus = a.DescStatus;
            this.DataReferencia = a.DataReferencia;
            this.CodigoUsuario = a.CodigoUsuario;
            this.TipoDocumento = a.TipoDocumento;
            this.TipoProcesso = a.TipoProcesso;
            this.Status = a.Status;
            this.Success = a.Success;
            this.Index = a.Index;
        }
    }

}
