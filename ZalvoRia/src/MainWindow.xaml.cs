/*
 * Main window shown after login. It fills its view model with the user and company names of the
 * first stored user. Its close action asks for confirmation, removes all stored user rows, hides
 * the window and reopens the login window modally.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Classes.Helpers;
using Lorvedex.Commom.Database;
using Lorvedex.VirtualPrinter;
using ZalvoRia.View;
using ZalvoRia.ViewModel;

namespace ZalvoRia
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		public MainWindow()
		{
			try
			{
				this.InitializeComponent();
                var model = new MainWindowViewModel();

                var roverPrintDbProvider = new RoverPrintDb();
                var usuario = roverPrintDbProvider.Usuarios.FirstOrDefault();

                // With no stored user, the window gets no DataContext and keeps its default icon.
                if (usuario != null)
                {
                    model.NomeUsuario = usuario.NOM_USUARIO;
                    model.NomeEmpresa = usuario.NOM_EMPRESA;
					this.DataContext = model;
					this.Icon = new BitmapImage(new System.Uri(string.Format("pack://application:,,,/valleVex;component/Images/{0}", ConfigHelper.ReadSetting("logo"))));
				}

			}
			catch (System.Exception ex)
			{
				// Only the exception message is logged, and the window is still created.
				IO.Log(ex.Message);
			}

		}

		private void ToggleFlyout(int index)
		{

		}

		private void ShowLeft(object sender, RoutedEventArgs e)
		{
			ToggleFlyout(0);
		}

		private void RoverPrint_Closing(object sender, RoutedEventArgs e)
		{
			var result = MessageBox.Show("Sair do valleVex", "Deseja sair do sistema ?", MessageBoxButton.YesNo);

			if (result == MessageBoxResult.Yes)
			{
				var roverPrintDbProvider = new RoverPrintDb();

				var listRemove = roverPrintDbProvider.Usuarios.ToList();

				roverPrintDbProvider.Usuarios.Remove(listRemove);
				this.Hide();

				var login = new Login();

				// ShowDialog blocks here until the login window is closed.
				login.ShowDialog();
			}
		}


		public void ShowFlyoutPassoword(object sender, RoutedEventArgs e)
		{
			ToggleFlyout(1);
		}


	}
}
