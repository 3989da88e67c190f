/*
 * Shape of the user returned inside UsuarioLogado by the authentication service. Usuario.Login
 * copies the codes, name and company name from it.
 */
namespace Lorvedex.Commom.Classes  
{
    public class Usuario2
    {
        public int CodUsuario { get; set; }
        public string NomUsuario { get; set; }
        public string DscIdentificacaoUsuario { get; set; }
        public string DscSenhaAcesso { get; set; }
        public string CodTipoUsuario { get; set; }
        public bool IndPerfilSistema { get; set; }
        public int CodEmpresa { get; set; }
        public Empresa Empresa { get; set; }
    }
}
