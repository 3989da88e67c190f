namespace Lorvedex.Commom.Enums
{
    /// <summary>
    /// Send is the pending list (cleared from the Pendentes tab) and Receive the sent list
    /// (cleared from the Enviados tab).
    /// </summary>
    public enum TipoArquivo
    {
        Enviado,
        Pendente,
        Send = Pendente,
        Receive = Enviado
    }
}
