/*
 * A subclass of Arquivo that the store keeps in its sent list. It can be built empty or copied
 * field by field from an existing Arquivo.
 */
namespace Lorvedex.Commom.Classes
{
    public class ArquivoEnviado:Arquivo
    {
        public ArquivoEnviado() { }

        /// <summary>
        /// CPF, URLs, MensagemErro, codProcesso and the numeric codes are not copied. ArrayCampos
        /// ends up as the same List instance as a's. Reading a.Index calls a.ToString, so
        /// a.ArrayCampos must be non-null.
        /// </summary>
        public ArquivoEnviado(Arquivo a)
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
