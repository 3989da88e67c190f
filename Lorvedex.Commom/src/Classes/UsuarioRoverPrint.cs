/*
 * Wraps a Usuario inside AUTENTICACAO_USUARIO, giving a two-level object shape.
 */
namespace Lorvedex.Commom.Classes
{
    public class UsuarioRoverPrint
    {
        public AUTENTICACAOUSUARIO AUTENTICACAO_USUARIO { get; set; }
    }

    public class AUTENTICACAOUSUARIO
    {
        public Usuario USUARIO { get; set; }
    }
}
