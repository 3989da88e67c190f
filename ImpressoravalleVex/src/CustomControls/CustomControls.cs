using System;
using System.Globalization;
using System.Windows.Forms;

namespace Lorvedex.CustomControls
{
    /// <summary>The tree of the form's folders and items.</summary>
    public class HierarchyTreeView : TreeView
    {
    }

    /// <summary>An integer field: only digits are typed in.</summary>
    public class DecimalTextBox : TextBox
    {
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                e.Handled = true;
            base.OnKeyPress(e);
        }
    }

    /// <summary>An amount field: digits and a decimal comma, shown as 1.234,56 when left.</summary>
    public class CurrencyTextBox : TextBox
    {
        private static readonly CultureInfo Brasil = new CultureInfo("pt-BR");

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && (e.KeyChar != ',' || Text.Contains(",")))
                e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            decimal valor;
            if (decimal.TryParse(Text, NumberStyles.Number, Brasil, out valor))
                Text = valor.ToString("N2", Brasil);
            base.OnLeave(e);
        }
    }
}
