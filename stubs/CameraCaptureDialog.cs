// Stand-in for the phone's camera (Microsoft.WindowsMobile.Forms.CameraCaptureDialog): there is no
// camera here, so it saves a plain picture to a new image file and returns OK with its path.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.WindowsMobile.Forms
{
    public class CameraCaptureDialog : Component
    {
        public string FileName { get; private set; }

        public DialogResult ShowDialog()
        {
            FileName = Path.Combine(Path.GetTempPath(), "Camera_" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap picture = new Bitmap(64, 64))
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(Color.SteelBlue);
                picture.Save(FileName, ImageFormat.Png);
            }
            return DialogResult.OK;
        }
    }
}
