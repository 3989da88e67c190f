/*
 * Authentication response: a non-empty Error means rejection, otherwise Usuario holds the
 * authenticated user.
 */
namespace Lorvedex.Commom.Classes
{
    public class UsuarioLogado
    {
        public string Error { get; set; }

        public Usuario2 Usuario { get; set; }
    }
}
