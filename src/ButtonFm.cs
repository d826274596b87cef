/*
 * Edits the list of call buttons kept in the application settings document. Load builds the
 * controls in code, reads the settings, and fills both the list box and a parallel ArrayList of
 * CallBtn records; Closing writes that list back. The two collections are indexed together, so
 * every add, update, move or delete edits both at the same position. Selecting a row loads its
 * number, name, type and picture or colors into the editor, and Add and Update turn the editor
 * back into a CallBtn through AddUpdateCall. A contact browse opens a temporary phone panel over
 * the form, and keypad buttons and a private cut/copy/paste buffer edit the number box.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

using Microsoft.WindowsCE.Forms;
using Microsoft.WindowsMobile.Forms;
using DrasaVan.Mobile.AppTrial;

namespace DrasaVan.Mobile.EZCallContact_PPCWIN
{
	/// <summary>
	/// ECC-CPT on PPCWIN - Button Screen.
	/// </summary>
	public class ButtonFm : System.Windows.Forms.Form
	{
		//misc
		public int _dpiX;
		/// <summary>
		/// Settings read at Load for the card and PIN numbers and the saved buttons; Closing reads
		/// the document again before writing.
		/// </summary>
		public AppSet _appSet;
		/// <summary>
		/// Source of the embedded GIF images used for the arrow, delete, browse, OK, cancel and
		/// default picture.
		/// </summary>
		private Assembly	_Asm;			
		/// <summary>
		/// True when the last key pressed in the name box was whitespace; txtBox_KeyPress uses it
		/// to capitalize the next letter.
		/// </summary>
		private bool		_space;
		/// <summary>
		/// Private buffer for the number box's Cut, Copy and Paste menu; the system clipboard is
		/// not used.
		/// </summary>
		private string		_copy;
		/// <summary>
		/// Picture path for the button being edited, or "none" when the default embedded picture is
		/// shown; AddUpdateCall stores it as Data for picture buttons.
		/// </summary>
		private string		_imgFile;
		/// <summary>
		/// CallBtn records in the same order as lbxDialpad.Items, so a list box index is also an
		/// index into this list.
		/// </summary>
		private ArrayList	_aButts;
		/// <summary>
		/// Form height restored to pnlButton when the soft input panel closes; set at Load and
		/// refreshed on each Resize.
		/// </summary>
		private int			_origHeight;
		private Rectangle	_visibleRect;

		//ui
		private Panel pnlButton;
		private ListBox lbxDialpad;
		private CustPBtn pbtnUp;
		private CustPBtn pbtnDelete;
		private ComboBox ddlbType;
		private ComboBox ddlbColors;
		private ComboBox ddlbText;
		private PictureBox pboxImage;
		private TextBox txtName;
		private CustPBtn pbtnDown;
		private TextBox txtNumber;
		private CustPBtn pbtnBrowse;
		private CustBtn cbtnCard;
		private CustBtn cbtnPin;
		private ComboBox ddlbPhone;
		private CustPBtn pbtnPhOk;
		private CustPBtn pbtnPhCancel;
		private CustBtn cbtnPound;
		private CustBtn cbtnStar;
		private CustBtn cbtnW;
		private CustBtn cbtnP;
		private CustBtn cbtnCan;
		private Panel pnlPhone;
		private TextBox txtFileAs;

		//menus and input panel
		private MainMenu mnuPad;
		private MenuItem smnuPadAdd;
		private MenuItem smnuPadUpdate;
		private ContextMenu mnuCont;
		private MenuItem smnuPaste;
		private MenuItem smnuCut;
		private MenuItem smnuCopy;
		private InputPanel ipnlEntry;

		//required designer variable
		private System.ComponentModel.IContainer components;

		public ButtonFm()
		{
			//Required for Windows Form Designer support
			InitializeComponent();
		}

		/// <summary>
		/// Disposes the designer container; the controls built in code are released in
		/// ButtonFm_Closing instead.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Creates only the menus and the input panel and wires the form events; every editing
		/// control is built later by CreateFormPanel during Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.mnuPad = new System.Windows.Forms.MainMenu();
			this.smnuPadAdd = new System.Windows.Forms.MenuItem();
			this.smnuPadUpdate = new System.Windows.Forms.MenuItem();
			this.mnuCont = new System.Windows.Forms.ContextMenu();
			this.smnuPaste = new System.Windows.Forms.MenuItem();
			this.smnuCut = new System.Windows.Forms.MenuItem();
			this.smnuCopy = new System.Windows.Forms.MenuItem();
			this.ipnlEntry = new Microsoft.WindowsCE.Forms.InputPanel();
			this.SuspendLayout();
			// 
			// mnuPad
			// 
			this.mnuPad.MenuItems.Add(this.smnuPadAdd);
			this.mnuPad.MenuItems.Add(this.smnuPadUpdate);
			// 
			// smnuPadAdd
			// 
			this.smnuPadAdd.Text = "Add";
			this.smnuPadAdd.Click += new System.EventHandler(this.smnuPadAdd_Click);
			// 
			// smnuPadUpdate
			// 
			this.smnuPadUpdate.Text = "Update";
			this.smnuPadUpdate.Click += new System.EventHandler(this.smnuPadUpdate_Click);
			// 
			// mnuCont
			// 
			this.mnuCont.MenuItems.Add(this.smnuPaste);
			this.mnuCont.MenuItems.Add(this.smnuCut);
			this.mnuCont.MenuItems.Add(this.smnuCopy);
			// 
			// smnuPaste
			// 
			this.smnuPaste.Text = "Paste";
			this.smnuPaste.Click += new System.EventHandler(this.smnuPaste_Click);
			// 
			// smnuCut
			// 
			this.smnuCut.Text = "Cut";
			this.smnuCut.Click += new System.EventHandler(this.smnuCut_Click);
			// 
			// smnuCopy
			// 
			this.smnuCopy.Text = "Copy";
			this.smnuCopy.Click += new System.EventHandler(this.smnuCopy_Click);
			// 
			// ipnlEntry
			// 
			this.ipnlEntry.EnabledChanged += new System.EventHandler(this.ipnlEntry_EnabledChanged);
			// 
			// ButtonFm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Menu = this.mnuPad;
			this.MinimizeBox = false;
			this.Name = "ButtonFm";
			this.Text = "ECC 1.0 Call Buttons";
			this.Resize += new System.EventHandler(this.ButtonFm_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ButtonFm_Closing);
			this.Load += new System.EventHandler(this.ButtonFm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Order matters here: CreateFormPanel must run first because the color handlers and
		/// ClearForm touch the controls it creates. Any exception is reported and the form stays
		/// open without the saved buttons.
		/// </summary>
		private void ButtonFm_Load(object sender, System.EventArgs e)
		{
			try
			{
				_Asm		= Assembly.GetExecutingAssembly();		
				_space		= false;
				// Captured before any SIP change, so ipnlEntry_EnabledChanged has a height to
				// restore.
				_origHeight = this.Size.Height;
			
				this.CreateFormPanel();

				//setup colors
				ddlbColors_SelectedIndexChanged(null, null);
				ddlbText_SelectedIndexChanged(null, null);
				this.ClearForm();

			
				//Local List
				_aButts = new ArrayList();

				//de-serialize from doc.
				_appSet = AppSer.DeserializeObject(FileDirIO.GetAppSettingDoc());
				// A missing card or PIN number becomes an empty string, which cbtnObject_Click
				// treats as "not set" and answers with a prompt instead of inserting.
				if(_appSet.callBtnSz.card == null)
				{
					cbtnCard.Number = string.Empty;
				}
				else
				{
					cbtnCard.Number = _appSet.callBtnSz.card;
				}

				if(_appSet.callBtnSz.pin == null)
				{
					cbtnPin.Number = string.Empty;
				}
				else
				{
					cbtnPin.Number = _appSet.callBtnSz.pin;
				}

				// Each saved button is added to _aButts and its name to the list box in the same
				// order, which sets up the shared-index rule the other handlers rely on.
				if(_appSet.callBtns != null && _appSet.callBtns.Length > 0)
				{
					foreach(CallBtn rCall in _appSet.callBtns)
					{
						_aButts.Add(rCall);
						lbxDialpad.Items.Add(rCall.Name);
					}
				}

				//set initial focus
				ddlbType.Focus();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Error.");
				this.Menu = mnuPad;
			}
		}

		/// <summary>
		/// Rereads the settings document so that only callBtns is replaced and every other setting
		/// comes from the stored copy rather than the one read at Load. An empty list is saved as
		/// null rather than as an empty array. Closing is not cancelled when saving fails; the
		/// error is only shown.
		/// </summary>
		private void ButtonFm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				//get lastest copy
				_appSet = AppSer.DeserializeObject(FileDirIO.GetAppSettingDoc());

				//set appSet and save
				if(_aButts.Count > 0)
				{
					// Copies the ArrayList into a typed array in list order, so the saved order
					// matches the order the user arranged with Up and Down.
					CallBtn[] rCalls = new CallBtn[_aButts.Count];

					for(int i = 0; i<_aButts.Count; i++)
					{
						rCalls[i] = (CallBtn)_aButts[i];
					}
					
					_appSet.callBtns = rCalls;
				}
				else
				{
					_appSet.callBtns = null;
				}
				FileDirIO.SetAppSettingDoc(AppSer.SerializeObject(_appSet));

				//manual memory mgmt.
				this.ipnlEntry.Dispose();
				// Controls are cleared from the panel before it is disposed, and the menus and
				// input panel are disposed by hand after the save has been written.
				this.pnlButton.Controls.Clear();
				this.pnlButton.Dispose();
				this.mnuCont.Dispose();
				this.mnuPad.Dispose();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Error.");
				this.Menu = mnuPad;
			}
		}

		
		/// <summary>
		/// The input panel can raise this before Load has built pnlButton, hence the null guard.
		/// When the SIP opens, the panel shrinks to the visible desktop height so it can scroll
		/// above the SIP; when the SIP closes, it gets the saved form height back.
		/// </summary>
		private void ipnlEntry_EnabledChanged(object sender, System.EventArgs e)
		{
			//handle UI only, if the form is loaded, shown
			if(pnlButton == null)
				return;
			
			//When the soft input panel is displayed resize the user interface, to fit it
			if(this.ipnlEntry.Enabled)
			{
				//retrieve the region of the screen that the SIP does not obscure
				_visibleRect = this.ipnlEntry.VisibleDesktop;

				//h activity buton and app.
				pnlButton.Height = _visibleRect.Height;
			}
			else
			{
				//When the SIP is closed restore the user interface
				_visibleRect = this.ipnlEntry.VisibleDesktop;

				//r activity button panel and app.
				pnlButton.Height = _origHeight;
			}
		}


		/// <summary>
		/// Keeps the height restored after SIP use in step with the form's current size.
		/// </summary>
		private void ButtonFm_Resize(object sender, System.EventArgs e)
		{
			//allows effective Save as new Size
			_origHeight = this.Size.Height;
		}

		//midlets equivalent - NumberHandlerButton
		private void pbtnUp_Click(object sender, System.EventArgs e)
		{
			// Moves the selected button one place up in both collections; the first row (index 0)
			// and an empty selection do nothing. For example, index 2 becomes index 1 and the
			// selection follows it.
			try
			{
				int iIndx = lbxDialpad.SelectedIndex;
				if(iIndx > 0)
				{
					// The text is copied before RemoveAt because removing the row changes
					// SelectedItem.
					string rText = lbxDialpad.SelectedItem.ToString();
					lbxDialpad.Items.RemoveAt(iIndx);
					lbxDialpad.Items.Insert(iIndx - 1, rText);
					lbxDialpad.SelectedIndex = iIndx - 1;
					
					//shuffle local
					CallBtn rCallBtn = (CallBtn)_aButts[iIndx];
					// The list box is reordered and reselected before _aButts is, so details
					// loaded by any change event raised during those edits come from the old
					// order. The explicit call below reloads them from the reordered list.
					_aButts.RemoveAt(iIndx);
					_aButts.Insert(iIndx - 1, rCallBtn);

					//force reload details
					lbxDialpad_SelectedIndexChanged(null, null);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Error - Save current data/form and open again.");
				this.Menu = mnuPad;
			}
		}
		
		//midlets equivalent - NumberHandlerButton
		private void pbtnDown_Click(object sender, System.EventArgs e)
		{
			// Moves the selected button one place down; the last row and an empty selection are
			// ignored. In a three-row list, index 1 becomes 2, while index 2 stays put because it
			// equals Count - 1.
			try
			{
				int iIndx = lbxDialpad.SelectedIndex;
				if(iIndx > -1 && iIndx < lbxDialpad.Items.Count - 1)
				{
					string rText = lbxDialpad.SelectedItem.ToString();
					lbxDialpad.Items.RemoveAt(iIndx);
					lbxDialpad.Items.Insert(iIndx + 1, rText);
					lbxDialpad.SelectedIndex = iIndx + 1;

					//shuffle local
					CallBtn rCallBtn = (CallBtn)_aButts[iIndx];
					_aButts.RemoveAt(iIndx);
					_aButts.Insert(iIndx + 1, rCallBtn);

					//force reload details
					lbxDialpad_SelectedIndexChanged(null, null);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Error - Save current data/form and open again.");
				this.Menu = mnuPad;
			}
		}

		//midlets equivalent - NumberHandlerButton
		private void pbtnDelete_Click(object sender, System.EventArgs e)
		{
			// Removes the same index from the list box and _aButts so the two stay aligned. The
			// editor is then cleared and the details refreshed for whatever selection remains,
			// which clears again when nothing is selected.
			try
			{
				int iIndx = lbxDialpad.SelectedIndex;
				if(iIndx > -1)
				{
                    lbxDialpad.Items.RemoveAt(iIndx);
					_aButts.RemoveAt(iIndx);
					this.ClearForm();
					lbxDialpad_SelectedIndexChanged(null, null);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Error - Save current data/form and open again.");
				this.Menu = mnuPad;
			}
		}

		/// <summary>
		/// Only an OK result builds the phone panel, so Cancel leaves the form as it was. Each
		/// non-empty contact number is added with a four-character tag (" w  ", " m  ", " rdo" and
		/// so on), and pbtnPhOk relies on that exact width to split number from tag. A new
		/// ddlbPhone is created for each browse, so entries from earlier contacts do not carry
		/// over.
		/// </summary>
		private void pbtnBrowse_Click(object sender, System.EventArgs e)
		{
			try
			{
				//contact dialog using pocket outlook
				ChooseContactDialog dlg = new ChooseContactDialog();
				DialogResult dlgResult = dlg.ShowDialog();
				if(dlgResult == DialogResult.OK)
				{
                    //add temp panel
                    this.CreatePhonePanel();

					//file as	
					if(dlg.SelectedContact.FileAs.Trim() != String.Empty)
					{
						txtFileAs.Text = dlg.SelectedContact.FileAs.Trim();
					}
					else
					{
						// With no FileAs value, the displayed name is built as last name, " ,",
						// first name.
						txtFileAs.Text = dlg.SelectedContact.LastName.Trim() + " ," + dlg.SelectedContact.FirstName.Trim();
					}

					//add #'s
					if(dlg.SelectedContact.BusinessTelephoneNumber.Trim() != String.Empty)
					{
						ddlbPhone.Items.Add(dlg.SelectedContact.BusinessTelephoneNumber.Trim() + " w  ");
					}

					if(dlg.SelectedContact.MobileTelephoneNumber.Trim() != String.Empty)
					{
						ddlbPhone.Items.Add(dlg.SelectedContact.MobileTelephoneNumber.Trim() + " m  ");
					}

					if(dlg.SelectedContact.HomeTelephoneNumber.Trim() != String.Empty)
					{
						ddlbPhone.Items.Add(dlg.SelectedContact.HomeTelephoneNumber.Trim() + " h  ");
					}

					if(dlg.SelectedContact.Business2TelephoneNumber.Trim() != String.Empty)
					{
						ddlbPhone.Items.Add(dlg.SelectedContact.Business2TelephoneNumber.Trim() + " w2 ");
					}

					if(dlg.SelectedContact.Home2TelephoneNumber.Trim() != String.Empty)
					{
						ddlbPhone.Items.Add(dlg.SelectedContact.Home2TelephoneNumber.Trim() + " h2 ");
					}

                    if(dlg.SelectedContact.CompanyTelephoneNumber.Trim() != String.Empty)
                    {
                        ddlbPhone.Items.Add(dlg.SelectedContact.CompanyTelephoneNumber.Trim() + " co ");
                    }

					if(dlg.SelectedContact.RadioTelephoneNumber.Trim() != String.Empty)
					{
						ddlbPhone.Items.Add(dlg.SelectedContact.RadioTelephoneNumber.Trim() + " rdo");
					}

					if(dlg.SelectedContact.AssistantTelephoneNumber.Trim() != String.Empty)
					{
						ddlbPhone.Items.Add(dlg.SelectedContact.AssistantTelephoneNumber.Trim() + " ast");
					}

					if(dlg.SelectedContact.CarTelephoneNumber.Trim() != String.Empty)
					{
						ddlbPhone.Items.Add(dlg.SelectedContact.CarTelephoneNumber.Trim() + " car");
					}

					//set selected and focus
					if(ddlbPhone.Items.Count > 0)
					{
						ddlbPhone.SelectedIndex = 0;
                        ddlbPhone.Focus();
					}
				}
				dlg.Dispose();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Error.");
				this.Menu = mnuPad;
			}
		}
        
        /// <summary>
        /// Drops the last four characters (the tag) and strips formatting before inserting at the
        /// number box caret. For example, "555-1234 m  " inserts "5551234"; with caret 3 in "123"
        /// this gives "1235551234" and the caret moves to 10. The panel is then disposed, so the
        /// next browse builds a new one.
        /// </summary>
        private void pbtnPhOk_Click(object sender, System.EventArgs e)
        {
            if(ddlbPhone.SelectedIndex > -1)
            {
                int iIndx = txtNumber.SelectionStart;
                string rPhone = this.RemovePhoneFormatting(ddlbPhone.Text.Substring(0, ddlbPhone.Text.Length - 4));
                string rOld   = txtNumber.Text;
                txtNumber.Text = rOld.Insert(iIndx, rPhone);
                txtNumber.SelectionStart = iIndx + rPhone.Length;

                //add name and ext
                if(txtName.Text.Trim() == string.Empty || txtName.Text.Trim() == "Enter Name")
                {
                    if(txtFileAs.Text.Trim().Length > 0)
			        {
                        string rName = txtFileAs.Text.Trim();
                        if(rName.Length >= 6)
                        {
                            txtName.Text = rName.Substring(0, 6);
                        }
                        else
                        {
                            txtName.Text = rName.Substring(0, rName.Length);
                        }
                        txtName.Text = txtName.Text + " " + ddlbPhone.Text.Substring(ddlbPhone.Text.Length - 4, 4).Trim().ToUpper();
                    }
                }
            }
            this.pnlPhone.Controls.Clear();
            this.pnlPhone.Dispose();

            //restore focus
            txtNumber.Focus();
    }

        /// <summary>
        /// Discards the phone panel without changing the number and puts the caret at the end of
        /// the number box.
        /// </summary>
        private void pbtnPhCancel_Click(object sender, System.EventArgs e)
        {
            this.pnlPhone.Controls.Clear();
            this.pnlPhone.Dispose();
            
            //restore focus
            txtNumber.Focus();
            txtNumber.SelectionStart = txtNumber.Text.Length;
        }

		/// <summary>
		/// AddUpdateCall returns null after showing its own validation message, and in that case
		/// nothing is added and the editor keeps the user's input.
		/// </summary>
		private void smnuPadAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				CallBtn rButt = this.AddUpdateCall();
				if(rButt != null)
				{
					_aButts.Add(rButt);
					lbxDialpad.Items.Add(rButt.Name);
					this.ClearForm();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Error - Save current data/form and open again.");
				this.Menu = mnuPad;
			}
		}
		
		/// <summary>
		/// Replaces the record and list text at the selected index, which keeps both collections
		/// aligned. An Update with no selection is refused with a message rather than treated as an
		/// Add.
		/// </summary>
		private void smnuPadUpdate_Click(object sender, System.EventArgs e)
		{
			int iCurIndx = lbxDialpad.SelectedIndex;
			if(iCurIndx > -1)
			{
				//update current button				
				CallBtn rButt = this.AddUpdateCall();

				//ensure valid button
				if(rButt != null)
				{
					//update slot
					_aButts.RemoveAt(iCurIndx);
					_aButts.Insert(iCurIndx, rButt);

					//change name
					lbxDialpad.Items.RemoveAt(iCurIndx);
					lbxDialpad.Items.Insert(iCurIndx, rButt.Name);
				}
				this.ClearForm();
			}
			else
			{
				MessageBox.Show("Select a button to update.", "Button not selected.");
				this.Menu = mnuPad;
			}
		}

        /// <summary>
        /// Index 0 (Picture) shows the picture box, and index 1 (Text) shows the two color combos
        /// that share its position; any other index leaves visibility unchanged.
        /// </summary>
        private void ddlbType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(ddlbType.SelectedIndex == 0)
            {
                pboxImage.Visible = true;
                ddlbColors.Visible = false;
                ddlbText.Visible = false;
            }
            else if(ddlbType.SelectedIndex == 1)
            {
                pboxImage.Visible = false;
                ddlbColors.Visible = true;
                ddlbText.Visible = true;
            }
        }

        /// <summary>
        /// Both combos take the background chosen in ddlbColors, so the pair previews the button's
        /// colors together; the index is passed to MyColor as it stands.
        /// </summary>
        private void ddlbColors_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //instant color setup. actual control (example: combobox) is (annoyingly) responsible
            //for it's (color related) look. hence it's done this way.
            ddlbColors.BackColor = MyColor.GetBackColor(ddlbColors.SelectedIndex);
            ddlbText.BackColor   = MyColor.GetBackColor(ddlbColors.SelectedIndex);
        }

        /// <summary>
        /// Both combos take the text color chosen in ddlbText, the second half of the preview
        /// started by the background handler.
        /// </summary>
        private void ddlbText_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //instant color setup. actual control (example: combobox) is (annoyingly) responsible
            //for it's (color related) look. hence it's done this way.
            ddlbColors.ForeColor = MyColor.GetForeColor(ddlbText.SelectedIndex);
            ddlbText.ForeColor   = MyColor.GetForeColor(ddlbText.SelectedIndex);
        }

        /// <summary>
        /// Shows the chosen picture at once and records its path in _imgFile, which AddUpdateCall
        /// saves when the button type is Picture. Cancelling leaves the current picture and path
        /// unchanged.
        /// </summary>
        private void pboxImage_Click(object sender, System.EventArgs e)
        {
            try
            {
                //picture dialog
                SelectPictureDialog dlg = new SelectPictureDialog();
                DialogResult dlgResult  = dlg.ShowDialog();
                if(dlgResult == DialogResult.OK)
                {
                    //pbox
                    pboxImage.Image = new Bitmap(dlg.FileName.ToString());
                    
                    //store path
                    _imgFile = dlg.FileName.ToString();
                }
                //Explicit memory mgmt.
                dlg.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error.");
                this.Menu = mnuPad;
            }
        }
        
		/// <summary>
		/// Also called directly after moves and deletes, with null arguments, to reload the editor
		/// from _aButts at the current list index. Type "I" loads a picture; any other type is
		/// treated as a text button.
		/// </summary>
		private void lbxDialpad_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				int iIndx = lbxDialpad.SelectedIndex;
				if(iIndx > -1)
				{
					CallBtn rButt = (CallBtn)_aButts[iIndx];
					// The old image is kept so it can be disposed only after the replacement has
					// been assigned to the picture box.
					Image oldImage = pboxImage.Image;
					txtNumber.Text = rButt.Number;
					txtName.Text   = rButt.Name;

					if(rButt.Type == "I")
					{
						ddlbType.SelectedIndex = 0;

						//load pbox
						_imgFile = rButt.Data;
						// "none" is the marker ClearForm and AddUpdateCall use for "no picture
						// chosen"; it and a missing file both fall back to the embedded default
						// picture.
						if(_imgFile == "none")
						{
							pboxImage.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.User.gif"));									
						}
						else if(FileDirIO.IsFileExists(rButt.Data))
						{
							pboxImage.Image = new Bitmap(rButt.Data);									
						}
						else
						{
							pboxImage.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.User.gif"));									
						}
						
						//proper make visible (or not)
						pboxImage.Visible = true;
                        ddlbColors.Visible = false;
                        ddlbText.Visible = false;
                    }
					else
					{
						// Setting these indexes fires the color handlers, so the combos show the
						// saved colors. A stored index outside the combo's range (0 to 49 for
						// background, 0 to 5 for text) throws, and the catch below reports it.
						ddlbType.SelectedIndex = 1;

						//load defaults
						_imgFile = "none";
						pboxImage.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.User.gif"));									
						ddlbColors.SelectedIndex = rButt.ColorBack;
						ddlbText.SelectedIndex = rButt.ColorFore;
						
						//hide
						pboxImage.Visible = false;
                        ddlbColors.Visible = true;
                        ddlbText.Visible = true;
					}
					// Both branches load a new picture, so the one it replaced is released.
					if(oldImage != null) oldImage.Dispose();
				}
				else //nothing slected
				{
					// No selection, for example after a delete or Cancel, returns the editor to
					// its blank state.
					this.ClearForm();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Error.");
				this.Menu = mnuPad;
			}
		}

		//midlets equivalent - BasicDialpad
		private void txtBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			TextBox rBox = (TextBox)sender;
			int iCursor  = rBox.SelectionStart;
			int iLen	 = rBox.Text.Length;

			//capitalize the first letter and each letter after a space
			if(char.IsLetter(e.KeyChar) && !(char.IsUpper(e.KeyChar)))
			{
				// With the caret at the start of a non-empty box nothing is changed, so the letter
				// goes in as typed.
				if(iCursor == 0)
				{
					if(iLen == 0)
					{
						rBox.Text = e.KeyChar.ToString().ToUpper();
						rBox.SelectionStart = 1;
						e.Handled = true;
					}
				}
				else if((iCursor == iLen) || (iCursor < iLen))
				{
					// The character before the caret must be a space and the previous key must
					// also have been whitespace. Typing "john s" gives "John S", but moving the
					// caret after an existing space and typing does not capitalize.
					if(rBox.Text.Substring(iCursor - 1, 1).ToString() == " " && _space)
					{		
						rBox.Text = rBox.Text.Insert(iCursor, e.KeyChar.ToString().ToUpper());
						rBox.SelectionStart = iCursor + 1;
						e.Handled = true;
					}
				}
			}
			
			// Updated on every key, including the letters handled above, so only the key right
			// after a space counts.
			if(char.IsWhiteSpace(e.KeyChar))
			{
				_space = true;
			}
			else
			{
				_space = false;
			}
		}

		//midlets equivalent - BasicCmdListener
		private void txtName_GotFocus(object sender, System.EventArgs e)
		{
			// Clears the "Enter Name" placeholder on entry so the user types into an empty box;
			// txtName_LostFocus puts it back if the box is left empty.
			if(txtName.Text == "Enter Name")
			{
				txtName.Text = string.Empty;
			}
		}

		private void txtName_LostFocus(object sender, System.EventArgs e)
		{
			if(txtName.Text == string.Empty)
			{
				txtName.Text = "Enter Name";
			}
		}
		
		/// <summary>
		/// Shared click handler for the Card, PIN, *, #, p and w buttons. It inserts the button's
		/// Number at the caret and moves the caret past it, so "12" with caret 2 and "#" gives
		/// "12#" with caret 3. Card and PIN hold the numbers from the settings and prompt when
		/// those are empty.
		/// </summary>
		private void cbtnObject_Click(object sender, System.EventArgs e)
		{
			CustBtn rCtl = (CustBtn)sender;
			if(rCtl.Number != String.Empty)
			{
				int iIndx	 = txtNumber.SelectionStart;
				string rCode = rCtl.Number;
				string rCur  = txtNumber.Text;
				
				txtNumber.Text = rCur.Insert(iIndx, rCode);
				txtNumber.SelectionStart = iIndx + rCode.Length;
			}
			else
			{
				MessageBox.Show("Set number using Dialpad/Options screen.", "Number not set.");
				this.Menu = mnuPad;
			}

		}

        /// <summary>
        /// Clearing the selection may already fire the change event, which clears the form;
        /// ClearForm is still called so the editor resets even when nothing was selected.
        /// </summary>
        private void cbtnCan_Click(object sender, System.EventArgs e)
        {
			//deselct and clear
            lbxDialpad.SelectedIndex = -1;
            this.ClearForm();
        }

		/// <summary>
		/// Copying without a selection keeps the previous buffer contents.
		/// </summary>
		private void smnuCopy_Click(object sender, System.EventArgs e)
		{
			//copy text if some has been selected
			if(txtNumber.SelectionLength > 0)
			{
				_copy = txtNumber.SelectedText;
			}
		}

		/// <summary>
		/// The caret position is saved first because replacing Text moves it. For "12345" with 2
		/// characters selected from 1, the result is "145" with the caret at 1.
		/// </summary>
		private void smnuCut_Click(object sender, System.EventArgs e)
		{
			//cut text if some has been selected
			int iPos = txtNumber.SelectionStart;
			if(txtNumber.SelectionLength > 0)
			{
				_copy = txtNumber.SelectedText;
				txtNumber.Text = txtNumber.Text.Remove(txtNumber.SelectionStart, txtNumber.SelectionLength);
				txtNumber.SelectionStart = (iPos);
			}
		}

		/// <summary>
		/// Inserts the buffer at the caret and puts the caret after it; an empty or never-filled
		/// buffer does nothing.
		/// </summary>
		private void smnuPaste_Click(object sender, System.EventArgs e)
		{
			//paste text if some has been cut/copied
			int iPos = txtNumber.SelectionStart;
			if(!string.IsNullOrEmpty(_copy))
			{
				txtNumber.Text = txtNumber.Text.Insert(txtNumber.SelectionStart, _copy);
				txtNumber.SelectionStart = (iPos + _copy.Length);
			}
		}

        /// <summary>
        /// Builds the editing panel in three zones: the button list on the left, the Up/Delete/Down
        /// column beside it, and the type, picture or color, keypad and name controls further
        /// right, with the number row underneath. All sizes come from a CntlSz made from _dpiX and
        /// the form size, so layout depends on _dpiX being set before Load.
        /// </summary>
        private void CreateFormPanel()
        {
            //get sizing
            CntlSz cSz = new CntlSz(_dpiX, this.Size.Width, this.Size.Height);

            //panel for activity forms
            int iCurX = 0;
            int iCurY = 0;
            pnlButton = new Panel();
			pnlButton.Bounds = new Rectangle(iCurX, iCurY, cSz.sWidth, cSz.sHeight);	
			pnlButton.AutoScroll = true;
			pnlButton.Parent = this;
            pnlButton.BackColor = pnlButton.Parent.BackColor;
			pnlButton.BringToFront();
		
            //navigation x4
            iCurX = cSz.m4;
            iCurY = cSz.m4;
            lbxDialpad = new ListBox();
			lbxDialpad.Bounds = new Rectangle(iCurX, iCurY, cSz.w100, cSz.h148);	
			lbxDialpad.Font = new Font("Tahoma", 8, FontStyle.Regular);
            lbxDialpad.BackColor = Color.LightBlue;
            lbxDialpad.SelectedIndexChanged += new EventHandler(lbxDialpad_SelectedIndexChanged);
			lbxDialpad.Parent = pnlButton;		
		
            //next x20
            iCurX = iCurX + cSz.w100 + cSz.m4;
            pbtnUp = new CustPBtn();
            pbtnUp.Bounds = new Rectangle(iCurX, iCurY, cSz.w20, cSz.h20);
			pbtnUp.Stretch = true;
			pbtnUp.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Up.gif"));
            pbtnUp.Click += new EventHandler(this.pbtnUp_Click);
            pbtnUp.Parent = pnlButton;
            pbtnUp.BackColor = pbtnUp.Parent.BackColor;

            //next x20
            iCurY = iCurY + cSz.h148/2 - cSz.h20/2 - cSz.m4;
            pbtnDelete = new CustPBtn();
		    pbtnDelete.Bounds = new Rectangle(iCurX, iCurY, cSz.w20, cSz.h20);
			pbtnDelete.Stretch = true;
			pbtnDelete.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Remove.gif"));
			pbtnDelete.Click += new EventHandler(pbtnDelete_Click);
			pbtnDelete.Parent = pnlButton;
            pbtnDelete.BackColor = pbtnDelete.Parent.BackColor;

            //next x20
            iCurY = cSz.m4 + cSz.h148 - cSz.h20 - cSz.m4 - cSz.m4;
			pbtnDown = new CustPBtn();
            pbtnDown.Bounds = new Rectangle(iCurX, iCurY, cSz.w20, cSz.h20);
			pbtnDown.Stretch = true;
			pbtnDown.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Down.gif"));
            pbtnDown.Click += new EventHandler(this.pbtnDown_Click);
            pbtnDown.Parent = pnlButton;
            pbtnDown.BackColor = pbtnDown.Parent.BackColor;

            //next x85   
            iCurX = iCurX + cSz.w20 + cSz.m4 + cSz.m4 + cSz.m4;
            iCurY = cSz.m4;
            ddlbType = new ComboBox();
            ddlbType.Items.Add("Picture");
            ddlbType.Items.Add("Text");	
            ddlbType.Bounds = new Rectangle(iCurX, iCurY, cSz.w85, cSz.h20);	
            ddlbType.BackColor = Color.LightBlue;
            // Set before the handler is attached, so the editor starts in Picture mode without a
            // change event.
            ddlbType.SelectedIndex = 0;
            ddlbType.SelectedIndexChanged += new EventHandler(this.ddlbType_SelectedIndexChanged);
            ddlbType.Parent = pnlButton;

            //next x40
            iCurY = iCurY + cSz.h20 + cSz.m4;
			pboxImage = new PictureBox();
            pboxImage.Bounds = new Rectangle(iCurX, iCurY, cSz.w40, cSz.h40);		
			pboxImage.SizeMode = PictureBoxSizeMode.StretchImage;
			pboxImage.Click += new EventHandler(this.pboxImage_Click);
            pboxImage.Parent = pnlButton;
            pboxImage.BackColor = pboxImage.Parent.BackColor;

            //overlapping
            ddlbColors = new ComboBox();
			ddlbColors.Items.Add("Black");
			ddlbColors.Items.Add("Brown");
			ddlbColors.Items.Add("CadetBlue");
			ddlbColors.Items.Add("Chocolate");
			ddlbColors.Items.Add("Coral");
			ddlbColors.Items.Add("Crimson");
			ddlbColors.Items.Add("DarkCyan");
			ddlbColors.Items.Add("DarkGreen");
			ddlbColors.Items.Add("DarkKhaki");
			ddlbColors.Items.Add("DarkOrange");
			ddlbColors.Items.Add("DarkSeaGreen");
			ddlbColors.Items.Add("DarkSlateBlue");
			ddlbColors.Items.Add("DarkSlateGray");
			ddlbColors.Items.Add("DeepPink");
			ddlbColors.Items.Add("ForestGreen");
			ddlbColors.Items.Add("Gainsboro");
			ddlbColors.Items.Add("Gold");
			ddlbColors.Items.Add("GoldenRod");
			ddlbColors.Items.Add("Gray");
			ddlbColors.Items.Add("Green");
			ddlbColors.Items.Add("HotPink");
			ddlbColors.Items.Add("Indigo");
			ddlbColors.Items.Add("LightGreen");
			ddlbColors.Items.Add("LightSeaGreen");
			ddlbColors.Items.Add("Lime");
			ddlbColors.Items.Add("Magenta");
			ddlbColors.Items.Add("Maroon");
			ddlbColors.Items.Add("MediumBlue");
			ddlbColors.Items.Add("Navy");
			ddlbColors.Items.Add("Olive");
			ddlbColors.Items.Add("Orange");
			ddlbColors.Items.Add("OrangeRed");
			ddlbColors.Items.Add("PaleVioletRed");
			ddlbColors.Items.Add("Plum");
			ddlbColors.Items.Add("Purple");
			ddlbColors.Items.Add("Red");
			ddlbColors.Items.Add("RoyalBlue");
			ddlbColors.Items.Add("Salmon");
			ddlbColors.Items.Add("SeaGreen");
			ddlbColors.Items.Add("Sienna");
			ddlbColors.Items.Add("Silver");
			ddlbColors.Items.Add("SkyBlue");
			ddlbColors.Items.Add("SlateBlue");
			ddlbColors.Items.Add("SteelBlue");
			ddlbColors.Items.Add("Tan");
			ddlbColors.Items.Add("Teal");
			ddlbColors.Items.Add("Tomato");
			ddlbColors.Items.Add("Violet");
			ddlbColors.Items.Add("Yellow");
			ddlbColors.Items.Add("YellowGreen");
            ddlbColors.Bounds = new Rectangle(iCurX, iCurY, cSz.w85, cSz.h20);	
			// The background and text indexes selected here are what AddUpdateCall stores as
			// ColorBack and ColorFore, so the order of these lists must match the indexes already
			// saved.
			ddlbColors.SelectedIndex = 41; //SkyBlue
			ddlbColors.SelectedIndexChanged += new EventHandler(ddlbColors_SelectedIndexChanged);
			ddlbColors.Parent = pnlButton;

            //next x85
            iCurY = iCurY + cSz.h20 + cSz.m4;
			ddlbText = new ComboBox();
			ddlbText.Items.Add("Black");
			ddlbText.Items.Add("Blue");
			ddlbText.Items.Add("Green");
			ddlbText.Items.Add("Red");
			ddlbText.Items.Add("White");
			ddlbText.Items.Add("Yellow");
            ddlbText.Bounds = new Rectangle(iCurX, iCurY, cSz.w85, cSz.h20);
			ddlbText.SelectedIndex = 0;
			ddlbText.SelectedIndexChanged += new EventHandler(ddlbText_SelectedIndexChanged);
			ddlbText.Parent = pnlButton;
			
            //next x40
            iCurY = iCurY + cSz.h20 + cSz.m4;
			cbtnCard = new CustBtn();
			cbtnCard.Bounds = new Rectangle(iCurX, iCurY, cSz.w40, cSz.h20);		
			cbtnCard.Click += new EventHandler(cbtnObject_Click);
            cbtnCard.Text   = "Card #";
			cbtnCard.Parent = pnlButton;
            cbtnCard.BackColor = Color.LimeGreen;

            //remaining x20's
            cbtnStar = new CustBtn();
			cbtnStar.Bounds = new Rectangle(iCurX + cSz.w40 + cSz.m4, iCurY, cSz.w20, cSz.h20);	
			cbtnStar.Click += new EventHandler(cbtnObject_Click);
			cbtnStar.Text = "*";	
			cbtnStar.Number = "*";
			cbtnStar.Parent = pnlButton;
            cbtnStar.BackColor = Color.LightBlue;

			cbtnPound = new CustBtn();
			cbtnPound.Bounds = new Rectangle(iCurX + cSz.w40 + cSz.m4 + cSz.w20 + cSz.m4, iCurY, cSz.w20, cSz.h20);		
			cbtnPound.Click += new EventHandler(cbtnObject_Click);
			cbtnPound.Text = "#";	
			cbtnPound.Number = "#";
			cbtnPound.Parent = pnlButton;
            cbtnPound.BackColor = Color.LightBlue;

            //next x40
            iCurY = iCurY + cSz.h20 + cSz.m4;
			cbtnPin = new CustBtn();
			cbtnPin.Bounds = new Rectangle(iCurX, iCurY, cSz.w40, cSz.h20);		
			cbtnPin.Click += new EventHandler(cbtnObject_Click);
			cbtnPin.Text = "PIN #";	
			cbtnPin.Parent = pnlButton;
            cbtnPin.BackColor = Color.LimeGreen;

			//remaining x20's
            cbtnP = new CustBtn();
			cbtnP.Bounds = new Rectangle(iCurX + cSz.w40 + cSz.m4, iCurY, cSz.w20, cSz.h20);		
			cbtnP.Click += new EventHandler(cbtnObject_Click);
			cbtnP.Text = "p";	
			cbtnP.Number = "p";
			cbtnP.Parent = pnlButton;
            cbtnP.BackColor = Color.Gold;

            cbtnW = new CustBtn();
			cbtnW.Bounds = new Rectangle(iCurX + cSz.w40 + cSz.m4 + cSz.w20 + cSz.m4, iCurY, cSz.w20, cSz.h20);		
			cbtnW.Click += new EventHandler(cbtnObject_Click);
			cbtnW.Text = "w";	
			cbtnW.Number = "w";
			cbtnW.Parent = pnlButton;
            cbtnW.BackColor = Color.Gold;

            //next x85
            iCurY = iCurY + cSz.h20 + cSz.m4;
			txtName = new TextBox();
			txtName.Bounds = new Rectangle(iCurX, iCurY, cSz.w85, cSz.h20);
			txtName.Font = new Font("Tahoma", 8, FontStyle.Regular);
			txtName.KeyPress += new KeyPressEventHandler(this.txtBox_KeyPress);
			txtName.GotFocus += new EventHandler(txtName_GotFocus);
			txtName.LostFocus += new EventHandler(txtName_LostFocus);
			txtName.Parent = pnlButton;

            //lastrow x40
            iCurX = cSz.m4;
            // The number row starts just below the list, at the list's top plus its height plus
            // m2.
            iCurY = cSz.m4 + cSz.h148 + cSz.m2;
            Label lblPhone = new Label();
			lblPhone.Bounds = new Rectangle(iCurX, iCurY, cSz.w40, cSz.h16);
			lblPhone.TextAlign = ContentAlignment.TopRight;
			lblPhone.Text = "Phone:";   
            lblPhone.Font = new Font("Tahoma", 8, FontStyle.Bold);
            lblPhone.Parent = pnlButton;
            cbtnCan = new CustBtn();
            cbtnCan.Bounds = new Rectangle(iCurX, iCurY + cSz.h16, cSz.w40, cSz.h16);		
            cbtnCan.Click += new EventHandler(cbtnCan_Click);
            cbtnCan.Text = "Cancel";
            cbtnCan.Parent = pnlButton;
            cbtnCan.BackColor = Color.Blue;
            cbtnCan.ForeColor = Color.White;

            //lastrow x150
            iCurX = iCurX + cSz.w40 + cSz.m4;
            txtNumber = new TextBox();
			txtNumber.Bounds = new Rectangle(iCurX, iCurY, cSz.w150, cSz.h32);
			txtNumber.Font = new Font("Tahoma", 8, FontStyle.Regular);
			txtNumber.Multiline = true;
			txtNumber.ScrollBars = ScrollBars.Vertical;
            // The Cut/Copy/Paste menu is attached only to the number box, and its handlers work
            // only on txtNumber.
            txtNumber.ContextMenu = mnuCont;
			txtNumber.Parent = pnlButton;
			
            //lastrow x32
            iCurX = iCurX + cSz.w150 + cSz.m4;
            pbtnBrowse = new CustPBtn();
            pbtnBrowse.Bounds = new Rectangle(iCurX, iCurY, cSz.w32, cSz.h32);
			pbtnBrowse.Stretch = true;
			pbtnBrowse.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Find.gif"));
            pbtnBrowse.Click += new EventHandler(this.pbtnBrowse_Click);
            pbtnBrowse.Parent = pnlButton;
            pbtnBrowse.BackColor = pbtnBrowse.Parent.BackColor;

            //add all, in form
            pnlButton.Controls.Add(lbxDialpad);
            pnlButton.Controls.Add(pbtnUp);
            pnlButton.Controls.Add(pbtnDelete);
            pnlButton.Controls.Add(pbtnDown);
            pnlButton.Controls.Add(ddlbType);
            pnlButton.Controls.Add(pboxImage);
            pnlButton.Controls.Add(ddlbColors);
            pnlButton.Controls.Add(ddlbText);
            pnlButton.Controls.Add(cbtnCard);
            pnlButton.Controls.Add(cbtnPin);
            pnlButton.Controls.Add(txtName);
            pnlButton.Controls.Add(lblPhone);
            pnlButton.Controls.Add(cbtnCan);
            pnlButton.Controls.Add(txtNumber);
            pnlButton.Controls.Add(pbtnBrowse);
        }

        /// <summary>
        /// Builds an overlay at the top of the form and brings it in front of the editing panel
        /// until pbtnPhOk or pbtnPhCancel disposes it. It holds the contact name, a combo of tagged
        /// numbers and OK/Cancel buttons; the panel starts at h180 and is shortened to end one m4
        /// below the buttons.
        /// </summary>
        private void CreatePhonePanel()
        {
            //get sizing
            CntlSz cSz = new CntlSz(_dpiX, this.Size.Width, this.Size.Height);
            
            //panel for activity forms
            int iCurX = 0;
            int iCurY = 0;
            pnlPhone = new Panel();
			pnlPhone.Bounds = new Rectangle(iCurX, iCurY, cSz.sWidth, cSz.h180);	
			pnlPhone.AutoScroll = true;
			pnlPhone.Parent = this;
            pnlPhone.BackColor = pnlPhone.Parent.BackColor;
			pnlPhone.BringToFront();
            
            //row1
            iCurX = cSz.m4;
            iCurY = cSz.m4;
            Label lblPh = new Label();
			lblPh.Bounds = new Rectangle(iCurX, iCurY, cSz.w120, cSz.h20);
			lblPh.TextAlign = ContentAlignment.TopLeft;
			lblPh.Text = "Select Number:";   
            lblPh.Font = new Font("Tahoma", 8, FontStyle.Bold);
            lblPh.Parent = pnlPhone;

            //row2
            iCurX = cSz.m4;
            iCurY = iCurY + cSz.h20 + cSz.m4;
            Label lblAs = new Label();
            lblAs.Bounds = new Rectangle(iCurX, iCurY, cSz.w50, cSz.h20);
            lblAs.TextAlign = ContentAlignment.TopRight;
            lblAs.Text = "Name:";   
            lblAs.Font = new Font("Tahoma", 8, FontStyle.Bold);
            lblAs.Parent = pnlPhone;
            iCurX = iCurX + cSz.w50 + cSz.m4;
            txtFileAs = new TextBox();
			txtFileAs.Bounds = new Rectangle(iCurX, iCurY, cSz.w150, cSz.h20);	
			txtFileAs.Font = new Font("Tahoma", 8, FontStyle.Regular);
			txtFileAs.Parent = pnlPhone;

            //row3
            iCurX = cSz.m4;
            iCurY = iCurY + cSz.h20 + cSz.m4;
            Label lblPhone = new Label();
			lblPhone.Bounds = new Rectangle(iCurX, iCurY, cSz.w50, cSz.h20);
			lblPhone.TextAlign = ContentAlignment.TopRight;
			lblPhone.Text = "Phone:";   
            lblPhone.Font = new Font("Tahoma", 8, FontStyle.Bold);
            lblPhone.Parent = pnlPhone;
            iCurX = iCurX + cSz.w50 + cSz.m4;
            ddlbPhone = new ComboBox();
			ddlbPhone.Bounds = new Rectangle(iCurX, iCurY, cSz.w150, cSz.h20);	
			ddlbPhone.Font = new Font("Tahoma", 8, FontStyle.Bold);
			ddlbPhone.Parent = pnlPhone;

            //row4 twoxcenter
            iCurX = cSz.sThird - (cSz.w20/2);
            iCurY = iCurY + cSz.h20 + cSz.m4;
		    pbtnPhOk = new CustPBtn();
		    pbtnPhOk.Bounds = new Rectangle(iCurX, iCurY, cSz.w32, cSz.h32);
			pbtnPhOk.Stretch = true;
			pbtnPhOk.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Ok.gif"));
            pbtnPhOk.Click += new EventHandler(this.pbtnPhOk_Click);
            pbtnPhOk.Parent = pnlPhone;
            pbtnPhOk.BackColor = pbtnPhOk.Parent.BackColor;

            iCurX = iCurX + cSz.sThird;
            pbtnPhCancel = new CustPBtn();
            pbtnPhCancel.Bounds = new Rectangle(iCurX, iCurY, cSz.w32, cSz.h32);
			pbtnPhCancel.Stretch = true;
			pbtnPhCancel.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Cancel.gif"));
            pbtnPhCancel.Click += new EventHandler(this.pbtnPhCancel_Click);
            pbtnPhCancel.Parent = pnlPhone;
            pbtnPhCancel.BackColor = pbtnPhCancel.Parent.BackColor;

            //adjust height to accomodate ok cancel
            pnlPhone.Height = iCurY + cSz.h32 + cSz.m4;
            
            //add all, in panel
            pnlPhone.Controls.Add(lblPh);
            pnlPhone.Controls.Add(lblAs);
            pnlPhone.Controls.Add(txtFileAs);
            pnlPhone.Controls.Add(lblPhone);
            pnlPhone.Controls.Add(ddlbPhone);
            pnlPhone.Controls.Add(pbtnPhOk);
            pnlPhone.Controls.Add(pbtnPhCancel);
        }

		/// <summary>
		/// Checks the number first and then the name; on failure it shows a message, focuses the
		/// empty box and returns null, and callers then change nothing. On success it returns a new
		/// CallBtn, never the stored record, so callers replace the entry at its index.
		/// </summary>
		private CallBtn AddUpdateCall()
		{
			CallBtn rButt = new CallBtn();

			if(txtNumber.Text.Trim() != string.Empty)
			{
				//set number
				rButt.Number = txtNumber.Text.Trim();					
			}
			else
			{
				MessageBox.Show("Phone Number Required.");
				txtNumber.Focus();
				this.Menu = mnuPad;
				return null;
			}

			if(txtName.Text.Trim() != string.Empty)
			{
				//set name
				rButt.Name = txtName.Text.Trim();					
			}
			else
			{
				MessageBox.Show("Name Required.");
				this.Menu = mnuPad;
				txtName.Focus();
				return null;
			}

			//set type, color in for all.
			rButt.ColorBack = ddlbColors.SelectedIndex;
			rButt.ColorFore = ddlbText.SelectedIndex;
			if(ddlbType.SelectedIndex == 0)
			{
				rButt.Type = "I";	
				// For a Picture button, Data is the chosen path or "none" when no picture was
				// picked since the last clear.
				rButt.Data = _imgFile;
			}
			else
			{
				rButt.Type = "T";			
				rButt.Data = string.Empty;
			}

			return rButt;
		}
	
		/// <summary>
		/// Keeps only characters a dial string can use: digits, "+", lowercase "w" and "p", "#" and
		/// "*". For example, "+1 (555) 123-4567" becomes "+15551234567". Blank input returns an
		/// empty string.
		/// </summary>
		private string RemovePhoneFormatting(string inString)
		{
			if(inString.Trim() != string.Empty)
			{
				char[] rChrs = inString.Trim().ToCharArray();
				string rWork = string.Empty;
				foreach(char ch in rChrs)
				{
					// Char.IsNumber also accepts non-ASCII numeric characters, and they are kept
					// as they are.
					if(Char.IsNumber(ch) || ch.ToString() == "+" || ch.ToString()== "w" || ch.ToString()== "p" || ch.ToString()== "#" || ch.ToString()== "*")
					{
						rWork = rWork + ch.ToString();
					}
				}
				return rWork;
			}
			return string.Empty;
		}

		/// <summary>
		/// Resets the editor for a new button: empty number, placeholder name, visibility set by
		/// the current type, and the default picture with _imgFile set to the "none" marker. On the
		/// first call from Load the picture box has no image yet, so there is nothing to dispose.
		/// </summary>
		private void ClearForm()
		{
			txtNumber.Text = string.Empty;
			txtName.Text = "Enter Name";
			if(ddlbType.SelectedIndex == 0)
			{
				pboxImage.Visible = true;
                ddlbColors.Visible = false;
                ddlbText.Visible = false;
            }
			else
			{
				pboxImage.Visible = false;
                ddlbColors.Visible = true;
                ddlbText.Visible = true;
            }
			
			//reset image, releasing the one it replaces
			_imgFile = "none";
			Image oldImage = pboxImage.Image;
            pboxImage.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.User.gif"));									
			if(oldImage != null) oldImage.Dispose();
		}
	}
}
