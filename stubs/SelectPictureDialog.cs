// Replacement for the phone's picture picker (Microsoft.WindowsMobile.Forms.SelectPictureDialog):
// an open-file dialog limited to image files.
using System.ComponentModel;
using System.Windows.Forms;

namespace Microsoft.WindowsMobile.Forms
{
    public class SelectPictureDialog : Component
    {
        public string FileName { get; private set; }

        public DialogResult ShowDialog()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Pictures|*.bmp;*.gif;*.jpg;*.jpeg;*.png";
                DialogResult result = dlg.ShowDialog();
                FileName = dlg.FileName;
                return result;
            }
        }
    }
}
