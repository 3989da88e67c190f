/*
 * Records a login for the account layer. Login asks the membership provider to create a session
 * for the user, then stores the username, password and establishment CNPJ through ConfigHelper,
 * each encrypted with DESCryptography. GetCurrentUser and IsLogged later read the USERNAME setting
 * back, so they reflect whatever Login last saved.
 */
using Lorvedex.Commom.Classes.BaseTypes;
using Lorvedex.Commom.Classes.Helpers;
using Lorvedex.Commom.Classes.Interfaces;
using System.Threading;

namespace Lorvedex.Commom.Classes.Implementacao
{
    public class Account : IAccountProvider
    {
        private IMembershipProvider provider { get; set; }

        public Account()
        {
        }

        /// <summary>
        /// This is the only constructor that sets the provider. After the parameterless one,
        /// provider stays null and Login throws NullReferenceException at CreateSession.
        /// </summary>
        public Account(IMembershipProvider membership)
        {
            this.provider = membership;
        }

        public void Login(UserBase user)
        {
            Thread.Sleep(5000);
            provider.CreateSession(user);
            ICryptography cryptography = new DESCryptography();
            ConfigHelper.AddSetting("USERNAME", cryptography.Encrypt(user.Username));
            ConfigHelper.AddSetting("PASSWORD", cryptography.Encrypt(user.Password));
            ConfigHelper.AddSetting("CNPJ_ESTABELECIMENTO", cryptography.Encrypt(user.Estabelecimento.CNPJ));
        }

        public UserBase GetCurrentUser()
        {
            UserBase user = new UserBase();
            string username = ConfigHelper.ReadSetting("USERNAME");
            // A null or empty setting is returned as is without decrypting. Only Username is
            // filled on the returned user.
            user.Username = string.IsNullOrEmpty(username) ? username : new DESCryptography().Decrypt(username);

            return user;
        }

        public bool IsLogged
        {
            get
            {
                string username = ConfigHelper.ReadSetting("USERNAME");

                return !string.IsNullOrEmpty(username);
            }
        }
    }
}
