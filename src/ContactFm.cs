/*
 * Lets the user build a Pocket Outlook contact on the device, either as a new entry or by editing
 * one picked with the system contact chooser. Load builds the main panel in code, clears it and
 * may prefill name and phone from the caller fields. Edit buttons open overlay panels for the name
 * parts, the four stored phone numbers and the categories, and their OK handlers copy the values
 * into _naItems, _phItems and txtCat. The Add and Update menu items check the name and fill File
 * As if it is blank. UpdateContactObject then copies the form state onto _contact inside a fresh
 * OutlookSession. Category lists are kept in the application settings document and are merged with
 * the contact's own categories each time the category panel opens.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Microsoft.WindowsMobile.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using DrasaVan.Mobile.AppTrial;

namespace DrasaVan.Mobile.EZCallContact_PPCWIN
{
	/// <summary>
	/// Adds contact to the device
	/// </summary>
	public class ContactFm: System.Windows.Forms.Form
	{	
		/// <summary>
		/// Passed to every CntlSz that sizes the panels, so it has to be set before the form loads.
		/// </summary>
		public int _dpiX;
		/// <summary>
		/// Read once in ContactFm_Load. If it or _CallerNumber differs from the empty string, both
		/// are copied into the Name and Phone boxes after the form has been cleared.
		/// </summary>
		public string _CallerName;
		public string _CallerNumber;
	 
		/// <summary>
		/// Main panel holding every contact field. CreateFormPanel builds it in Load,
		/// ipnlEntry_EnabledChanged changes its height, and it is disposed on Closing.
		/// </summary>
		private System.Windows.Forms.Panel pnlContact;
		private System.Windows.Forms.TextBox txtFileAs;
		private CustPBtn pbtnNmEdit;
		private System.Windows.Forms.TextBox txtPhone;
		private CustPBtn pbtnPhEdit;
		private System.Windows.Forms.ComboBox ddlbType;
		private System.Windows.Forms.TextBox txtEmail;
		private System.Windows.Forms.TextBox txtCat;
		private CustPBtn pbtnCatEdit;
		private System.Windows.Forms.PictureBox pboxPicture;
		private System.Windows.Forms.TextBox txtPicture;
       
		/// <summary>
		/// Overlay panel for the first, middle and last name. CreateNamePanel rebuilds it on every
		/// edit, and its OK or Cancel handler disposes it.
		/// </summary>
		private System.Windows.Forms.Panel pnlName;
		private System.Windows.Forms.TextBox txtFName;
		private System.Windows.Forms.TextBox txtMName;
		private System.Windows.Forms.TextBox txtLName;
		private CustPBtn pbtnNmOk;
		private CustPBtn pbtnNmCancel;
		
		/// <summary>
		/// Overlay panel for the four stored phone numbers. CreatePhonePanel rebuilds it on every
		/// edit, and its OK or Cancel handler disposes it.
		/// </summary>
		private System.Windows.Forms.Panel pnlPhone;
		private System.Windows.Forms.TextBox txtWork;
		private System.Windows.Forms.TextBox txtMobile;
		private System.Windows.Forms.TextBox txtHome;
		private System.Windows.Forms.TextBox txtFaxWork;
		private CustPBtn pbtnPhOk;
		private CustPBtn pbtnPhCancel;
		
		/// <summary>
		/// Overlay panel for choosing categories. CreateCategoryPanel rebuilds it on every edit,
		/// and its OK or Cancel handler disposes it.
		/// </summary>
		private System.Windows.Forms.Panel pnlCateg;
		private System.Windows.Forms.ListView lvCateg;
		private System.Windows.Forms.TextBox txtCateg;
		private CustPBtn pbtnCategAdd;
		private CustPBtn pbtnCategDelete;
		private CustPBtn pbtnCategOk;
		private CustPBtn pbtnCategCancel;

		/// <summary>
		/// Source of the embedded images loaded by the panel builders and by ClearEntry.
		/// </summary>
		private Assembly _Asm;
		/// <summary>
		/// True when the last key typed in a capitalising box was whitespace. txtBox_KeyPress uses
		/// it to uppercase the next letter after a space.
		/// </summary>
		private bool _space;
		/// <summary>
		/// Height restored on pnlContact when the input panel closes. It is captured at Load and
		/// refreshed on every Resize.
		/// </summary>
		private int _origHeight;  
		private System.Drawing.Rectangle _visibleRect;
		/// <summary>
		/// A new session is assigned and disposed by each using block in Select, Add and Update.
		/// </summary>
		private OutlookSession _outlook;
		/// <summary>
		/// Contact being edited. It is null after ClearContact, a new Contact during Add, or the
		/// chooser's selection, which Update later saves.
		/// </summary>
		private Contact _contact;
		/// <summary>
		/// Position of the selected contact in the Outlook contact list, or -1 when none is
		/// selected. Update refuses to run while it is -1.
		/// </summary>
		private int _index;
		/// <summary>
		/// Name parts and the four phone numbers are held here, apart from the overlay panels,
		/// because those panels exist only while open. UpdateContactObject reads them when saving.
		/// </summary>
		private NaItems _naItems;
		private PhItems _phItems;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mnuCont;
		private System.Windows.Forms.MenuItem smnuCont;
		private System.Windows.Forms.MenuItem smnuPic;
		private System.Windows.Forms.MenuItem smnuPicNew;
		private System.Windows.Forms.MenuItem smnuPicSelect;
		private System.Windows.Forms.MenuItem smnuContSelect;
		private System.Windows.Forms.MenuItem smnuContAdd;
		private System.Windows.Forms.MenuItem smnuContClear;
		private System.Windows.Forms.MenuItem smnuContUpdt;
		private Microsoft.WindowsCE.Forms.InputPanel ipnlEntry;

		public ContactFm()
		{
			InitializeComponent();
		}

		private void ContactFm_Load(object sender, System.EventArgs e)
		{
			// The assembly must be stored before CreateFormPanel, which loads its button and
			// placeholder images from the manifest resources.
			_Asm = Assembly.GetExecutingAssembly();
			_origHeight = this.Size.Height; 
			_space = false;
			
			// The controls must exist before ClearEntry and the caller prefill write into them.
			CreateFormPanel();
			txtFileAs.Focus();
			ClearEntry();
			ClearContact();

			// Runs after ClearEntry, which would otherwise wipe the prefilled values. Example: a
			// caller number of 5551234 with an empty name leaves Name blank and Phone set to
			// 5551234.
			if (_CallerName != String.Empty || _CallerNumber != String.Empty) 
			{
				txtFileAs.Text = _CallerName;
				txtPhone.Text= _CallerNumber;
			}
			txtFileAs.Focus();
		}

		private void ContactFm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Releases the input panel, the main panel with its children, and the menu as the form
			// closes.
			ipnlEntry.Dispose();
			pnlContact.Controls.Clear();
			pnlContact.Dispose();
		    mnuCont.Dispose();
		}

		private void ipnlEntry_EnabledChanged(object sender, System.EventArgs e)
		{
			// Returns early while CreateFormPanel has not yet built the main panel.
			if(pnlContact == null) return;
			// When the soft input panel opens, the main panel shrinks to the visible desktop
			// height, so its AutoScroll lets the user reach fields behind the keyboard. When it
			// closes, the height saved in _origHeight is restored.
			if(ipnlEntry.Enabled)
			{
				_visibleRect = ipnlEntry.VisibleDesktop;
				pnlContact.Height = _visibleRect.Height;
			}
			else
			{
				_visibleRect = ipnlEntry.VisibleDesktop;
				pnlContact.Height = _origHeight;
			}
		}
		
		private void ContactFm_Resize(object sender, System.EventArgs e)
		{
			// Keeps the restore height current, so closing the input panel after a resize gives
			// back the new form height.
			_origHeight = this.Size.Height;
		}

		private void smnuContSelect_Click(object sender, System.EventArgs e)
		{
			try
			{
				using (ChooseContactDialog dlgChooseContact = new ChooseContactDialog())
				{
					// Restricts the chooser to picking a contact.
					dlgChooseContact.ChooseContactOnly = true;
					DialogResult result = dlgChooseContact.ShowDialog();
				
					if (result == DialogResult.OK)
					{
						// The index of the chosen contact is looked up in this session's contact
						// collection.
						using (_outlook = new OutlookSession())
						{ 
							// Both resets run before the copy, so values from an earlier contact
							// never remain. This also leaves the quick Phone box empty, so
							// UpdateContactObject keeps the stored numbers unless the user types a
							// new one.
							ClearContact();
							ClearEntry();

							_contact = dlgChooseContact.SelectedContact;
							_index = _outlook.Contacts.Items.IndexOf(_contact);
							txtFileAs.Text = _contact.FileAs.ToString();
							// Name parts and phone numbers go into _naItems and _phItems rather
							// than text boxes, because the name and phone panels are only built
							// when opened. Their edit handlers load from these holders.
							_naItems.First = _contact.FirstName.ToString();
							_naItems.Middle = _contact.MiddleName.ToString();
							_naItems.Last = _contact.LastName.ToString();
				
							_phItems.Work = _contact.BusinessTelephoneNumber.ToString();
							_phItems.Mobile = _contact.MobileTelephoneNumber.ToString();
							_phItems.Home = _contact.HomeTelephoneNumber.ToString();
							_phItems.FaxWork = _contact.BusinessFaxNumber.ToString();
				
							txtEmail.Text = _contact.Email1Address.ToString();
							txtCat.Text = _contact.Categories.ToString();

							// The text "present" or "none" marks that no new picture file was
							// chosen, so UpdateContactObject will not call SetPicture.
							if (_contact.Picture != null) 
							{
								pboxPicture.Image = _contact.Picture;
								txtPicture.Text = "present";
							}
							else
							{
								// With no stored picture, the preview falls back to the embedded
								// placeholder image.
								pboxPicture.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.User.gif"));
								txtPicture.Text = "none";
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				// A failure while choosing or reading the contact is only reported. Fields cleared
				// before the failure stay cleared.
				MessageBox.Show(ex.Message.ToString(), "Contact Browser Failed.");
				Menu = mnuCont;
  			}
		}

		private void smnuContAdd_Click(object sender, System.EventArgs e)
		{
			// Add needs a name from File As, first or last name. FormatName then fills an empty
			// File As from the name parts.
			if (ValidateName())
			{
				FormatName();
			}
			else 
			{
				MessageBox.Show("Name Required.", "Required");
				Menu = mnuCont;
				return;
			}

			try
			{
				using (_outlook = new OutlookSession())
				{
					// A new Contact receives the form values and is added to the session's contact
					// collection. The form is then cleared and _index returns to -1, so a later
					// Update needs a fresh Select.
					_contact = new Contact();
					UpdateContactObject();
					_outlook.Contacts.Items.Add(_contact);
					ClearContact();
					ClearEntry();
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Add Contact Failed");
				Menu = mnuCont;
			}
		}

		private void smnuContUpdt_Click(object sender, System.EventArgs e)
		{
			// -1 is the marker set by ClearContact, so Update only works after Select has loaded a
			// contact.
			if (_index == -1)
			{
				MessageBox.Show("Select a contact to update.", "Contact Not Selected.");
				Menu = mnuCont;
				return;
			}

			if (ValidateName())
			{
				FormatName();
			}
			else
			{
				MessageBox.Show("Name Required.", "Required");
				Menu = mnuCont;
				return;
			}

			try
			{
				using(_outlook = new OutlookSession())
				{
				    // Writes the form values onto the selected contact and saves it. If
				    // UpdateContactObject throws, the save and the clears are skipped and the
				    // typed values remain.
				    UpdateContactObject();
				    _contact.Update();
					ClearContact();
					ClearEntry();
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Contact Update Failed.");
				Menu = mnuCont;
			}
		}

		private void pbtnNmEdit_Click(object sender, System.EventArgs e)
		{
			// The panel is rebuilt and then loaded from _naItems, so earlier OK edits reappear.
			CreateNamePanel();

			txtFName.Text = _naItems.First;
			txtMName.Text = _naItems.Middle;
			txtLName.Text = _naItems.Last;

            txtFName.Focus();
		}

		private void pbtnNmOk_Click(object sender, System.EventArgs e)
		{
			// A new holder replaces the old one, with each part trimmed. FormatName then fills
			// File As only if Name is still empty.
			_naItems = new NaItems();

			_naItems.First = txtFName.Text.Trim();
			_naItems.Middle = txtMName.Text.Trim();
			_naItems.Last = txtLName.Text.Trim();
			FormatName();

			// Disposing the overlay takes it off the form, showing the main panel again.
			pnlName.Dispose();
			txtFileAs.Focus();
		}

		private void pbtnNmCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel discards the panel without touching _naItems.
			pnlName.Dispose();
			txtFileAs.Focus();
		}

		private void pbtnPhEdit_Click(object sender, System.EventArgs e)
		{
			CreatePhonePanel();
			
			txtWork.Text = _phItems.Work;
			txtMobile.Text = _phItems.Mobile;
			txtHome.Text = _phItems.Home;
			txtFaxWork.Text = _phItems.FaxWork;

			txtWork.Focus();
		}

		private void pbtnPhOk_Click(object sender, System.EventArgs e)
		{
			// Trimmed values replace all four stored numbers, so an emptied box clears that number
			// on the next Add or Update.
			_phItems = new PhItems();

			_phItems.Work = txtWork.Text.Trim();
			_phItems.Mobile = txtMobile.Text.Trim();
			_phItems.Home = txtHome.Text.Trim();
			_phItems.FaxWork = txtFaxWork.Text.Trim();

			pnlPhone.Dispose();
			txtPhone.Focus();
		}

		private void pbtnPhCancel_Click(object sender, System.EventArgs e)
		{
			pnlPhone.Dispose();
			txtPhone.Focus();
		}

		private void pbtnCategEdit_Click(object sender, System.EventArgs e)
		{
			// The wait cursor covers building the panel and reading the settings document.
			Cursor.Current = Cursors.WaitCursor;
			CreateCategoryPanel();
			RetrieveCategories();
			txtCateg.Focus();
			Cursor.Current = Cursors.Default;
		}

		private void pbtnCategAdd_Click(object sender, System.EventArgs e)
		{
			ListViewItem li;
			bool checker = false;

			// Blank or whitespace-only text is ignored.
			if (txtCateg.Text.Trim() != String.Empty)
			{
				li = new ListViewItem(txtCateg.Text.Trim()); 
				checker = false;
				// The duplicate check ignores case. Example: with "Work" listed, entering "WORK"
				// adds nothing and leaves the text in the box.
				foreach(ListViewItem item in lvCateg.Items)
				{
					if (li.Text.ToUpper() == item.Text.ToUpper())
					{
						checker = true;
					}
				}
				if(!checker)
				{
					lvCateg.Items.Add(li);
					txtCateg.Text = String.Empty;
				}
			}
		}

		private void pbtnCategDelete_Click(object sender, System.EventArgs e)
		{
			// Walks from the last index down, so RemoveAt never shifts an item not yet visited.
			// The count check keeps at least one item: with three items all checked, indexes 2 and
			// 1 are removed, then index 0 is refused with a message.
			for(int x = lvCateg.Items.Count-1 ; x > -1; x--)
			{
				if (lvCateg.Items[x].Checked)
				{
					if (lvCateg.Items.Count > 1)
					{
						lvCateg.Items.RemoveAt(x);
					}
					else
					{
						MessageBox.Show("At least one category should present.");
						Menu = mnuCont;
					}
				}
			}
		}

		private void pbtnCategOk_Click(object sender, System.EventArgs e)
		{
			// The full list, checked or not, is written to settings before the checked names
			// become the contact's categories.
			SaveCategories();
			txtCat.Text = GetCheckedCategories();

			pnlCateg.Dispose();
			txtCat.Focus();
		}

		private void pbtnCategCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel still saves added or deleted categories to settings, but leaves txtCat
			// unchanged.
			SaveCategories();
			
			pnlCateg.Dispose();
			txtCat.Focus();
		}

		private void smnuPicSelect_Click(object sender, System.EventArgs e)
		{
			// The chosen file path goes into txtPicture, which UpdateContactObject later passes to
			// SetPicture.
			SelectPicture();
			txtPicture.Focus();
		}

		private void smnuPicTake_Click(object sender, System.EventArgs e)
		{
			// Wired to the Picture New menu item. The captured file path is stored the same way as
			// a selected picture.
			TakePicture();
			txtPicture.Focus();
		}

		private void pboxPicture_Click(object sender, System.EventArgs e)
		{
			// Tapping the picture box opens the picture chooser, just as the Select menu item
			// does.
			SelectPicture();
			txtPicture.Focus();
		}

		private void smnuContClear_Click(object sender, System.EventArgs e)
		{
			// Forgets the selected contact and resets every field, so the next action starts a new
			// contact.
			ClearContact();
			ClearEntry();
			txtFileAs.Focus();
		}
	  
		private void txtBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
           // Shared by the Name, first, middle, last and new-category boxes.
           TextBox activeTextBox = (TextBox)sender;
			
			int cursorPos = activeTextBox.SelectionStart;
			int txtLen = activeTextBox.Text.Length;

			// Only lowercase letters are candidates. Uppercase letters, digits and symbols pass
			// through unchanged.
			if(Char.IsLetter(e.KeyChar) && !Char.IsUpper(e.KeyChar)) 
			{
				// capitalise 1st letter of each word 
				if (cursorPos == 0) 
				{
					// At the start of an empty box, the typed letter is written uppercase and the
					// key is swallowed. At position 0 of a non-empty box, nothing changes.
					if (txtLen == 0) 
					{
						activeTextBox. Text = e.KeyChar.ToString().ToUpper();
						activeTextBox.SelectionStart = 1;                           
						e.Handled = true;
					}
				}
				else if (cursorPos == txtLen || cursorPos < txtLen) 
				{
					// A letter typed right after a space, when the previous keystroke was
					// whitespace, is inserted uppercase. Example: after typing "ann" and a space,
					// the cursor is at 4; typing "l" gives "ann L" with the cursor at 5.
					if (activeTextBox.Text.Substring(cursorPos-1, 1).ToString() == " " && _space == true) 
					{
						activeTextBox.Text = activeTextBox.Text.Insert(cursorPos, e.KeyChar.ToString().ToUpper());
						activeTextBox.SelectionStart = cursorPos + 1;                 
						e.Handled = true;
					}                     
				}                 
			}

			// Set after the capitalising step, so it describes the key just typed when the next
			// keystroke arrives.
			if(Char.IsWhiteSpace(e.KeyChar)) 
			{
				_space = true;
			} 
			else 
			{
				_space = false;
			}
		}

		private void UpdateContactObject()
		{
			try
			{
				// Name parts and phone numbers come from the holders, so values edited in closed
				// panels are applied.
				_contact.FileAs = txtFileAs.Text.Trim();
				_contact.FirstName = _naItems.First;
				_contact.LastName = _naItems.Last;
				_contact.MiddleName = _naItems.Middle;
				
				_contact.Email1Address = txtEmail.Text.Trim();
				
				_contact.BusinessTelephoneNumber = _phItems.Work;
				_contact.MobileTelephoneNumber = _phItems.Mobile;
				_contact.HomeTelephoneNumber = _phItems.Home;
				_contact.BusinessFaxNumber = _phItems.FaxWork;

				// A non-empty quick Phone entry overwrites the slot chosen in the type list. Its
				// items are added in CreateFormPanel in the index order Work, Mobile, Home, Work2,
				// Home2. Example: with type Mobile (index 1), Phone "555" replaces the mobile
				// number from the phone panel. Work2 and Home2 reach fields that the phone panel
				// does not hold.
				if(txtPhone.Text.Trim() != String.Empty)
				{
					if(ddlbType.SelectedIndex == 0)
					{
						_contact.BusinessTelephoneNumber = txtPhone.Text.Trim();	
					}
					else if(ddlbType.SelectedIndex == 1)
					{
						_contact.MobileTelephoneNumber = txtPhone.Text.Trim();	
					}
					else if(ddlbType.SelectedIndex == 2)
					{
						_contact.HomeTelephoneNumber = txtPhone.Text.Trim();	
					}
					else if(ddlbType.SelectedIndex == 3)
					{
						_contact.Business2TelephoneNumber = txtPhone.Text.Trim();	
					}
					else if(ddlbType.SelectedIndex == 4)
					{
						_contact.Home2TelephoneNumber = txtPhone.Text.Trim();	
					}
				}
				// Categories are written as shown in txtCat, joined by comma and space.
				_contact.Categories = txtCat.Text.Trim();
				
				// SetPicture is called only when txtPicture holds a file path. "present", "none"
				// and empty leave the picture as it is.
				if ((txtPicture.Text.Trim() != "present") && (txtPicture.Text.Trim() != "none") && (txtPicture.Text.Trim() != String.Empty))
				{
					_contact.SetPicture(txtPicture.Text.Trim());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Error.");
				Menu = mnuCont;
				// Rethrown so Add or Update stops there and the form keeps what was typed.
				throw;
			}
		}

		private void CreateNamePanel()
		{
			// Every size and offset comes from a CntlSz built from _dpiX and the current form
			// size.
			CntlSz cz = new CntlSz(_dpiX, this.Size.Width, this.Size.Height);

			int bX = 0; 
			int bY = 0;

			// Any earlier name panel is disposed before a new one is built.
			if (pnlName != null)
			{
				pnlName.Dispose();
			}

			pnlName = new Panel();
			pnlName.Bounds = new Rectangle(bX, bY, cz.sWidth, cz.h180);
			pnlName.AutoScroll = true;
			// Parenting the panel to the form and bringing it to the front lets it overlay the
			// main panel from the top-left corner.
			pnlName.Parent = this;
			pnlName.BackColor = Color.LightSkyBlue;
			pnlName.BringToFront();
			// bX and bY work as a layout cursor. Each row places a label and a text box, then bX
			// returns to the margin and bY moves down by one row height plus the margin.
			bX += cz.m4;  
			bY += cz.m4;
               
			Label lblFName = new Label();
			lblFName.Bounds = new Rectangle(bX, bY, cz.w50, cz.h20);
			lblFName.TextAlign = ContentAlignment.TopRight;
			lblFName.Text = "First:";
			lblFName.Font = new Font("Tahoma", 8, FontStyle.Bold);
			lblFName.Parent = pnlName;
			bX = bX + cz.w50 + cz.m4;  
			txtFName = new TextBox();
			txtFName.Bounds = new Rectangle(bX, bY, cz.w120, cz.h20);
			txtFName.Font = new Font("Tahoma", 8, FontStyle.Regular);
			txtFName.KeyPress +=new KeyPressEventHandler(this.txtBox_KeyPress);
			txtFName.Parent = pnlName;
			bX = cz.m4;  
			bY = bY + cz.h20 + cz.m4;

			Label lblMName = new Label();
			lblMName.Bounds = new Rectangle(bX, bY, cz.w50, cz.h20);
			lblMName.TextAlign = ContentAlignment.TopRight;
			lblMName.Text = "Middle:";
			lblMName.Font = new Font("Tahoma", 8, FontStyle.Bold);
			lblMName.Parent = pnlName;
			bX = bX + cz.w50 + cz.m4;  
			txtMName = new TextBox();
			txtMName.Bounds = new Rectangle(bX, bY, cz.w120, cz.h20);
			txtMName.Font = new Font("Tahoma", 8, FontStyle.Regular);
			txtMName.KeyPress +=new KeyPressEventHandler(this.txtBox_KeyPress);
			txtMName.Parent = pnlName;
			bX = cz.m4;  
			bY = bY + cz.h20 + cz.m4;

			Label lblLName = new Label();
			lblLName.Bounds = new Rectangle(bX, bY, cz.w50, cz.h20);
			lblLName.TextAlign = ContentAlignment.TopRight;
			lblLName.Text = "Last:";
			lblLName.Font = new Font("Tahoma", 8, FontStyle.Bold);
			lblLName.Parent = pnlName;
			bX = bX + cz.w50 + cz.m4;  
			txtLName = new TextBox();
			txtLName.Bounds = new Rectangle(bX, bY, cz.w120, cz.h20);
			txtLName.Font = new Font("Tahoma", 8, FontStyle.Regular);
			txtLName.KeyPress +=new KeyPressEventHandler(this.txtBox_KeyPress);
			txtLName.Parent = pnlName;
			// The OK and Cancel buttons are placed near one third and two thirds of the width.
			bX = cz.sThird - cz.w20/2;  
			bY = bY + cz.h20 + cz.m4;  

			pbtnNmOk = new CustPBtn();
			pbtnNmOk.Bounds = new Rectangle(bX, bY, cz.w32, cz.h32);
			pbtnNmOk.Stretch = true;
			pbtnNmOk.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Ok.gif"));
			pbtnNmOk.Click +=new EventHandler(this.pbtnNmOk_Click);    	
			pbtnNmOk.Parent = pnlName; 
            pbtnNmOk.BackColor = pbtnNmOk.Parent.BackColor;
			bX = bX + cz.sThird;

			pbtnNmCancel = new CustPBtn();
			pbtnNmCancel.Bounds = new Rectangle(bX, bY, cz.w32, cz.h32);
			pbtnNmCancel.Stretch = true;
			pbtnNmCancel.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Cancel.gif"));
			pbtnNmCancel.Click +=new EventHandler(this.pbtnNmCancel_Click);
			pbtnNmCancel.Parent = pnlName; 
            pbtnNmCancel.BackColor = pbtnNmCancel.Parent.BackColor;

			// panel height --> to accommodate the controls
			pnlName.Height = bY + cz.h32 + cz.m4; 

			pnlName.Controls.Add(lblFName); 
			pnlName.Controls.Add(txtFName); 
			pnlName.Controls.Add(lblMName); 
			pnlName.Controls.Add(txtMName); 
			pnlName.Controls.Add(lblLName); 
			pnlName.Controls.Add(txtLName);
			pnlName.Controls.Add(pbtnNmOk);
			pnlName.Controls.Add(pbtnNmCancel);
		}

		private void FormatName()
		{
			if (txtFileAs.Text.Trim() == String.Empty)
			{
				if (_naItems.First == String.Empty && _naItems.Last != String.Empty)
				{
					txtFileAs.Text = _naItems.Last;
				}
				else if (_naItems.First != String.Empty && _naItems.Last == String.Empty)
				{
					txtFileAs.Text = _naItems.First;
				}
				else if (_naItems.First != String.Empty && _naItems.Last != String.Empty)
				{
					txtFileAs.Text = _naItems.Last + ", " + _naItems.First;
				}
			}
		}

		private bool ValidateName()
		{
			if (txtFileAs.Text.Trim() == string.Empty &&
				_naItems.First.Trim() == string.Empty &&
				_naItems.Last.Trim() == string.Empty)
			{
					return false;
			}
			return true;
		}
        
		private void CreatePhonePanel()
		{
			CntlSz cz = new CntlSz(_dpiX, this.Size.Width, this.Size.Height);

			int bX = 0; 
			int bY = 0;

			if (pnlPhone != null)
			{
				pnlPhone.Dispose();
			}

			pnlPhone = new Panel();
			// Same layout as the name panel, with four rows. These boxes are not hooked to the
			// capitalising key handler.
			pnlPhone.Bounds = new Rectangle(bX, bY, cz.sWidth, cz.h180);
			pnlPhone.AutoScroll = true;
			pnlPhone.Parent = this;
			pnlPhone.BackColor = Color.LightSkyBlue;
			pnlPhone.BringToFront();
			bX += cz.m4;  
			bY += cz.m4;

			Label lblWork = new Label();
			lblWork.Bounds = new Rectangle(bX, bY, cz.w50, cz.h20);
			lblWork.TextAlign = ContentAlignment.TopRight;
			lblWork.Text = "Work:";
			lblWork.Font = new Font("Tahoma", 8, FontStyle.Bold);
			lblWork.Parent = pnlPhone;
			bX = bX + cz.w50 + cz.m4;  
			txtWork = new TextBox();
			txtWork.Bounds = new Rectangle(bX, bY, cz.w120, cz.h20);
			txtWork.Font = new Font("Tahoma", 8, FontStyle.Regular);
			txtWork.Parent = pnlPhone;
			bX = cz.m4;  
			bY = bY + cz.h20 + cz.m4;

			Label lblMobile = new Label();
			lblMobile.Bounds = new Rectangle(bX, bY, cz.w50, cz.h20);
			lblMobile.TextAlign = ContentAlignment.TopRight;
			lblMobile.Text = "Mobile:";
			lblMobile.Font = new Font("Tahoma", 8, FontStyle.Bold);
			lblMobile.Parent = pnlPhone;
			bX = bX + cz.w50 + cz.m4;  
			txtMobile = new TextBox();
			txtMobile.Bounds = new Rectangle(bX, bY, cz.w120, cz.h20);
			txtMobile.Font = new Font("Tahoma", 8, FontStyle.Regular);
			txtMobile.Parent = pnlPhone;
			bX = cz.m4;  
			bY = bY + cz.h20 + cz.m4;

			Label lblHome = new Label();
			lblHome.Bounds = new Rectangle(bX, bY, cz.w50, cz.h20);
			lblHome.TextAlign = ContentAlignment.TopRight;
			lblHome.Text = "Home:";
			lblHome.Font = new Font("Tahoma", 8, FontStyle.Bold);
			lblHome.Parent = pnlPhone;
			bX = bX + cz.w50 + cz.m4;  
			txtHome = new TextBox();
			txtHome.Bounds = new Rectangle(bX, bY, cz.w120, cz.h20);
			txtHome.Font = new Font("Tahoma", 8, FontStyle.Regular);
			txtHome.Parent = pnlPhone;
			bX = cz.m4;  
			bY = bY + cz.h20 + cz.m4;

			Label lblFax = new Label();
			lblFax.Bounds = new Rectangle(bX, bY, cz.w50, cz.h20);
			lblFax.TextAlign = ContentAlignment.TopRight;
			lblFax.Text = "Fax:";
			lblFax.Font = new Font("Tahoma", 8, FontStyle.Bold);
			lblFax.Parent = pnlPhone;
			bX = bX + cz.w50 + cz.m4;  
			txtFaxWork = new TextBox();
			txtFaxWork.Bounds = new Rectangle(bX, bY, cz.w120, cz.h20);
			txtFaxWork.Font = new Font("Tahoma", 8, FontStyle.Regular);
			txtFaxWork.Parent = pnlPhone;
			bX = cz.sThird - cz.w20/2;  
			bY = bY + cz.h20 + cz.m4;

			pbtnPhOk = new CustPBtn();
			pbtnPhOk.Bounds = new Rectangle(bX, bY, cz.w32, cz.h32);
			pbtnPhOk.Stretch = true;
			pbtnPhOk.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Ok.gif"));
			pbtnPhOk.Click +=new EventHandler(this.pbtnPhOk_Click);
			pbtnPhOk.Parent = pnlPhone;
            pbtnPhOk.BackColor = pbtnPhOk.Parent.BackColor;
			bX = bX + cz.sThird;

			pbtnPhCancel = new CustPBtn();
			pbtnPhCancel.Bounds = new Rectangle(bX, bY, cz.w32, cz.h32);
			pbtnPhCancel.Stretch = true;
			pbtnPhCancel.Image =new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Cancel.gif"));
			pbtnPhCancel.Click +=new EventHandler(this.pbtnPhCancel_Click);
			pbtnPhCancel.Parent = pnlPhone;
            pbtnPhCancel.BackColor = pbtnPhCancel.Parent.BackColor;

			// panel height --> to accommodate the controls
			pnlPhone.Height = bY + cz.h32 + cz.m4;

			pnlPhone.Controls.Add(lblWork);
			pnlPhone.Controls.Add(txtWork);
			pnlPhone.Controls.Add(lblMobile);
			pnlPhone.Controls.Add(txtMobile);
			pnlPhone.Controls.Add(lblHome);
			pnlPhone.Controls.Add(txtHome);
			pnlPhone.Controls.Add(lblFax); 
			pnlPhone.Controls.Add(txtFaxWork);
			pnlPhone.Controls.Add(pbtnPhOk);
			pnlPhone.Controls.Add(pbtnPhCancel);
		}

		private void CreateCategoryPanel()
		{
			CntlSz cz = new CntlSz(_dpiX, this.Size.Width, this.Size.Height);

			int bX = 0; 
			int bY = 0;

			if (pnlCateg != null)
			{
				pnlCateg.Dispose();
			}

			pnlCateg = new Panel();
			pnlCateg.Bounds = new Rectangle(bX, bY, cz.sWidth, cz.h180);
			pnlCateg.AutoScroll = true;
			pnlCateg.Parent = this;
			pnlCateg.BackColor = Color.LightSkyBlue;
			pnlCateg.BringToFront();
			bX += cz.m4;  
			bY += cz.m4;

			// The checkbox list sits on the left. The entry box and the add and delete buttons
			// form a column to its right, with delete aligned to the list's bottom edge.
			lvCateg = new ListView();
			lvCateg.Bounds = new Rectangle(bX, bY, cz.w100, cz.h100);
			lvCateg.CheckBoxes = true;
			lvCateg.View = View.SmallIcon;
			lvCateg.Parent = pnlCateg;
			bX = bX + cz.w100 + cz.m4;  
			bY = cz.m4;

			txtCateg = new TextBox();
			txtCateg.Bounds = new Rectangle(bX, bY, cz.w100, cz.h20);
			txtCateg.Font = new Font("Tahoma", 8, FontStyle.Regular); 
			txtCateg.KeyPress +=new KeyPressEventHandler(this.txtBox_KeyPress);
			txtCateg.Parent = pnlCateg;
			bY = bY + cz.h20 + cz.m4;  

			pbtnCategAdd = new CustPBtn();
			pbtnCategAdd.Bounds = new Rectangle(bX, bY, cz.w20, cz.h20);
			pbtnCategAdd.Stretch = true;
			pbtnCategAdd.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Add.gif"));
			pbtnCategAdd.Click +=new EventHandler(this.pbtnCategAdd_Click);
			pbtnCategAdd.Parent = pnlCateg; 
            pbtnCategAdd.BackColor = pbtnCategAdd.Parent.BackColor;
			bY = cz.m4 + cz.h100 - cz.h20;  

			pbtnCategDelete = new CustPBtn();
			pbtnCategDelete.Bounds = new Rectangle(bX, bY, cz.w20, cz.h20);
			pbtnCategDelete.Stretch = true;
			pbtnCategDelete.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Remove.gif"));
			pbtnCategDelete.Click +=new EventHandler(this.pbtnCategDelete_Click);
			pbtnCategDelete.Parent = pnlCateg; 
            pbtnCategDelete.BackColor = pbtnCategDelete.Parent.BackColor;
			bX = cz.sThird - cz.w20/2;  
			// OK and Cancel go one margin below the bottom of the list.
			bY = cz.m4 + cz.h100 + cz.m4;  

			pbtnCategOk = new CustPBtn();
			pbtnCategOk.Bounds = new Rectangle(bX, bY, cz.w32, cz.h32);
			pbtnCategOk.Stretch = true;
			pbtnCategOk.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Ok.gif"));
			pbtnCategOk.Click +=new EventHandler(this.pbtnCategOk_Click);
			pbtnCategOk.Parent = pnlCateg; 
            pbtnCategOk.BackColor = pbtnCategOk.Parent.BackColor;
			bX = bX + cz.sThird;

			pbtnCategCancel = new CustPBtn();
			pbtnCategCancel.Bounds = new Rectangle(bX, bY, cz.w32, cz.h32);
			pbtnCategCancel.Stretch = true;
			pbtnCategCancel.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Cancel.gif"));
			pbtnCategCancel.Click +=new EventHandler(this.pbtnCategCancel_Click);
			pbtnCategCancel.Parent = pnlCateg; 
            pbtnCategCancel.BackColor = pbtnCategCancel.Parent.BackColor;

			// panel height --> to accommodate the controls
			pnlCateg.Height = bY + cz.h32 + cz.m4;

			pnlCateg.Controls.Add(lvCateg);
			pnlCateg.Controls.Add(txtCateg);
			pnlCateg.Controls.Add(pbtnCategAdd);
			pnlCateg.Controls.Add(pbtnCategDelete);
			pnlCateg.Controls.Add(pbtnCategOk);
			pnlCateg.Controls.Add(pbtnCategCancel);
		}

		private void RetrieveCategories()
		{
			try 
			{
				ListViewItem li;
				// The saved list replaces the list view only when it is non-empty. Each
				// comma-separated entry is trimmed.
				string strCat = GetCategories();

				if (strCat != string.Empty)
				{
					string[] cats = strCat.Split(",".ToCharArray());
					if(cats.Length > 0)
					{
						lvCateg.Items.Clear();
						for(int y = 0; y < cats.Length; y++)
						{
							li = new ListViewItem(cats[y].ToString().Trim());
							lvCateg.Items.Add(li);
						}
					}
				}

				// Next, the contact's own categories are added if missing, compared without regard
				// to case, so categories set elsewhere still appear.
				string strContactCat = txtCat.Text.Trim();
				if (strContactCat != string.Empty)
				{
					bool checker = false;

					string[] cat = strContactCat.Split(",".ToCharArray());
					if(cat.Length > 0)
					{
						for(int i = 0; i < cat.Length; i++)
						{
							checker = false;
							li = new ListViewItem(cat[i].ToString().Trim());
							foreach(ListViewItem item in lvCateg.Items)
							{
								if (li.Text.Trim().ToUpper() == item.Text.ToUpper())
								{
										checker = true;
       								}
							}
							if (!checker)
							{
								lvCateg.Items.Add(li);
							}
						}
					}
					// Finally, every item matching a contact category, ignoring case, is checked.
					// Example: settings "Family,Work" and txtCat "work" give two items, with Work
					// checked.
					if(cat.Length > 0)
					{
						for(int i = 0; i < cat.Length; i++)
						{
							for(int x = 0; x < lvCateg.Items.Count; x++)
							{
								if (lvCateg.Items[x].Text.ToUpper() == cat[i].ToString().Trim().ToUpper())
								{
									lvCateg.Items[x].Checked = true;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Category Read Failed.");
				Menu = mnuCont;
			}
		}

		private void SaveCategories()
		{
			try 
			{
				// Every item, checked or not, is sorted and joined with a bare comma. An empty
				// list writes an empty string, clearing the saved categories.
				System.Collections.ArrayList aList = new System.Collections.ArrayList();
				string strCat = string.Empty;

				foreach(ListViewItem item in lvCateg.Items)
				{
					aList.Add(item.Text);
				}

				if(aList.Count > 0)
				{                
					aList.Sort();
                    for(int ctr = 0; ctr < aList.Count; ctr++)
					{
						if (ctr == 0)
						{
							strCat = aList[ctr].ToString();
						}
						else
						{
							strCat = strCat + "," + aList[ctr].ToString();
						}
					}
				}
				SetCategories(strCat);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Category Write Failed.");
				Menu = mnuCont;
			}
		}

		private string GetCheckedCategories()
		{
			// Joins the checked names, sorted, with comma and space, the form shown in txtCat and
			// written to the contact. Example: checked Work and Family give "Family, Work".
			System.Collections.ArrayList aList = new System.Collections.ArrayList();
			string strCat = string.Empty;

			foreach(ListViewItem item in lvCateg.Items)
			{
				if (item.Checked)
				{
					aList.Add(item.Text);
				}	
			}
			if(aList.Count > 0)
			{                
				aList.Sort();
                for(int ctr = 0; ctr < aList.Count; ctr++)
				{
					if (ctr == 0)
					{
						strCat = aList[ctr].ToString();
					}
					else
					{
						strCat = strCat + ", " + aList[ctr].ToString();
					}
				}
				return strCat;
			}
			else
			{
				return string.Empty;
			}
		}

		private string GetCategories()
		{
			// Reads the settings document afresh on each call. A null category field yields an
			// empty string.
			AppSet aSet = AppSer.DeserializeObject(FileDirIO.GetAppSettingDoc());
			string strCat = string.Empty;
			if(aSet.category != null)
			{
				strCat = aSet.category;
			}
			aSet = null;
			return strCat;
		}

		private void SetCategories(string strCats)
		{
			// Reads the settings document, changes only the category field, and serializes it
			// back.
			AppSet aSet = AppSer.DeserializeObject(FileDirIO.GetAppSettingDoc());
			aSet.category = strCats;
			FileDirIO.SetAppSettingDoc(AppSer.SerializeObject(aSet));
			aSet = null;
		}

		private void TakePicture()
		{
			try
			{
				using (CameraCaptureDialog dlgCameraCapture = new CameraCaptureDialog())
				{
					DialogResult result = dlgCameraCapture.ShowDialog();    
					
					if (result == DialogResult.OK)
					{
						// The path of the captured image drives both the preview and the later
						// SetPicture call.
						txtPicture.Text = dlgCameraCapture.FileName.Trim();
						pboxPicture.Image = new Bitmap(dlgCameraCapture.FileName.Trim());
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Camera Failed.");
				Menu = mnuCont;
  			}
		}

		private void SelectPicture()
		{
			try
			{
				using (SelectPictureDialog dlgSelectPicture = new SelectPictureDialog())
				{
					DialogResult result = dlgSelectPicture.ShowDialog();    
					
					if (result == DialogResult.OK)
					{
						txtPicture.Text = dlgSelectPicture.FileName.ToString();
						pboxPicture.Image = new Bitmap(dlgSelectPicture.FileName.ToString());
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "Picture Browser Failed.");
				Menu = mnuCont;
  			}
		}

		private void CreateFormPanel()
		{
			CntlSz cz = new CntlSz(this._dpiX, this.Size.Width, this.Size.Height);

			int bX = 0; 
			int bY = 0;

			pnlContact = new Panel();
			// The main panel is sized from CntlSz sWidth and sHeight. Its height is the value
			// ipnlEntry_EnabledChanged changes.
			pnlContact.Bounds = new Rectangle(bX, bY, cz.sWidth, cz.sHeight);
			pnlContact.AutoScroll = true;
			pnlContact.Parent = this;
			pnlContact.BackColor = pnlContact.Parent.BackColor;
			pnlContact.BringToFront();
			bX += cz.m4;  
			bY += cz.m4;
               
			Label lblName = new Label();
			lblName.Bounds = new Rectangle(bX, bY, cz.w50, cz.h20);
			lblName.TextAlign = ContentAlignment.TopRight;
			lblName.Text = "Name:";
			lblName.Font = new Font("Tahoma", 8, FontStyle.Bold);
			lblName.Parent = pnlContact;
			bX = bX + cz.w50 + cz.m4;  
			txtFileAs = new TextBox();
			txtFileAs.Bounds = new Rectangle(bX, bY, cz.w120, cz.h20);
			txtFileAs.Font = new Font("Tahoma", 8, FontStyle.Regular);
			// Name is the only main field hooked to the capitalising key handler.
			txtFileAs.KeyPress +=new KeyPressEventHandler(this.txtBox_KeyPress);
			txtFileAs.Parent = pnlContact;                
			bX = bX + cz.w120 + cz.m4;  
			pbtnNmEdit = new CustPBtn();
				
			pbtnNmEdit.Bounds = new Rectangle(bX, bY, cz.w20, cz.h20);
			pbtnNmEdit.Stretch = true;
			pbtnNmEdit.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Edit.gif"));
			pbtnNmEdit.Click +=new EventHandler(this.pbtnNmEdit_Click);
			pbtnNmEdit.Parent = pnlContact; 
            pbtnNmEdit.BackColor = pbtnNmEdit.Parent.BackColor;
			bX = cz.m4;  
			bY = bY + cz.h20 + cz.m4;

			Label lblhPhone = new Label();
			lblhPhone.Bounds = new Rectangle(bX, bY, cz.w50, cz.h20);
			lblhPhone.TextAlign = ContentAlignment.TopRight;
			lblhPhone.Text = "Phone:";
			lblhPhone.Font = new Font("Tahoma", 8, FontStyle.Bold);
			lblhPhone.Parent = pnlContact;
			bX = bX + cz.w50 + cz.m4;  
			txtPhone = new TextBox();
			txtPhone.Bounds = new Rectangle(bX, bY, cz.w120, cz.h20);
			txtPhone.Font = new Font("Tahoma", 8, FontStyle.Regular);
			txtPhone.Parent = pnlContact;                
			bX = bX + cz.w120 + cz.m4;  
			pbtnPhEdit = new CustPBtn();
				
			pbtnPhEdit.Bounds = new Rectangle(bX, bY, cz.w20, cz.h20);
			pbtnPhEdit.Stretch = true;
			pbtnPhEdit.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Edit.gif"));
			pbtnPhEdit.Click +=new EventHandler(this.pbtnPhEdit_Click);
			pbtnPhEdit.Parent = pnlContact; 
            pbtnPhEdit.BackColor = pbtnPhEdit.Parent.BackColor;
			bX = cz.m4;  
			bY = bY + cz.h20 + cz.m4;

			Label lblType = new Label();
			lblType.Bounds = new Rectangle(bX, bY, cz.w50, cz.h20);
			lblType.TextAlign = ContentAlignment.TopRight;
			lblType.Text = "Phone:";
			lblType.Font = new Font("Tahoma", 8, FontStyle.Bold);
			lblType.Parent = pnlContact;
			bX = bX + cz.w50 + cz.m4; 
			// The order of these items fixes the indexes that UpdateContactObject maps to phone
			// fields, so reordering them changes which number is written.
			ddlbType = new ComboBox();
			ddlbType.Items.Add("Work");
			ddlbType.Items.Add("Mobile");
			ddlbType.Items.Add("Home");
			ddlbType.Items.Add("Work2");
			ddlbType.Items.Add("Home2");
			ddlbType.Bounds = new Rectangle(bX, bY, cz.w120, cz.h20);
			ddlbType.SelectedIndex = 0;
			ddlbType.Parent = pnlContact;             
			bX = cz.m4;  
			bY = bY + cz.h20 + cz.m4;

			Label lblEmail = new Label();
			lblEmail.Bounds = new Rectangle(bX, bY, cz.w50, cz.h20);
			lblEmail.TextAlign = ContentAlignment.TopRight;
			lblEmail.Text = "Email:";
			lblEmail.Font = new Font("Tahoma", 8, FontStyle.Bold);
			lblEmail.Parent = pnlContact;
			bX = bX + cz.w50 + cz.m4;  
			txtEmail = new TextBox();
			txtEmail.Bounds = new Rectangle(bX, bY, cz.w150, cz.h20);
			txtEmail.Font = new Font("Tahoma", 8, FontStyle.Regular);
			txtEmail.Parent = pnlContact;
			bX = cz.m4;  
			bY = bY + cz.h20 + cz.m4;

			Label lblCat = new Label();
			lblCat.Bounds = new Rectangle(bX, bY, cz.w50, cz.h20);
			lblCat.TextAlign = ContentAlignment.TopRight;
			lblCat.Text = "Categ:";
			lblCat.Font = new Font("Tahoma", 8, FontStyle.Bold);
			lblCat.Parent = pnlContact;
			bX = bX + cz.w50 + cz.m4;  
			txtCat = new TextBox();
			txtCat.Bounds = new Rectangle(bX, bY, cz.w120, cz.h20);
			txtCat.Font = new Font("Tahoma", 8, FontStyle.Bold);
			// Read-only, so categories change only through the category panel's OK button.
			txtCat.ReadOnly = true;
			txtCat.Parent = pnlContact;
            txtCat.BackColor = Color.LightSkyBlue;
            bX = bX + cz.w120 + cz.m4;  
			pbtnCatEdit = new CustPBtn();
			pbtnCatEdit.Bounds = new Rectangle(bX, bY, cz.w20, cz.h20);
			pbtnCatEdit.Stretch = true;
			pbtnCatEdit.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.Edit.gif"));
			pbtnCatEdit.Click +=new EventHandler(this.pbtnCategEdit_Click);
			pbtnCatEdit.Parent = pnlContact; 
            pbtnCatEdit.BackColor = pbtnCatEdit.Parent.BackColor;
			bX = cz.m4 + cz.NewSize(18);  
			bY = bY + cz.h20 + cz.m4; 

			pboxPicture = new PictureBox();
			pboxPicture.Bounds = new Rectangle(bX, bY, cz.w32, cz.h32);
			pboxPicture.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.User.gif"));
			pboxPicture.SizeMode = PictureBoxSizeMode.StretchImage ;
			pboxPicture.Click +=new EventHandler(this.pboxPicture_Click);
			pboxPicture.Parent = pnlContact; 
            pboxPicture.BackColor = pboxPicture.Parent.BackColor;
			bX = bX + cz.w32 + cz.m4;  

			txtPicture = new TextBox();
			txtPicture.Bounds = new Rectangle(bX, bY, cz.w150, cz.h40);
			txtPicture.Font = new Font("Tahoma", 8, FontStyle.Bold);  
			// "none" is the same marker ClearEntry sets. Only a real file path triggers
			// SetPicture.
			txtPicture.Text = "none";
			txtPicture.ReadOnly = true;
			txtPicture.Parent = pnlContact;
            txtPicture.BackColor = Color.LightSkyBlue;

			pnlContact.Controls.Add(lblName);
			pnlContact.Controls.Add(txtFileAs);
			pnlContact.Controls.Add(pbtnNmEdit);
			pnlContact.Controls.Add(lblhPhone);
			pnlContact.Controls.Add(txtPhone);
			pnlContact.Controls.Add(pbtnPhEdit);
			pnlContact.Controls.Add(lblType);
			pnlContact.Controls.Add(ddlbType);
			pnlContact.Controls.Add(lblEmail);
			pnlContact.Controls.Add(txtEmail);
			pnlContact.Controls.Add(lblCat);
			pnlContact.Controls.Add(txtCat);
			pnlContact.Controls.Add(pbtnCatEdit);
			pnlContact.Controls.Add(pboxPicture);
			pnlContact.Controls.Add(txtPicture);
		}

		private void ClearEntry()
		{
			// The holders are rebuilt with empty parts, so ValidateName and FormatName see blanks
			// rather than old values.
			_naItems = new NaItems(String.Empty);
			_phItems = new PhItems(String.Empty);
			txtFileAs.Text = String.Empty;
			txtPhone.Text = String.Empty;
			ddlbType.SelectedIndex = 0;
			txtEmail.Text = String.Empty;
			txtCat.Text = String.Empty;
			// The preview returns to the embedded placeholder image.
			pboxPicture.Image = new Bitmap(_Asm.GetManifestResourceStream("DrasaVan.Mobile.EZCallContact_PPCWIN.Images.User.gif"));
			txtPicture.Text = "none";
		}

		private void ClearContact()
		{
			// Marks no contact as selected. Update checks _index for -1.
			_contact = null;
 			_index = -1;
		}

		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose, not from finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        
		/// <summary>
		/// Builds the menus and wires the form and input panel events. The Picture New item calls
		/// smnuPicTake_Click, and the form scales by DPI from a 96-DPI design.
		/// </summary>
		private void InitializeComponent()
		{
			this.mnuCont = new System.Windows.Forms.MainMenu();
			this.smnuCont = new System.Windows.Forms.MenuItem();
			this.smnuContClear = new System.Windows.Forms.MenuItem();
			this.smnuContUpdt = new System.Windows.Forms.MenuItem();
			this.smnuContSelect = new System.Windows.Forms.MenuItem();
			this.smnuContAdd = new System.Windows.Forms.MenuItem();
			this.smnuPic = new System.Windows.Forms.MenuItem();
			this.smnuPicNew = new System.Windows.Forms.MenuItem();
			this.smnuPicSelect = new System.Windows.Forms.MenuItem();
			this.ipnlEntry = new Microsoft.WindowsCE.Forms.InputPanel();
			this.SuspendLayout();
			// 
			// mnuCont
			// 
			this.mnuCont.MenuItems.Add(this.smnuCont);
			this.mnuCont.MenuItems.Add(this.smnuPic);
			//
			// smnuCont
			//
			this.smnuCont.MenuItems.Add(this.smnuContClear);
			this.smnuCont.MenuItems.Add(this.smnuContUpdt);
			this.smnuCont.MenuItems.Add(this.smnuContSelect);
			this.smnuCont.MenuItems.Add(this.smnuContAdd);
			this.smnuCont.Text = "Contact";
			this.smnuContClear.Text = "Clear";
			this.smnuContClear.Click +=new System.EventHandler(this.smnuContClear_Click);
			this.smnuContUpdt.Text = "Update";
			this.smnuContUpdt.Click +=new System.EventHandler(this.smnuContUpdt_Click);
			this.smnuContSelect.Text = "Select";
			this.smnuContSelect.Click +=new System.EventHandler(this.smnuContSelect_Click);
			this.smnuContAdd.Text = "Add";
			this.smnuContAdd.Click +=new System.EventHandler(this.smnuContAdd_Click);
			//
			// smnuPic
			//
			this.smnuPic.MenuItems.Add(this.smnuPicNew);
			this.smnuPic.MenuItems.Add(this.smnuPicSelect);
			this.smnuPic.Text = "Picture";
			this.smnuPicNew.Text = "New";
			this.smnuPicNew.Click +=new System.EventHandler(this.smnuPicTake_Click);
			this.smnuPicSelect.Text = "Select";
			this.smnuPicSelect.Click +=new System.EventHandler(this.smnuPicSelect_Click);
			this.ipnlEntry.EnabledChanged +=new System.EventHandler(this.ipnlEntry_EnabledChanged);
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Menu = mnuCont;
			this.Name = "ContactFm";
			this.Text = "ECC 1.0 Contact";
			this.Resize +=new System.EventHandler(this.ContactFm_Resize);
			this.Closing +=new System.ComponentModel.CancelEventHandler(this.ContactFm_Closing);
			this.Load +=new System.EventHandler(this.ContactFm_Load);
			this.ResumeLayout(false);
		}
	}
}
