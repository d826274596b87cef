/*
 * Builds the unlock dialog when the form loads. It reads the machine name and the user name, lays
 * out three labelled text boxes on a panel sized for the screen's DPI, fills in the first two and
 * focuses the key box. The Unlock item passes the trimmed key and the two values to
 * UnlockKey.IsValid. If the key is accepted, it reads Setting.dat through AppSer, writes the two
 * values into regApp and saves the file before returning Yes; otherwise it shows a message and
 * returns No. The text boxes are created in Load, not in InitializeComponent, so the menu handlers
 * only work once Load has run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DrasaVan.Mobile.EZCallContact_PPCWIN;

namespace DrasaVan.Mobile.AppTrial
{
    /// <summary>
    /// Shows the device id and owner and takes an unlock key. ShowDialog returns Yes only when the
    /// key is accepted, after the registration is stored in Setting.dat; a refused key returns No.
    /// </summary>
    public class UnlockFm : Form
    {
        /// <summary>
        /// Read once in Load and used both for display and for the key check, so the check uses the
        /// values shown on screen.
        /// </summary>
        private string _deviceID;
        private string _owner;
        private Panel pnlUnlock;
        private TextBox txtDevice;
        private TextBox txtOwner;
        private TextBox txtKey;
        private MainMenu mnuUnlock;
        private MenuItem smnuOk;
        private MenuItem smnuCancel;

        public UnlockFm()
        {
            InitializeComponent();
        }

        private void UnlockFm_Load(object sender, EventArgs e)
        {
            // The Graphics object is used only to read the horizontal DPI, which CntlSz uses to
            // scale every size and margin; it is disposed at once.
            Graphics grx = this.CreateGraphics();
            int dpiX = Convert.ToInt32(grx.DpiX);
            grx.Dispose();

            _deviceID = DeviceID.GetDeviceID();
            _owner = OwnerInfo.GetOwnerName();

            CreateUnlockPanel(dpiX);
            txtDevice.Text = _deviceID;
            txtOwner.Text = _owner;
            txtKey.Focus();
        }

        private void smnuOk_Click(object sender, EventArgs e)
        {
            if (UnlockKey.IsValid(txtKey.Text.Trim(), _deviceID, _owner))
            {
                // The next start finds the program registered through these two values.
                AppSet appSet = AppSer.DeserializeObject(FileDirIO.GetAppSettingDoc());
                // Setting.dat is read back and saved whole, so any other settings in the document
                // stay as they were.
                appSet.regApp.KEY = _deviceID;
                appSet.regApp.OWN = _owner;
                FileDirIO.SetAppSettingDoc(AppSer.SerializeObject(appSet));
                // Setting DialogResult on a modal form closes it, so a Yes comes only after the
                // save has finished.
                this.DialogResult = DialogResult.Yes;
            }
            else
            {
                MessageBox.Show("Unlock key is not valid.", "Unlock Failed.");
                this.DialogResult = DialogResult.No;
            }
        }

        private void smnuCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void CreateUnlockPanel(int dpiX)
        {
            CntlSz cntlSz = new CntlSz(dpiX, this.Size.Width, this.Size.Height);
            // Starts one margin below the panel's top; each AddRow call then moves y past the row
            // it added.
            int y = cntlSz.m4;

            pnlUnlock = new Panel();
            pnlUnlock.Bounds = new Rectangle(0, 0, cntlSz.sWidth, cntlSz.sHeight);
            pnlUnlock.BackColor = this.BackColor;
            // Setting Parent adds the panel to the form's controls; the rows are added to the
            // panel the same way.
            pnlUnlock.Parent = this;

            txtDevice = AddRow(cntlSz, "Device ID:", ref y);
            txtDevice.ReadOnly = true;
            txtOwner = AddRow(cntlSz, "Owner:", ref y);
            txtOwner.ReadOnly = true;
            txtKey = AddRow(cntlSz, "Unlock Key:", ref y);
        }

        /// <summary>
        /// Puts a bold label and a text box under it at the current y, then moves y past both. One
        /// row uses h16 + m2 + h20 + m4 of height, so the key row begins two such steps below the
        /// device row.
        /// </summary>
        private TextBox AddRow(CntlSz cntlSz, string title, ref int y)
        {
            Label lblTitle = new Label();
            lblTitle.Bounds = new Rectangle(cntlSz.m4, y, cntlSz.w150, cntlSz.h16);
            lblTitle.Text = title;
            lblTitle.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            lblTitle.Parent = pnlUnlock;
            y = y + cntlSz.h16 + cntlSz.m2;

            TextBox txtRow = new TextBox();
            txtRow.Bounds = new Rectangle(cntlSz.m4, y, cntlSz.w180, cntlSz.h20);
            txtRow.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            txtRow.Parent = pnlUnlock;
            y = y + cntlSz.h20 + cntlSz.m4;
            return txtRow;
        }

        private void InitializeComponent()
        {
            this.mnuUnlock = new MainMenu();
            this.smnuOk = new MenuItem();
            this.smnuCancel = new MenuItem();
            this.SuspendLayout();
            // 
            // mnuUnlock
            // 
            this.mnuUnlock.MenuItems.Add(this.smnuOk);
            this.mnuUnlock.MenuItems.Add(this.smnuCancel);
            this.smnuOk.Text = "Unlock";
            this.smnuOk.Click += new EventHandler(this.smnuOk_Click);
            this.smnuCancel.Text = "Cancel";
            this.smnuCancel.Click += new EventHandler(this.smnuCancel_Click);
            // 
            // UnlockFm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Menu = this.mnuUnlock;
            this.MinimizeBox = false;
            this.Name = "UnlockFm";
            this.Text = "ECC 1.0 Unlock";
            this.Load += new EventHandler(this.UnlockFm_Load);
            this.ResumeLayout(false);
        }
    }
}
