/*
 * Handles a virtual-printer job by checking for a signed-in user and, if there is one, opening the
 * document form on its own STA thread. Process either warns or starts that thread, and logs any
 * exception; StartNewStaThread shows the form modally.
 */
using System;
using Lorvedex.VirtualPrinter;
using Lorvedex.Commom.Classes;

namespace ImpressoravalleVex
{
    public class Processor : IProcessor
    {
        [STAThread]
        public ProcessResult Process(string key, string psFilename)
        {
            System.Threading.Thread newWindowThread;

            

            try
            {
                Usuario usuario = new Usuario().GetUser();

                // A user counts as signed in only if GetUser returns an object with a non-empty
                // COD_USUARIO.
                if ((usuario == null) || (string.IsNullOrEmpty(usuario.COD_USUARIO)))
                {
                    System.Windows.Forms.MessageBox.Show("É necessário estar logado para enviar documentos. ");
                }
                else
                {
                    newWindowThread = new System.Threading.Thread(() => this.StartNewStaThread(key, psFilename, usuario));
                    // Windows Forms dialogs need a single-threaded apartment, so this is set
                    // before Start; the thread is not joined, so Process returns without waiting
                    // for the dialog.
                    newWindowThread.ApartmentState = System.Threading.ApartmentState.STA;
                    newWindowThread.Start();
                }

            }
            catch (Exception ex)
            {
                IO.Log(ex.ToString());
            }

            // A new, empty ProcessResult is always returned, whether the dialog opened, sign-in
            // was refused or an exception was logged.
            return new ProcessResult();
        }

        private void RunElevated(string fileName)
        {
            String path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo();
            // The runas verb asks the shell to start the program with elevation; the file is
            // looked up beside this assembly.
            processInfo.Verb = "runas";
            processInfo.FileName = path + "\\" + fileName;
            try
            {
                System.Diagnostics.Process.Start(processInfo);
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
            catch (Exception)
            {
            }
        }


        private void StartNewStaThread(string key, string psFilename, Usuario usuario)
        {
            Processador.FormDocumento page = new Processador.FormDocumento(key, psFilename);
            page.Activate();
            page.TopMost = true;  //make it open on top
            page.Focus();
            page.ShowDialog(); //open the window
            // ShowDialog blocks until the window closes, so disposal only happens once the user is
            // done.
            page.Dispose();
        }

    }
}
