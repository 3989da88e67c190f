/*
 * Login window. When it is created, it deletes files older than one day from the shared valleVex
 * Temp folder and the per-user valleVex files folder, then loads the logo and icon named in
 * settings. Submitting uppercases the user name and calls Usuario.Login. On success it opens the
 * main window and closes itself; a rejected login is logged and shown to the user.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Classes.Helpers;
using Lorvedex.VirtualPrinter;

namespace ZalvoRia.View
{
	/// <summary>
	/// Interaction logic for Login.xaml
	/// </summary>
	public partial class Login : Window
	{
		public bool Logado { get; set; }

		public Login()
		{
			this.InitializeComponent();

			#region Clean Temp
			// Any failure, such as a missing folder, silently stops the cleanup, so a failure in
			// the first folder also skips the second.
			try
			{
				var dirPublic = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				var dirAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

				var tempDir = Path.Combine(dirPublic, "valleVex\\Temp");
				var filesDir = Path.Combine(dirAppData, "valleVex\\files");

				var directory = new DirectoryInfo(tempDir);
				// Age is measured from creation time. With the cutoff one day before now, a file
				// created 25 hours ago is deleted and one created 23 hours ago is kept.
				var myFiles = directory.GetFiles().Where(f => f.CreationTime < DateTime.Now.Subtract(TimeSpan.FromDays(1))).ToList();

				myFiles.ForEach(f => f.Delete());


				var directoryFiles = new DirectoryInfo(filesDir);
				var myFilesToDelete = directoryFiles.GetFiles().Where(f => f.CreationTime < DateTime.Now.Subtract(TimeSpan.FromDays(1))).ToList();

				myFilesToDelete.ForEach(f => f.Delete());
			}
			catch (Exception)
			{
			}
			#endregion

			this.Logado = false;

			var logotipo = new BitmapImage(new System.Uri(string.Format("pack://application:,,,/valleVex;component/Images/{0}", ConfigHelper.ReadSetting("logomarca"))));
			this.imgPhoto.Source = logotipo;
			this.imgPhoto.Width = logotipo.Width;
			this.imgPhoto.Height = logotipo.Height;

			this.Icon = new BitmapImage(new System.Uri(string.Format("pack://application:,,,/valleVex;component/Images/{0}", ConfigHelper.ReadSetting("logo"))));

			txtUserName.Focus();
		}

		private void ReturnedUser()
		{
			var mainWindow = new MainWindow();
			mainWindow.Show();
			this.Close();
		}

		private Task ChecaUsuarioLogado()
		{
			return Task.Factory.StartNew(() => ReturnedUser());
		}

		private void ShowProgressDialog(object sender, RoutedEventArgs e)
		{
			Usuario usuario = new Usuario();
			var error = false;
			var mensagem = string.Empty;

			try
			{
				// Only UnauthorizedAccessException counts as a failed login here. Any other
				// exception propagates out of this handler.
				usuario.Login(txtUserName.Text.ToUpper(), txtPassword.Password, false);
				this.Logado = true;
			}
			catch (UnauthorizedAccessException ex)
			{
				error = true;
				mensagem = ex.Message;
			}

			if (error)
			{
				IO.Log(mensagem);
				MessageBox.Show(mensagem, "Falha de Login");
			}
			else
			{
				MainWindow mainWindow = new MainWindow();

				mainWindow.Show();

				this.Close();
			}

		}
	}
}
