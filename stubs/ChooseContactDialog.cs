// Replacement for the phone's contact picker (Microsoft.WindowsMobile.Forms.ChooseContactDialog):
// a small modal form that lists the store's contacts by FileAs. OK with one chosen returns OK and
// that contact; Cancel returns Cancel.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Microsoft.WindowsMobile.Forms
{
    public class ChooseContactDialog : Form
    {
        private readonly ListBox lbxContacts = new ListBox();
        private List<Contact> contacts;
        private Contact selectedContact;

        public ChooseContactDialog()
        {
            Button btnOk = new Button();
            btnOk.Text = "OK";
            btnOk.Dock = DockStyle.Bottom;
            btnOk.Click += new EventHandler(btnOk_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.Dock = DockStyle.Bottom;
            btnCancel.DialogResult = DialogResult.Cancel;
            lbxContacts.Dock = DockStyle.Fill;

            Controls.Add(lbxContacts);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            ClientSize = new System.Drawing.Size(240, 268);
            Text = "Choose Contact";
        }

        /// <summary>
        /// This stub keeps ChooseContactOnly but never reads it, so a whole contact is always
        /// chosen; on the phone, a false value lets the user pick one of the contact's properties.
        /// </summary>
        public bool ChooseContactOnly { get; set; }

        public Contact SelectedContact
        {
            get { return selectedContact; }
        }

        protected override void OnLoad(EventArgs e)
        {
            contacts = ContactStore.Load();
            foreach (Contact contact in contacts)
            {
                lbxContacts.Items.Add(contact.FileAs);
            }
            base.OnLoad(e);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (lbxContacts.SelectedIndex < 0)
            {
                return;
            }
            selectedContact = contacts[lbxContacts.SelectedIndex];
            DialogResult = DialogResult.OK;
        }
    }
}
