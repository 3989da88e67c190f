/*
 * Plain holder of a username, password and Estabelecimento, passed to the account and membership
 * interfaces.
 */
namespace Lorvedex.Commom.Classes.BaseTypes
{
    public class UserBase
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public Estabelecimento Estabelecimento { get; set; }
    }
}
