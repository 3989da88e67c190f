using System.Drawing;
using System.Windows.Forms;

namespace Processador
{
    /// <summary>
    /// The small wait form shown over its owner while the form calls the service.
    /// </summary>
    public class FormAguarde : Form
    {
        public FormAguarde(Form owner)
        {
            this.Owner = owner;
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(220, 50);
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Controls.Add(new Label { Text = "Aguarde...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font("Arial", 9.75F, FontStyle.Bold) });
        }
    }
}
