using System;
using System.Globalization;
using System.Windows.Forms;

namespace DrasaVan.Mobile.CustomControls
{
    /// <summary>
    /// TextBox that takes digits and control keys such as Backspace; the decimal separator, the
    /// minus sign and a space only where the matching property allows them.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        private bool allowDecimal;
        private bool allowNegative;
        private bool allowSpace;

        public bool AllowDecimal
        {
            get { return allowDecimal; }
            set { allowDecimal = value; }
        }

        public bool AllowNegative
        {
            get { return allowNegative; }
            set { allowNegative = value; }
        }

        public bool AllowSpace
        {
            get { return allowSpace; }
            set { allowSpace = value; }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            NumberFormatInfo numberFormat = CultureInfo.CurrentCulture.NumberFormat;
            string keyInput = e.KeyChar.ToString();

            if (Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
            {
                return;
            }
            if (allowDecimal && keyInput == numberFormat.NumberDecimalSeparator)
            {
                return;
            }
            if (allowNegative && keyInput == numberFormat.NegativeSign)
            {
                return;
            }
            if (allowSpace && e.KeyChar == ' ')
            {
                return;
            }

            // Any other key is refused.
            e.Handled = true;
        }
    }
}
