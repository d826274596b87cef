/*
 * Drives the contact forms from start to finish through the Script helper and then checks the
 * contact store directly. The first test runs Add and Update on an empty form, fills in each
 * field, adds the contact, selects it, changes its mobile number and updates it. It then finds the
 * contact again by the new number through the SystemState stub, which proves the change reached
 * Contacts.xml. The second test puts a contact straight into the store and checks what the call
 * button form takes from it. Choose prepares the reply for the contact picker; each test calls it
 * before the menu that leads to the picker.
 */
using System;
using System.Windows.Forms;
using DrasaVan.Mobile.EZCallContact_PPCWIN;
using Microsoft.WindowsMobile.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.Status;
using Xunit;

namespace EZCallContact.Tests
{
    public class ContactTests
    {
        /// <summary>
        /// Add calls Update on the contact, so it is written to Contacts.xml before the session
        /// closes.
        /// </summary>
        internal static void Store(Contact contact)
        {
            using (OutlookSession session = new OutlookSession())
            {
                session.Contacts.Items.Add(contact);
            }
        }

        /// <summary>
        /// Selects the list row whose text equals fileAs, then clicks OK. If no row matches,
        /// IndexOf gives -1, and the dialog's OK handler then does nothing and returns no result.
        /// </summary>
        private static Script Choose(Script s, string fileAs)
        {
            return s.Then<ChooseContactDialog>(dialog =>
            {
                ListBox list = Script.Get<ListBox>(dialog, "lbxContacts");
                list.SelectedIndex = list.Items.IndexOf(fileAs);
                foreach (Control button in dialog.Controls)
                {
                    if (button.Text == "OK") ((Button)button).PerformClick();
                }
            });
        }

        [Fact]
        public void AContactIsAddedSelectedAndUpdatedInTheStore()
        {
            Script contacts = Script.Run(s =>
            {
                DialpadFm pad = Script.Pad();
                s.Answer(DialogResult.OK).Then<ContactFm>(fm =>
                {
                    // On an empty form, Add and Update each produce one of the messages listed in
                    // Said: "Name Required." and "Select a contact to update.".
                    Script.Menu(fm, "smnuContAdd");
                    Script.Menu(fm, "smnuContUpdt");

                    Script.Get<TextBox>(fm, "txtFileAs").Text = "Johnson";
                    Script.Tap(Script.Get<Control>(fm, "pbtnNmEdit"));
                    Script.Get<TextBox>(fm, "txtFName").Text = "Mary";
                    Script.Get<TextBox>(fm, "txtLName").Text = "Johnson";
                    Script.Tap(Script.Get<Control>(fm, "pbtnNmOk"));
                    Script.Get<TextBox>(fm, "txtPhone").Text = "555-1234";
                    // The test expects a number entered with type index 1 to appear later in
                    // txtMobile.
                    Script.Get<ComboBox>(fm, "ddlbType").SelectedIndex = 1;
                    Script.Get<TextBox>(fm, "txtEmail").Text = "mary@example.com";
                    Script.Tap(Script.Get<Control>(fm, "pbtnCatEdit"));
                    Script.Get<ListView>(fm, "lvCateg").Items[1].Checked = true;
                    Script.Tap(Script.Get<Control>(fm, "pbtnCategOk"));
                    // With the camera stub, this saves a small PNG and returns OK, so the contact
                    // gets a picture.
                    Script.Menu(fm, "smnuPicNew");
                    Script.Menu(fm, "smnuContAdd");
                    // A successful Add is expected to clear the form.
                    Assert.Equal(string.Empty, Script.Get<TextBox>(fm, "txtFileAs").Text);

                    Script.Menu(fm, "smnuContSelect");
                    Assert.Equal("Johnson", Script.Get<TextBox>(fm, "txtFileAs").Text);
                    Assert.Equal("Personal", Script.Get<TextBox>(fm, "txtCat").Text);
                    // "present" shows that the picture taken earlier was stored with the contact
                    // and read back.
                    Assert.Equal("present", Script.Get<TextBox>(fm, "txtPicture").Text);
                    Script.Tap(Script.Get<Control>(fm, "pbtnPhEdit"));
                    Assert.Equal("555-1234", Script.Get<TextBox>(fm, "txtMobile").Text);
                    Script.Get<TextBox>(fm, "txtMobile").Text = "555-9999";
                    Script.Tap(Script.Get<Control>(fm, "pbtnPhOk"));
                    Script.Menu(fm, "smnuContUpdt");
                    fm.Close();
                }).Answer(DialogResult.OK).Answer(DialogResult.OK);
                // This runs before the Contacts menu opens ContactFm, so the reply is ready when
                // smnuContSelect opens the picker.
                Choose(s, "Johnson");
                Script.Menu(pad, "smnuContacts");
                pad.Close();
            });

            // Exactly three messages are expected, with the trial notice first, so neither the
            // valid Add nor the Update showed one.
            Assert.Equal(new[] { "14 days left for this free trial.", "Name Required.", "Select a contact to update." }, contacts.Said.ToArray());
            // A new session of the store finds the change, and nothing was added without a name.
            SystemState.PhoneIncomingCallerNumber = "555-9999";
            // The lookup matches the exact string, so finding "555-9999" proves that the updated
            // mobile number was saved.
            Contact found = SystemState.PhoneIncomingCallerContact;
            Assert.Equal(new[] { "Johnson", "Mary", "Johnson", "mary@example.com", "Personal" }, new[] { found.FileAs, found.FirstName, found.LastName, found.Email1Address, found.Categories });
            Assert.NotNull(found.Picture);
            using (OutlookSession session = new OutlookSession())
            {
                // Index 0 means the found contact is the first one in the store, so no nameless
                // contact was saved before it.
                Assert.Equal(0, session.Contacts.Items.IndexOf(found));
            }
        }

        [Fact]
        public void FindButtonTakesANumberAndNameFromAContact()
        {
            string number = null, name = null;
            Script.Run(s =>
            {
                Contact johnson = new Contact();
                johnson.FileAs = "Johnson";
                johnson.MobileTelephoneNumber = "555-1234";
                Store(johnson);
                DialpadFm pad = Script.Pad();
                s.Then<ButtonFm>(fm =>
                {
                    Script.Tap(Script.Get<Control>(fm, "pbtnBrowse"));
                    ComboBox phones = Script.Get<ComboBox>(fm, "ddlbPhone");
                    // The picker fills ddlbPhone with one entry for each number the contact has,
                    // here only the mobile number with its type letter.
                    Assert.Equal("555-1234 m  ", Assert.Single(phones.Items));
                    Script.Tap(Script.Get<Control>(fm, "pbtnPhOk"));
                    number = Script.Get<TextBox>(fm, "txtNumber").Text;
                    name = Script.Get<TextBox>(fm, "txtName").Text;
                    fm.Close();
                });
                Choose(s, "Johnson");
                Script.Menu(pad, "smnuPadButtons");
                pad.Close();
            });

            // The dashes of "555-1234" are expected to be gone from the number.
            Assert.Equal("5551234", number);
            // The expected name is the first six characters of the FileAs, then a space and M.
            Assert.Equal("Johnso M", name);
        }
    }
}
