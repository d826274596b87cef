/*
 * Shows and edits the dialpad button settings held in an AppSet loaded from the application
 * settings document. Load builds a scrollable panel of numeric pickers, check boxes and number
 * boxes in code, then fills them from the deserialized settings. The Ok and Cancel menu items only
 * set DialogResult. The Closing handler writes the controls back and reserializes the settings
 * only when the result is OK, and keeps the form open if saving throws. While the soft input panel
 * is up, the options panel is cut to the visible desktop height so its contents scroll within that
 * area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Resources;
using Microsoft.WindowsCE.Forms;
using DrasaVan.Mobile.CustomControls;

using DrasaVan.Mobile.AppTrial;

namespace DrasaVan.Mobile.EZCallContact_PPCWIN
{
    public partial class OptionsFm : Form
    {
        /// <summary>
        /// Read only by CreateOptionsPanel, which hands it to CntlSz. Nothing in this class assigns
        /// it, so it must be set before the form loads.
        /// </summary>
        public int _dpiX;
        /// <summary>
        /// Null until Options_Load replaces it with the deserialized settings. SaveOptions writes
        /// into this same object before serializing it, so any holder of the reference sees the
        /// saved values.
        /// </summary>
        public AppSet _appSet = null;

        /// <summary>
        /// Form height taken at Load and on every Resize. ipnlEntry_EnabledChanged gives the panel
        /// this height when the input panel is hidden.
        /// </summary>
        private int _origHeight = 0;
        /// <summary>
        /// Visible desktop rectangle last reported by the input panel when it was toggled.
        /// </summary>
        private Rectangle _visibleRect;
        /// <summary>
        /// Built in code by CreateOptionsPanel rather than by InitializeComponent. It is the
        /// auto-scrolling container for the option controls.
        /// </summary>
        private Panel pnlOptions;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// These option controls stay null until CreateOptionsPanel creates them during Load, so
        /// nothing may read them before then.
        /// </summary>
        private NumericUpDown numImgWidth;
        private NumericUpDown numImgHeight;
        private NumericUpDown numImgCount;
        private NumericUpDown numTxtWidth;
        private NumericUpDown numTxtHeight;
        private NumericUpDown numTxtCount;
        /// <summary>
        /// The three check boxes map to callBtnSz.confirm, callBtnSz.monitor and callBtnSz.order in
        /// both Load and SaveOptions.
        /// </summary>
        private CheckBox cbConfirm;
        private CheckBox cbMonitor;
        private CheckBox cbOrder;
        private MainMenu mnuOption;
        private MenuItem smnuOk;
        private MenuItem smnuCancel;
        /// <summary>
        /// Its EnabledChanged event drives the options panel height, and Options_Closing disposes
        /// it on every close that goes ahead.
        /// </summary>
        private InputPanel ipnlEntry;
        private DrasaVan.Mobile.CustomControls.NumericTextBox ntxtCard;
        private DrasaVan.Mobile.CustomControls.NumericTextBox ntxtPin;
        #region Initialization
        public OptionsFm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here. The controls must exist before they can be filled, so the panel is
        /// built first, then the settings document is deserialized and each control takes its value
        /// from callBtnSz.
        /// </summary>
        private void Options_Load(object sender, EventArgs e)
        {
            _origHeight = this.Size.Height;
            // create options panel
            CreateOptionsPanel();

            _appSet = AppSer.DeserializeObject(FileDirIO.GetAppSettingDoc());

            // Values from callBtnSz go straight into the pickers, so they are expected to fall
            // within the ranges set in CreateOptionsPanel.
            numImgHeight.Value = _appSet.callBtnSz.iHeight;
            numImgWidth.Value = _appSet.callBtnSz.iWidth;
            numImgCount.Value = _appSet.callBtnSz.iCount;
            numTxtHeight.Value = _appSet.callBtnSz.tHeight;
            numTxtWidth.Value = _appSet.callBtnSz.tWidth;
            numTxtCount.Value = _appSet.callBtnSz.tCount;
            cbConfirm.Checked = _appSet.callBtnSz.confirm;
            cbMonitor.Checked = _appSet.callBtnSz.monitor;
            cbOrder.Checked = _appSet.callBtnSz.order;
            ntxtCard.Text = _appSet.callBtnSz.card;
            ntxtPin.Text = _appSet.callBtnSz.pin;

            numImgHeight.Focus();
        }
        #endregion

        #region Events
        /// <summary>
        /// Runs on every close. Only a DialogResult of OK, set by the Ok menu item, leads to a
        /// save; Cancel or any other close skips straight to disposal.
        /// </summary>
        private void Options_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                try
                {
                    // The wait cursor covers the serialize-and-write in SaveOptions and is reset
                    // on both the success path and the failure path.
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    SaveOptions();
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                }
                catch (Exception exp)
                {
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                    MessageBox.Show(exp.Message.ToString(), "Error.");
                    // The error is reported, the menu is reattached to the form and the close is
                    // cancelled, so the edited options stay on screen.
                    this.Menu = mnuOption;
                    e.Cancel = true;
                    return;
                }
            }

            // The input panel, the options panel with its children and the menu are disposed on
            // every close that goes ahead.
            ipnlEntry.Dispose();

            pnlOptions.Dispose();
            mnuOption.Dispose();
        }

        /// <summary>
        /// When the soft input panel opens, the options panel is shortened to the height of the
        /// desktop area left visible, and AutoScroll lets the user reach controls below it. When
        /// the input panel closes, the panel takes the form height kept in _origHeight.
        /// </summary>
        private void ipnlEntry_EnabledChanged(object sender, EventArgs e)
        {
            // The event can fire before Load has built the panel, when there is nothing to resize.
            if (pnlOptions == null) return;

            if (ipnlEntry.Enabled == true)
            {
                _visibleRect = ipnlEntry.VisibleDesktop;
                pnlOptions.Height = _visibleRect.Height;
            }
            else
            {
                _visibleRect = ipnlEntry.VisibleDesktop;
                pnlOptions.Height = _origHeight;
            }
        }

        /// <summary>
        /// Keeps the restore height current, so hiding the input panel after a resize uses the new
        /// form height.
        /// </summary>
        private void Options_Resize(object sender, EventArgs e)
        {
            _origHeight = this.Size.Height;
        }

        /// <summary>
        /// In Windows Forms, setting DialogResult is what ends a modal dialog. The saving itself
        /// happens in Options_Closing.
        /// </summary>
        private void smnuOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void smnuCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Lays out a grid in panel coordinates. Each row resets x to cntlSz.m4 and moves y down by
        /// the previous row's height plus cntlSz.m4. Each cell advances x by its own width plus
        /// cntlSz.m4. All sizes come from CntlSz, built from _dpiX and the current form size.
        /// </summary>
        private void CreateOptionsPanel()
        {
            CntlSz cntlSz = new CntlSz(_dpiX, this.Size.Width, this.Size.Height);

            int x = 0;
            int y = 0;

            // Disposing an earlier panel lets the method run again without leaving the old panel
            // and its controls on the form.
            if (pnlOptions != null) pnlOptions.Dispose();

            // create options panel
            pnlOptions = new Panel();
            // Starts at the size CntlSz gives. The height is replaced at the end by the height of
            // the content.
            pnlOptions.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.sWidth, cntlSz.sHeight);
            pnlOptions.AutoScroll = true;
            // Parent makes the panel a child of the form. The background is copied from the form
            // only after that, so the panel matches it.
            pnlOptions.Parent = this;
            pnlOptions.BackColor = pnlOptions.Parent.BackColor;
            pnlOptions.BringToFront();

            x += cntlSz.m4;
            y += cntlSz.m4;

            // Header trace: x is now m4 + w75 + m4. Each later row gives its first numeric column
            // the same x (m4, then + w75 + m4), so "Picture" sits over the picture pickers. "Text"
            // sits w50 + m4 further right, over the text pickers.
            x = x + cntlSz.w75 + cntlSz.m4;

            Label lblHeader1 = new Label();
            lblHeader1.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w50, cntlSz.h16);
            lblHeader1.TextAlign = ContentAlignment.TopCenter;
            lblHeader1.Text = "Picture";
            lblHeader1.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Bold);
            lblHeader1.ForeColor = Color.Green;
            lblHeader1.Parent = pnlOptions;

            x = x + cntlSz.w50 + cntlSz.m4;
            Label lblHeader2 = new Label();
            lblHeader2.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w50, cntlSz.h16);
            lblHeader2.TextAlign = ContentAlignment.TopCenter;
            lblHeader2.Text = "Text";
            lblHeader2.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Bold);
            lblHeader2.ForeColor = Color.Green;
            lblHeader2.Parent = pnlOptions;

            x = cntlSz.m4;
            y = y + cntlSz.h16 + cntlSz.m4;

            Label lblWidth = new Label();
            lblWidth.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w75, cntlSz.h20);
            lblWidth.TextAlign = ContentAlignment.TopRight;
            lblWidth.Text = "Width:";
            lblWidth.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Bold);
            lblWidth.Parent = pnlOptions;

            x = x + cntlSz.w75 + cntlSz.m4;
            numImgWidth = new NumericUpDown();
            numImgWidth.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w50, cntlSz.h20);
            numImgWidth.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Regular);
            // These ranges bound what can be saved: widths and heights run from 20 to 120, and the
            // column counts set below run from 1 to 20.
            numImgWidth.Minimum = 20;
            numImgWidth.Maximum = 120;
            numImgWidth.Parent = pnlOptions;

            x = x + cntlSz.w50 + cntlSz.m4;
            numTxtWidth = new NumericUpDown();
            numTxtWidth.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w50, cntlSz.h20);
            numTxtWidth.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Regular);
            numTxtWidth.Minimum = 20;
            numTxtWidth.Maximum = 120;
            numTxtWidth.Parent = pnlOptions;

            x = cntlSz.m4;
            y = y + cntlSz.h20 + cntlSz.m4;

            Label lblHeight = new Label();
            lblHeight.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w75, cntlSz.h20);
            lblHeight.TextAlign = ContentAlignment.TopRight;
            lblHeight.Text = "Height:";
            lblHeight.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Bold);
            lblHeight.Parent = pnlOptions;

            x = x + cntlSz.w75 + cntlSz.m4;
            numImgHeight = new NumericUpDown();
            numImgHeight.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w50, cntlSz.h20);
            numImgHeight.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Regular);
            numImgHeight.Minimum = 20;
            numImgHeight.Maximum = 120;
            numImgHeight.Parent = pnlOptions;

            x = x + cntlSz.w50 + cntlSz.m4;
            numTxtHeight = new NumericUpDown();
            numTxtHeight.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w50, cntlSz.h20);
            numTxtHeight.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Regular);
            numTxtHeight.Minimum = 20;
            numTxtHeight.Maximum = 120;
            numTxtHeight.Parent = pnlOptions;

            x = cntlSz.m4;
            y = y + cntlSz.h20 + cntlSz.m4;

            Label lblColumns = new Label();
            lblColumns.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w75, cntlSz.h20);
            lblColumns.TextAlign = ContentAlignment.TopRight;
            lblColumns.Text = "Columns:";
            lblColumns.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Bold);
            lblColumns.Parent = pnlOptions;

            x = x + cntlSz.w75 + cntlSz.m4;
            numImgCount = new NumericUpDown();
            numImgCount.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w50, cntlSz.h20);
            numImgCount.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Regular);
            numImgCount.Minimum = 1;
            numImgCount.Maximum = 20;
            numImgCount.Parent = pnlOptions;

            x = x + cntlSz.w50 + cntlSz.m4;
            numTxtCount = new NumericUpDown();
            numTxtCount.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w50, cntlSz.h20);
            numTxtCount.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Regular);
            numTxtCount.Minimum = 1;
            numTxtCount.Maximum = 20;
            numTxtCount.Parent = pnlOptions;

            x = cntlSz.m4;
            y = y + cntlSz.h20 + cntlSz.m4;

            // The check box rows use the wider w150 label column, so each check box sits further
            // right than the numeric pickers.
            Label lblConfirm = new Label();
            lblConfirm.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w150, cntlSz.h20);
            lblConfirm.TextAlign = ContentAlignment.TopRight;
            lblConfirm.Text = "Prompt Before Calling:";
            lblConfirm.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Bold);
            lblConfirm.Parent = pnlOptions;

            x = x + cntlSz.w150 + cntlSz.m4;
            cbConfirm = new CheckBox();
            cbConfirm.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w50, cntlSz.h20);
            cbConfirm.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Regular);
            cbConfirm.Parent = pnlOptions;

            x = cntlSz.m4;
            y = y + cntlSz.h20 + cntlSz.m4;
            Label lblMonitor = new Label();
            lblMonitor.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w150, cntlSz.h20);
            lblMonitor.TextAlign = ContentAlignment.TopRight;
            lblMonitor.Text = "Monitor Incoming Calls:";
            lblMonitor.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Bold);
            lblMonitor.Parent = pnlOptions;

            x = x + cntlSz.w150 + cntlSz.m4;
            cbMonitor = new CheckBox();
            cbMonitor.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w50, cntlSz.h20);
            cbMonitor.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Regular);
            cbMonitor.Parent = pnlOptions;

            x = cntlSz.m4;
            y = y + cntlSz.h20 + cntlSz.m4;
            Label lblOrder = new Label();
            lblOrder.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w150, cntlSz.h20);
            lblOrder.TextAlign = ContentAlignment.TopRight;
            lblOrder.Text = "Pictures First in Dialpad:";
            lblOrder.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Bold);
            lblOrder.Parent = pnlOptions;

            x = x + cntlSz.w150 + cntlSz.m4;
            cbOrder = new CheckBox();
            cbOrder.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w50, cntlSz.h20);
            cbOrder.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Regular);
            cbOrder.Parent = pnlOptions;

            x = cntlSz.m4;
            y = y + cntlSz.h20 + cntlSz.m4;

            // The card and PIN rows use w100 for both label and box. Their values stay text and
            // are copied to and from callBtnSz without conversion.
            Label lblCard = new Label();
            lblCard.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w100, cntlSz.h20);
            lblCard.TextAlign = ContentAlignment.TopRight;
            lblCard.Text = "Calling Card:";
            lblCard.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Bold);
            lblCard.Parent = pnlOptions;

            x = x + cntlSz.w100 + cntlSz.m4;
            ntxtCard = new NumericTextBox();
            ntxtCard.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w100, cntlSz.h20);
            ntxtCard.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Regular);
            ntxtCard.AllowDecimal = false;
            ntxtCard.AllowNegative = false;
            ntxtCard.AllowSpace = false;
            ntxtCard.Parent = pnlOptions;

            x = cntlSz.m4;
            y = y + cntlSz.h20 + cntlSz.m4;
            Label lblPin = new Label();
            lblPin.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w100, cntlSz.h20);
            lblPin.TextAlign = ContentAlignment.TopRight;
            lblPin.Text = "Card PIN:";
            lblPin.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Bold);
            lblPin.Parent = pnlOptions;

            x = x + cntlSz.w100 + cntlSz.m4;
            ntxtPin = new NumericTextBox();
            ntxtPin.Bounds = new System.Drawing.Rectangle(x, y, cntlSz.w100, cntlSz.h20);
            ntxtPin.Font = new System.Drawing.Font("Tahoma", 8F, FontStyle.Regular);
            ntxtPin.AllowDecimal = false;
            ntxtPin.AllowNegative = false;
            ntxtPin.AllowSpace = false;
            ntxtPin.Parent = pnlOptions;

            // y still holds the top of the PIN row, so the panel height becomes that row's top
            // plus h32 and one margin. This replaces the sHeight given at creation.
            pnlOptions.Height = y + cntlSz.h32 + cntlSz.m4;
            // The labels and inputs already joined pnlOptions through their Parent assignments
            // above.
            pnlOptions.Controls.Add(lblHeader1);
            pnlOptions.Controls.Add(lblHeader2);

            pnlOptions.Controls.Add(lblWidth);
            pnlOptions.Controls.Add(numImgWidth);
            pnlOptions.Controls.Add(numTxtWidth);
            pnlOptions.Controls.Add(lblHeight);
            pnlOptions.Controls.Add(numImgHeight);
            pnlOptions.Controls.Add(numTxtHeight);
            pnlOptions.Controls.Add(lblColumns);
            pnlOptions.Controls.Add(numImgCount);
            pnlOptions.Controls.Add(numTxtCount);

            pnlOptions.Controls.Add(lblCard);
            pnlOptions.Controls.Add(ntxtCard);
            pnlOptions.Controls.Add(lblPin);
            pnlOptions.Controls.Add(ntxtPin);
        }

        /// <summary>
        /// Copies each control back into callBtnSz, casting the decimal picker values to int, then
        /// serializes _appSet and writes it as the settings document. It relies on Load having set
        /// _appSet. Any exception reaches the catch in Options_Closing, which keeps the form open.
        /// </summary>
        private void SaveOptions()
        {
            _appSet.callBtnSz.iHeight = (int)numImgHeight.Value;
            _appSet.callBtnSz.iWidth = (int)numImgWidth.Value;
            _appSet.callBtnSz.iCount = (int)numImgCount.Value;
            _appSet.callBtnSz.tHeight = (int)numTxtHeight.Value;
            _appSet.callBtnSz.tWidth = (int)numTxtWidth.Value;
            _appSet.callBtnSz.tCount = (int)numTxtCount.Value;
            _appSet.callBtnSz.confirm = cbConfirm.Checked;
            _appSet.callBtnSz.monitor = cbMonitor.Checked;
            _appSet.callBtnSz.order = cbOrder.Checked;
            _appSet.callBtnSz.card = ntxtCard.Text;
            _appSet.callBtnSz.pin = ntxtPin.Text;

            FileDirIO.SetAppSettingDoc(AppSer.SerializeObject(_appSet));
        }
        #endregion

        #region Designer stuff
        /// <summary>
        /// components is disposed only on an explicit Dispose call (disposing true) and only when
        /// it is set. The base form disposal always follows.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the Ok and Cancel items into the form menu, the input panel's EnabledChanged
        /// handler, and the form's Load, Closing and Resize events. Because AutoScaleMode is Dpi,
        /// the 240 by 268 client size is scaled from a 96 dpi baseline.
        /// </summary>
        private void InitializeComponent()
        {
            this.mnuOption = new MainMenu();
            this.smnuOk = new System.Windows.Forms.MenuItem();
            this.smnuCancel = new System.Windows.Forms.MenuItem();
            this.ipnlEntry = new Microsoft.WindowsCE.Forms.InputPanel();
            this.SuspendLayout();
            // 
            // mnuOption
            // 
            this.mnuOption.MenuItems.Add(this.smnuOk);
            this.mnuOption.MenuItems.Add(this.smnuCancel);
            // 
            // smnuOk
            // 
            this.smnuOk.Text = "Ok";
            this.smnuOk.Click += new System.EventHandler(this.smnuOk_Click);
            // 
            // smnuCancel
            // 
            this.smnuCancel.Text = "Cancel";
            this.smnuCancel.Click += new System.EventHandler(this.smnuCancel_Click);
            // 
            // ipnlEntry
            // 
            this.ipnlEntry.EnabledChanged += new System.EventHandler(this.ipnlEntry_EnabledChanged);
            // 
            // OptionsFm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Menu = this.mnuOption;
            this.MinimizeBox = false;
            this.Name = "OptionsFm";
            this.Text = "ECC 1.0 Options";
            this.Resize += new System.EventHandler(this.Options_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Options_Closing);
            this.Load += new System.EventHandler(this.Options_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
