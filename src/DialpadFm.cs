/*
 * Builds a grid of speed-dial buttons from a saved settings document, dials the number behind a
 * tapped button, and watches phone state so it can offer to add recent callers to contacts. On
 * load it reads the screen DPI, subscribes to the incoming-call and call-talking system states,
 * then either loads the settings file or writes a default one, and passes the settings to
 * CreateDialPad. The Options and Buttons menu items show dialog forms and rebuild the pad from the
 * settings those forms hand back. A trial gate kept in static fields (_IsReg, _IsAbort, _DateTime)
 * is checked through DisplayMessage before dialing or opening contacts. The two static caller
 * lists are filled by the state handlers, then matched and cleared by ProcessCallers when a call
 * ends.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using System.Reflection;

using Microsoft.WindowsCE.Forms;
using Microsoft.WindowsMobile.Status;
using Microsoft.WindowsMobile.Telephony;
using Microsoft.WindowsMobile.PocketOutlook;

using DrasaVan.Mobile.AppTrial;

namespace DrasaVan.Mobile.EZCallContact_PPCWIN
{
    /// <summary>
    /// Summary description for DialpadFm.
    /// </summary>
    public class DialpadFm : System.Windows.Forms.Form
    {
        #region Initilization

        #region Components

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mnuCall;
        private System.Windows.Forms.MenuItem smnuPad;
        private System.Windows.Forms.MenuItem smnuContacts;
        private System.Windows.Forms.MenuItem smnuPadOptions;
        private System.Windows.Forms.MenuItem smnuPadButtons;
        private System.Windows.Forms.MenuItem smnuUnlock;
        private Microsoft.WindowsCE.Forms.InputPanel ipnlEntry;
        private System.Windows.Forms.Panel pnlDialPad;

        /// <summary>
        /// Horizontal DPI read once in DialpadFm_Load; it is handed to every child form and to
        /// CntlSz so that button sizes stored in settings are scaled to the screen.
        /// </summary>
        private static int _dpiX;
        /// <summary>
        /// True when the stored registration matches this device's ID or owner name, or after an
        /// unlock dialog returns Yes; while it is false, every gated action runs DisplayMessage
        /// first.
        /// </summary>
        private static bool _IsReg;
        /// <summary>
        /// Set by DisplayMessage; when it is true, Dial_Click, smnuContacts_Click and
        /// ProcessCallers return before doing their work.
        /// </summary>
        private static bool _IsAbort;
        /// <summary>
        /// Copied from callBtnSz.confirm; when true, Dial_Click asks before placing a call.
        /// </summary>
        private static bool _IsConfirm;
        /// <summary>
        /// Copied from callBtnSz.monitor; when false, both phone-state handlers ignore every
        /// change.
        /// </summary>
        private static bool _IsMonitor;
        /// <summary>
        /// Copied from callBtnSz.order; true puts image buttons above text buttons, false reverses
        /// the order.
        /// </summary>
        private static bool _IsOrder;
        /// <summary>
        /// Install date from the settings document; DisplayMessage counts trial days from it.
        /// </summary>
        private static DateTime _DateTime;
        /// <summary>
        /// The SystemState objects are held in fields so that they, and the Changed handlers
        /// attached in DialpadFm_Load, stay referenced while the form lives.
        /// </summary>
        private static SystemState _callTalkSt;
        private static SystemState _callIncomSt;

        /// <summary>
        /// Callers recorded by CallIncomSt_Changed that had no matching Outlook contact, kept until
        /// ProcessCallers clears them.
        /// </summary>
        private static System.Collections.ArrayList _callIncom = new System.Collections.ArrayList();
        /// <summary>
        /// Callers recorded each time a call starts talking; ProcessCallers matches them by number
        /// against _callIncom.
        /// </summary>
        private static System.Collections.ArrayList _callTalk = new System.Collections.ArrayList();

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mnuCall = new System.Windows.Forms.MainMenu();
            this.smnuPad = new System.Windows.Forms.MenuItem();
            this.smnuUnlock = new System.Windows.Forms.MenuItem();
            this.smnuPadOptions = new System.Windows.Forms.MenuItem();
            this.smnuPadButtons = new System.Windows.Forms.MenuItem();
            this.smnuContacts = new System.Windows.Forms.MenuItem();
            this.ipnlEntry = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlDialPad = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // mnuCall
            // 
            this.mnuCall.MenuItems.Add(this.smnuPad);
            this.mnuCall.MenuItems.Add(this.smnuContacts);
            // 
            // smnuPad
            // 
            this.smnuPad.MenuItems.Add(this.smnuUnlock);
            this.smnuPad.MenuItems.Add(this.smnuPadOptions);
            this.smnuPad.MenuItems.Add(this.smnuPadButtons);
            this.smnuPad.Text = "Dialpad";
            this.smnuPad.Click += new System.EventHandler(this.smnuContacts_Click);
            // 
            // smnuUnlock
            // 
            this.smnuUnlock.Text = "Unlock";
            this.smnuUnlock.Click += new System.EventHandler(this.smnuUnlock_Click);
            // 
            // smnuPadOptions
            // 
            this.smnuPadOptions.Text = "Options";
            this.smnuPadOptions.Click += new System.EventHandler(this.smnuPadOptions_Click);
            // 
            // smnuPadButtons
            // 
            this.smnuPadButtons.Text = "Buttons";
            this.smnuPadButtons.Click += new System.EventHandler(this.smnuPadButtons_Click);
            // 
            // smnuContacts
            // 
            this.smnuContacts.Text = "Contacts";
            this.smnuContacts.Click += new System.EventHandler(this.smnuContacts_Click);
            // 
            // pnlDialPad
            // 
            this.pnlDialPad.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlDialPad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDialPad.Location = new System.Drawing.Point(0, 0);
            this.pnlDialPad.Name = "pnlDialPad";
            this.pnlDialPad.Size = new System.Drawing.Size(240, 268);
            // 
            // DialpadFm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.pnlDialPad);
            this.KeyPreview = true;
            this.Menu = this.mnuCall;
            this.Name = "DialpadFm";
            this.Text = "ECC 1.0 Dialpad";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DialpadFm_Closing);
            this.GotFocus += new System.EventHandler(this.DialpadFm_GotFocus);
            this.Load += new System.EventHandler(this.DialpadFm_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Only builds the designer controls; the DPI, state subscriptions, settings and buttons
        /// are all set up later in DialpadFm_Load.
        /// </summary>
        public DialpadFm()
        {
            InitializeComponent();
        }
        #endregion

        #region Form Events

        #region Main Form

        /// <summary>
        /// DialpadFm_Load - get the device DPI and create the custom dial pad.
        /// </summary>
        private void DialpadFm_Load(object sender, System.EventArgs e)
        {
            // A Graphics object is created only to read DpiX and is disposed straight away.
            Graphics grx = this.CreateGraphics();
            _dpiX = Convert.ToInt32(grx.DpiX);
            grx.Dispose();

            #region phone can call status

            // Fires when the incoming-call state flips; the handler records unknown callers.
            _callIncomSt = new SystemState(SystemProperty.PhoneIncomingCall);
            _callIncomSt.Changed += new ChangeEventHandler(CallIncomSt_Changed);

            // Fires when the talking state flips; going true records the caller, going false runs
            // ProcessCallers.
            _callTalkSt = new SystemState(SystemProperty.PhoneCallTalking);
            _callTalkSt.Changed += new ChangeEventHandler(CallTalkSt_Changed);

            #endregion

            #region read / create application setting document

            try
            {
                // In the first-run branch this instance is filled in place; when a settings file
                // exists it is replaced by the deserialized document.
                AppSet appSet = new AppSet();
                if (FileDirIO.IsFileExists(FileDirIO.GetAppDir() + "\\Setting.dat") == true)
                {
                    #region retrive appset var

                    // If the device ID or owner lookup throws, it is replaced by an empty string,
                    // so a failing lookup never stops the form from loading.
                    string _deviceID = string.Empty;
                    string _owner = string.Empty;
                    try
                    {
                        _deviceID = DeviceID.GetDeviceID();
                    }
                    catch
                    {
                        _deviceID = string.Empty;
                    }

                    try
                    {
                        _owner = OwnerInfo.GetOwnerName();

                    }
                    catch
                    {
                        _owner = string.Empty;
                    }

                    // Any failure in reading or deserializing the settings throws into the outer
                    // catch, so the pad is not built and only the error box is shown.
                    appSet = AppSer.DeserializeObject(FileDirIO.GetAppSettingDoc());
                    _IsConfirm = appSet.callBtnSz.confirm;
                    _IsMonitor = appSet.callBtnSz.monitor;
                    _IsOrder = appSet.callBtnSz.order;
                    // dateInst is written with ToShortDateString in the first-run branch and
                    // parsed here with the current culture; text that cannot be parsed throws into
                    // the outer catch.
                    _DateTime = DateTime.Parse(appSet.dateInst.Trim());
                    // A match on either the device ID or the owner name is enough to count as
                    // registered.
                    if (appSet.regApp.KEY == _deviceID || appSet.regApp.OWN == _owner)
                    {
                        _IsReg = true;
                        _IsAbort = false;
                    }
                    else
                    {
                        _IsReg = false;
                        _IsAbort = false;
                    }

                    #endregion
                }
                else
                {
                    // first time running the application so create setting doc
                    _IsReg = false;
                    // Defaults for a first run: icon buttons are 40 by 40 with five per row, text
                    // buttons are 50 by 25 with four per row, and confirm, monitor and order are
                    // all on. callBtns is not assigned here.
                    _IsAbort = false;
                    RegApp regApp = new RegApp();
                    regApp.KEY = "N";
                    regApp.OWN = "N";
                    appSet.regApp = regApp;
                    appSet.dateInst = DateTime.Now.Date.ToShortDateString();
                    _DateTime = DateTime.Now.Date;
                    appSet.category = "Business,Personal";
                    CallBtnSz callBtnSz = new CallBtnSz();
                    callBtnSz.iWidth = 40;
                    callBtnSz.iHeight = 40;
                    callBtnSz.iCount = 5;
                    callBtnSz.tWidth = 50;
                    callBtnSz.tHeight = 25;
                    callBtnSz.tCount = 4;
                    callBtnSz.confirm = true;
                    callBtnSz.monitor = true;
                    callBtnSz.order = true;
                    appSet.callBtnSz = callBtnSz;
                    _IsConfirm = callBtnSz.confirm;
                    _IsMonitor = callBtnSz.monitor;
                    _IsOrder = callBtnSz.order;
                    // The defaults are saved before the pad is built, so the next load takes the
                    // settings-file branch.
                    FileDirIO.SetAppSettingDoc(AppSer.SerializeObject(appSet));
                }

                // create the callbuttons
                CreateDialPad(ref appSet);
                // The local reference is dropped; CreateDialPad keeps nothing from appSet except
                // the buttons it built.
                appSet = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Form Load Error.");
                // Reassigning Menu restores the main menu after the message box, the same step
                // that follows the other error boxes in this form.
                this.Menu = this.mnuCall;
            }

            #endregion
        }

        /// <summary>
        /// DialpadFm_Closing - release the input panel, dial pad and menu
        /// </summary>
        private void DialpadFm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Releases the input panel, the dial-pad panel and its buttons, and the menu when the
            // form closes; the handler never cancels the close.
            this.ipnlEntry.Dispose();
            this.pnlDialPad.Controls.Clear();
            this.pnlDialPad.Dispose();
            this.mnuCall.Dispose();
        }

        /// <summary>
        /// DialpadFm_GotFocus - remove the sip when the form gets the focus back.
        /// </summary>
        private void DialpadFm_GotFocus(object sender, System.EventArgs e)
        {
            // Hides the soft input panel whenever the form regains focus, for example after a
            // child dialog closes.
            if (this.ipnlEntry.Enabled)
            {
                this.ipnlEntry.Enabled = false;
            }
        }

        #endregion

        #region Menu Options

        /// <summary>
        /// smnuPadOptions_Click - pop the options form
        /// </summary>
        private void smnuPadOptions_Click(object sender, System.EventArgs e)
        {
            try
            {
                #region call option form

                // The Options dialog is modal, and its _appSet is read after it closes whatever
                // button ended it, so the settings it holds are always applied.
                OptionsFm optionsFm = new OptionsFm();
                optionsFm._dpiX = _dpiX;
                optionsFm.ShowDialog();
                AppSet appSet = optionsFm._appSet;
                optionsFm.Dispose();

                #endregion

                // The three flags are refreshed before the rebuild so that the order setting takes
                // effect in CreateDialPad.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                _IsConfirm = appSet.callBtnSz.confirm;
                _IsMonitor = appSet.callBtnSz.monitor;
                _IsOrder = appSet.callBtnSz.order;
                CreateDialPad(ref appSet);
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                appSet = null;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message.ToString(), "Error.");
                this.Menu = this.mnuCall;
            }
        }

        /// <summary>
        /// smnuPadButtons_Click - pop the buttons form
        /// </summary>
        private void smnuPadButtons_Click(object sender, System.EventArgs e)
        {
            try
            {
                #region call buttons form

                // Same flow as Options, except that the confirm, monitor and order flags are left
                // as they were and only the buttons are rebuilt.
                ButtonFm buttonFm = new ButtonFm();
                buttonFm._dpiX = _dpiX;
                buttonFm.ShowDialog();
                AppSet appSet = buttonFm._appSet;
                buttonFm.Dispose();

                #endregion

                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                CreateDialPad(ref appSet);
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                appSet = null;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message.ToString(), "Error.");
                this.Menu = this.mnuCall;
            }
        }

        /// <summary>
        /// smnuContacts_Click - display the contacts
        /// </summary>
        private void smnuContacts_Click(object sender, System.EventArgs e)
        {
            try
            {
                // For an unregistered copy, DisplayMessage shows the trial notice and sets
                // _IsAbort, which the next check reads.
                if (_IsReg == false)
                {
                    DisplayMessage();
                }

                if (_IsAbort)
                {
                    return;
                }

                #region call contacts form

                ContactFm _ContactFm = new ContactFm();
                _ContactFm._dpiX = _dpiX;

                // pass current caller detail
                _ContactFm._CallerName = string.Empty; //"" = will filter blank names
                // Empty caller details open the contacts form without a caller to prefill, unlike
                // the call from ProcessCallers.
                _ContactFm._CallerNumber = string.Empty;

                _ContactFm.ShowDialog();
                _ContactFm.Dispose();

                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error.");
                this.Menu = this.mnuCall;
            }
        }

        /// <summary>
        /// smnuUnlock_Click - pop the unlock form
        /// </summary>
        private void smnuUnlock_Click(object sender, System.EventArgs e)
        {
            // A registered copy shows a notice and returns without opening the unlock form.
            if (_IsReg)
            {
                MessageBox.Show("Already unlocked. For help contact us at support@vendor.example");
                this.Menu = this.mnuCall;
                return;
            }

            try
            {
                #region call unlock form

                UnlockFm unlockFm = new UnlockFm();
                DialogResult result = unlockFm.ShowDialog();
                // Only a Yes result from the unlock form counts as registered; _IsAbort is cleared
                // so that gated actions work at once.
                if (result == DialogResult.Yes)
                {
                    // key matches
                    _IsReg = true;
                    _IsAbort = false;
                }
                else
                {
                    //key did on match
                    _IsReg = false;
                }

                unlockFm.Dispose();

                #endregion
            }
            catch (Exception ex)
            {
                // Any error while showing the unlock form leaves the copy marked unregistered.
                _IsReg = false;
                MessageBox.Show(ex.Message.ToString(), "Error");
                this.Menu = this.mnuCall;
            }
        }

        #endregion

        #region Dial Button

        /// <summary>
        /// dial - dial the number
        /// </summary>
        private void Dial_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Same trial gate as smnuContacts_Click: DisplayMessage may set _IsAbort, and the
                // call is then skipped.
                if (_IsReg == false)
                {
                    DisplayMessage();
                }

                if (_IsAbort)
                {
                    return;
                }

                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                Control ctrl = (Control)sender;
                string dialNumber = "";
                string dialTitle = "";

                // The Name given in CreateImageButtons ("I") or CreateTextButtons ("T") decides
                // which button type to cast to; any other name leaves the number and title empty.
                switch (ctrl.Name)
                {
                    case "I":
                        #region image

                        CustPBtn myPB = (CustPBtn)sender;
                        dialNumber = myPB.Number;
                        dialTitle = myPB.Title;

                        break;
                        #endregion
                    case "T":
                        #region text
                        CustBtn myB = (CustBtn)sender;
                        dialNumber = myB.Number;
                        dialTitle = myB.Title;

                        break;
                        #endregion
                    default:
                        break;
                }

                #region confirm

                // With confirm on, the number and the button title are shown in a Yes/No box
                // before dialing.
                if (_IsConfirm)
                {
                    DialogResult wmresult;
                    wmresult = MessageBox.Show("Dial " + dialNumber,
                                               "Confirm Dial. - " + dialTitle,
                                               MessageBoxButtons.YesNo,
                                               MessageBoxIcon.Question ,
                                               MessageBoxDefaultButton.Button1);

                    // The close button raises a Closing event that will prevent
                    // us from closing as a popup. This Menu property sets us back
                    // as the main window, but has the nice side effect of showing
                    // the menu as we return to the main form
                    this.Menu = this.mnuCall;

                    // Returning here still runs the finally block, so the wait cursor is reset.
                    if (wmresult == DialogResult.No)
                    {
                        return;
                    }
                }

                #endregion

                #region dial

                // Phone.Talk hands the number to the platform dialer; an error from it lands in
                // the catch below.
                Phone phone = new Phone();
                phone.Talk(dialNumber);
                phone = null;

                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error Making Call.");
                this.Menu = this.mnuCall;
            }
            finally
            {
                // Resets the cursor on every exit, including the early returns for abort and for a
                // declined confirmation.
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        #region phone logs

        /// <summary>
        /// CallIncomSt_Changed - received incoming call details
        /// </summary>
        private void CallIncomSt_Changed(object sender, EventArgs e)
        {
            // Monitoring off means no callers are recorded, and ProcessCallers is never reached
            // from here.
            if (_IsMonitor == false)
            {
                return;
            }

            // Acts only when the state turns to an incoming call, not when the call stops ringing.
            if (SystemState.PhoneIncomingCall)
            {
                Contact caller = SystemState.PhoneIncomingCallerContact;
                // Only callers without a matching contact are recorded, since known contacts need
                // no add prompt.
                if (caller == null)
                {
                    IncomCaller ic = new IncomCaller(string.Empty);
                    ic.Name = SystemState.PhoneIncomingCallerName;
                    ic.Number = SystemState.PhoneIncomingCallerNumber;
                    _callIncom.Add(ic);
                }
                caller = null;
            }
        }

        /// <summary>
        /// CallTalkSt_Changed. - received talking call details
        /// </summary>
        private void CallTalkSt_Changed(object sender, EventArgs e)
        {
            if (_IsMonitor == false)
            {
                return;
            }

            // Talking true records the connected caller; any change to false is taken as the end
            // of a call.
            if (SystemState.PhoneCallTalking)
            {
                IncomCaller ic = new IncomCaller(string.Empty);
                ic.Name = SystemState.PhoneTalkingCallerName;
                ic.Number = SystemState.PhoneTalkingCallerNumber;
                _callTalk.Add(ic);
            }
            else
            {
                //phone disconnected so do check valid incoming and inbound call
                ProcessCallers();
            }
        }

        /// <summary>
        /// ProcessCallers - compare incoming and inbound nuber to list
        /// </summary>
        private void ProcessCallers()
        {
            // Each unknown incoming caller is checked against the callers that were actually
            // talked to; the inner break stops at the first match, so one incoming entry gives at
            // most one prompt. Example: incoming [A, B] and talking [B] prompt only for B.
            foreach (IncomCaller ic1 in _callIncom)
            {
                foreach (IncomCaller ic2 in _callTalk)
                {
                    if (ic2.Number == ic1.Number)
                    {
                        // do collection add or skip
                        DialogResult wmresult;
                        wmresult = MessageBox.Show("Do you want to add this number.",
                                                   ic1.Name + "," + ic1.Number,
                                                   MessageBoxButtons.YesNo,
                                                   MessageBoxIcon.Question,
                                                   MessageBoxDefaultButton.Button1);
                        if (wmresult == DialogResult.Yes)
                        {
                            // Gated the same way as the Contacts menu before the contacts form
                            // opens with this caller's name and number prefilled.
                            if (_IsReg == false)
                            {
                                DisplayMessage();
                            }

                            if (_IsAbort)
                            {
                                // Returning here skips ClearCallerDetails, so both lists keep
                                // their entries until a later call ends and this method finishes.
                                return;
                            }

                            #region call contacts form

                            ContactFm _ContactFm = new ContactFm();
                            _ContactFm._dpiX = _dpiX;

                            // pass current caller detail
                            _ContactFm._CallerName = ic1.Name;
                            _ContactFm._CallerNumber = ic1.Number;

                            _ContactFm.ShowDialog();
                            _ContactFm.Dispose();

                            #endregion
                        }
                        // Restores the main menu after the message box, whichever answer was
                        // chosen.
                        this.Menu = this.mnuCall;
                        break;
                    }
                }
            }

            // Both lists are emptied after every entry has been checked.
            ClearCallerDetails();
        }

        #endregion

        #endregion

        #region Custom Events

        /// <summary>
        /// CreateDialPad - create custom dial pad and it will save the buttons sizing.
        /// </summary>
        private void CreateDialPad(ref AppSet appSet)
        {
            // Old buttons and their pictures are disposed before the collection is cleared so a
            // rebuild after Options or Buttons does not leak images and handles. A disposed button
            // leaves the collection, so the loop walks a copy of it.
            foreach (Control ctl in new ArrayList(pnlDialPad.Controls))
            {
                // Only CustPBtn buttons carry a Bitmap, made in CreateImageButtons, which is
                // released along with the button.
                if (ctl is CustPBtn) ((CustPBtn)ctl).Image.Dispose();
                ctl.Dispose();
            }
            pnlDialPad.Controls.Clear();

            // With no saved buttons the panel is left empty after the clear above.
            if (appSet.callBtns == null)
            {
                return;
            }
            if (appSet.callBtns.Length < 1)
            {
                return;
            }

            #region create callbuttons

            // CntlSz turns stored sizes into pixels for this DPI and form size; m4 is used as both
            // the outer margin and the gap between buttons.
            CntlSz SZ = new CntlSz(_dpiX, this.Size.Width, this.Size.Height);
            bool pgBreak = false;
            int marginX = SZ.m4;
            int yLoc = SZ.m4;

            // Both builders start from the same left margin and pass back the y of the row after
            // their last full row.
            if (_IsOrder)
            {
                CreateImageButtons(ref appSet, SZ, marginX, yLoc, out pgBreak, out yLoc);
                // pgBreak true means the last row is only partly filled, so the returned y still
                // points at that row and one row height plus a gap is added. Example: with iCount
                // 5 and 7 image buttons, rows hold 5 and then 2, so text buttons start below the
                // second row.
                if (pgBreak)
                {
                    yLoc = yLoc + SZ.NewSize(appSet.callBtnSz.iHeight) + SZ.m4;
                }
                CreateTextButtons(ref appSet, SZ, marginX, yLoc, out pgBreak, out yLoc);
            }
            else
            {
                CreateTextButtons(ref appSet, SZ, marginX, yLoc, out pgBreak, out yLoc);
                if (pgBreak)
                {
                    // Same step for text rows, using tHeight, before the image buttons are laid
                    // out.
                    yLoc = yLoc + SZ.NewSize(appSet.callBtnSz.tHeight) + SZ.m4;
                }
                CreateImageButtons(ref appSet, SZ, marginX, yLoc, out pgBreak, out yLoc);
            }

            #endregion
        }

        /// <summary>
        /// CreateImageButtons - draw the icons
        /// </summary>
        private void CreateImageButtons(ref AppSet appSet, CntlSz SZ, int xLoc, int yLoc, out bool pgBreak, out int yLocNew)
        {
            // The executing assembly supplies the embedded placeholder image.
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            CallBtn callBtn;
            pgBreak = false;
            yLocNew = yLoc;
            int loopC = 0;
            // Walks every entry but builds only type "I"; the loop counter used for wrapping
            // counts image buttons only.
            for (int i = 0; i < appSet.callBtns.Length; i++)
            {
                callBtn = appSet.callBtns[i];
                if (callBtn.Type == "I")
                {
                    CustPBtn _buttonP = new CustPBtn();
                    _buttonP.Name = "I";
                    _buttonP.Bounds = new Rectangle(xLoc,
                                                    yLoc,
                                                    SZ.NewSize(appSet.callBtnSz.iWidth),
                                                    SZ.NewSize(appSet.callBtnSz.iHeight));
                    _buttonP.Stretch = true;
                    // "none" or a picture path that does not exist both fall back to the embedded
                    // placeholder; otherwise the file is loaded from its path.
                    if (callBtn.Data == "none")
                    {
                        _buttonP.Image = new Bitmap(thisExe.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.User.gif"));
                    }
                    else if (FileDirIO.IsFileExists(callBtn.Data))
                    {
                        _buttonP.Image = new Bitmap(callBtn.Data);
                    }
                    else
                    {
                        _buttonP.Image = new Bitmap(thisExe.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.User.gif"));
                    }
                    _buttonP.Title = callBtn.Name;
                    _buttonP.Number = callBtn.Number;
                    // Every button shares Dial_Click, which reads Number and Title back from the
                    // sender.
                    _buttonP.Click += new EventHandler(Dial_Click);
                    _buttonP.Parent = this.pnlDialPad;
                    // The background matches the panel so that the picture edges blend in.
                    _buttonP.BackColor = _buttonP.Parent.BackColor;
                    pnlDialPad.Controls.Add(_buttonP);

                    loopC = loopC + 1;
                    // Below the per-row count, x moves one button width plus a gap; on reaching
                    // the count, x returns to the margin, y drops one row, and yLocNew records it.
                    // With iCount 0 or less neither branch runs and every button gets the same
                    // spot.
                    if (loopC < appSet.callBtnSz.iCount)
                    {
                        xLoc = xLoc + SZ.NewSize(appSet.callBtnSz.iWidth) + SZ.m4;
                        pgBreak = true;
                    }
                    else if (loopC == appSet.callBtnSz.iCount)
                    {
                        loopC = 0;
                        xLoc = SZ.m4;
                        yLoc = yLoc + SZ.NewSize(appSet.callBtnSz.iHeight) + SZ.m4;
                        yLocNew = yLoc;
                        pgBreak = false;
                    }
                }
            }
        }

        /// <summary>
        /// CreateTextButtons - draw the text
        /// </summary>
        private void CreateTextButtons(ref AppSet appSet, CntlSz SZ, int xLoc, int yLoc, out bool pgBreak, out int yLocNew)
        {
            CallBtn callBtn;
            CustBtn _buttonT;
            pgBreak = false;
            yLocNew = yLoc;
            int loopC = 0;
            // Same row-wrapping as CreateImageButtons, but for type "T" entries, using tWidth,
            // tHeight and tCount.
            for (int i = 0; i < appSet.callBtns.Length; i++)
            {
                callBtn = appSet.callBtns[i];
                if (callBtn.Type == "T")
                {
                    _buttonT = new CustBtn();
                    _buttonT.Name = "T";
                    _buttonT.Bounds = new Rectangle(xLoc,
                                                    yLoc,
                                                    SZ.NewSize(appSet.callBtnSz.tWidth),
                                                    SZ.NewSize(appSet.callBtnSz.tHeight));
                    _buttonT.Title = callBtn.Name;
                    _buttonT.Number = callBtn.Number;
                    _buttonT.Text = callBtn.Name;
                    _buttonT.ForeColor = Color.Black;
                    // The colors come from the values stored in the button entry; the border is
                    // set to the back color, so it blends with the button.
                    _buttonT.BackColor = MyColor.GetBackColor(callBtn.ColorBack);
                    _buttonT.ForeColor = MyColor.GetForeColor(callBtn.ColorFore);
                    _buttonT.border = _buttonT.BackColor;
                    _buttonT.Click += new EventHandler(Dial_Click);
                    _buttonT.Parent = this.pnlDialPad;
                    pnlDialPad.Controls.Add(_buttonT);

                    loopC = loopC + 1;
                    if (loopC < appSet.callBtnSz.tCount)
                    {
                        xLoc = xLoc + SZ.NewSize(appSet.callBtnSz.tWidth) + SZ.m4;
                        pgBreak = true;
                    }
                    else if (loopC == appSet.callBtnSz.tCount)
                    {
                        loopC = 0;
                        xLoc = SZ.m4;
                        yLoc = yLoc + SZ.NewSize(appSet.callBtnSz.tHeight) + SZ.m4;
                        yLocNew = yLoc;
                        pgBreak = false;
                    }
                }
            }
        }

        /// <summary>
        /// ClearCallerDetails - clear the arraylist contents
        /// </summary>
        private void ClearCallerDetails()
        {
            // Both lists are static, so clearing them here affects the next call cycle as well.
            _callIncom.Clear();
            _callTalk.Clear();
        }

        /// <summary>
        /// DisplayMessage - display the nag message
        /// </summary>
        private void DisplayMessage()
        {
            try
            {
                // check if trial period
                Cursor.Current = Cursors.WaitCursor;
                DateTime dt = DateTime.Now.Date;
                TimeSpan ts;
                // Whole days since the install date, counted by calendar date only, so the time of
                // day does not matter.
                ts = dt.Date - _DateTime.Date;
                int intDif = Convert.ToInt32(ts.Days);

                DialogResult wmresult;
                // Days 0 to 14 are the trial: v = 14 − days, so day 0 shows 14 days left and day
                // 14 shows 0. A date before the install date (a negative count) or day 15 and
                // later ends the trial and sets _IsAbort.
                if (intDif > -1 && intDif < 15)
                {
                    int v = 15 - 1 - Convert.ToInt32(intDif);
                    wmresult = MessageBox.Show(v.ToString() + " days left for this free trial.",
                                               "Trial Period.",
                                               MessageBoxButtons.OK,
                                               MessageBoxIcon.Exclamation,
                                               MessageBoxDefaultButton.Button1);
                    _IsAbort = false;
                }
                else
                {
                    wmresult = MessageBox.Show("Trial period ended. Please purchase and support us.",
                                               "Unlock / Register",
                                               MessageBoxButtons.YesNo,
                                               MessageBoxIcon.Exclamation,
                                               MessageBoxDefaultButton.Button1);
                    _IsAbort = true;
                }


                // Only the Yes/No box of an ended trial can return Yes; the trial notice has just
                // OK, so the unlock form is offered only once the trial has ended.
                if (wmresult == DialogResult.Yes)
                {
                    #region unlock form
                    // show unlok form
                    UnlockFm unlockFm = new UnlockFm();

                    System.Windows.Forms.Cursor.Current = Cursors.Default;

                    DialogResult dialogResult = unlockFm.ShowDialog();
                    // A successful unlock clears _IsAbort, so the action that called this method
                    // goes ahead.
                    if (dialogResult == DialogResult.Yes)
                    {
                        // key matches
                        _IsReg = true;
                        _IsAbort = false;
                    }
                    else
                    {
                        //key did on match
                        _IsReg = false;
                    }

                    unlockFm.Dispose();
                    #endregion
                }

                System.Windows.Forms.Cursor.Current = Cursors.Default;
                // Restores the main menu after the dialogs.
                this.Menu = this.mnuCall;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message.ToString(), "Error.");
                this.Menu = this.mnuCall;
                // On any error the copy is treated as locked and the calling action is stopped.
                _IsReg = false;
                _IsAbort = true;
            }
        }

        #endregion
    }
}
