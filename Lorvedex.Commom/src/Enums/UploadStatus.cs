/*
 * Upload stages in order. Values run from NaoIniciado, which is 0 and the default, to Cancelado,
 * which is 11.
 */
namespace Lorvedex.Commom.Enums
{
    public enum UploadStatus
    {
        NaoIniciado,
        Iniciado,
        ArquivoCapturado,
        PdfCriado,
        ProcessoCriado,
        AguardandoEnvio,
        Salvo,
        Enviando,
        Uploading,
        Concluido,
        Erro,
        Cancelado
    }
}
