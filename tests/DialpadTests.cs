/*
 * Tests the call buttons of the dial pad through the Script helper and the settings stored in
 * Setting.dat. The first test adds two buttons in ButtonFm, moves one up, checks the order on the
 * pad, and checks the saved CallBtn entries field by field. The second test writes the buttons
 * straight into the settings, taps them on the pad and records what is dialed and what is said,
 * first with the dial prompt on and then with it off. StoreButtons opens the pad once before
 * writing, so that a default Setting.dat exists to change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DrasaVan.Mobile.AppTrial;
using DrasaVan.Mobile.EZCallContact_PPCWIN;
using Xunit;

namespace EZCallContact.Tests
{
    public class DialpadTests
    {
        /// <summary>Starts once for the default settings, then stores these call buttons.</summary>
        internal static AppSet StoreButtons(params CallBtn[] buttons)
        {
            // Opening and closing the pad leaves a Setting.dat with the default settings, which
            // Script.Settings then reads.
            Script.Pad().Close();
            AppSet set = Script.Settings();
            set.callBtns = buttons;
            FileDirIO.SetAppSettingDoc(AppSer.SerializeObject(set));
            return set;
        }

        internal static CallBtn Button(string type, string name, string number)
        {
            CallBtn button = new CallBtn();
            button.Type = type;
            button.Name = name;
            button.Number = number;
            // Type "I" buttons get "none" in Data; the first test expects the same value for a
            // button added through ButtonFm with the default type.
            button.Data = type == "I" ? "none" : string.Empty;
            button.ColorBack = 41;
            return button;
        }

        internal static List<Control> PadButtons(DialpadFm pad)
        {
            List<Control> buttons = new List<Control>();
            // The buttons are returned in the order of the panel's Controls collection; the tests
            // tap them by that index.
            foreach (Control button in Script.Get<Panel>(pad, "pnlDialPad").Controls)
            {
                buttons.Add(button);
            }
            return buttons;
        }

        [Fact]
        public void ButtonsAreAddedMovedAndSavedInOrder()
        {
            List<string> names = new List<string>();
            Script buttons = Script.Run(s =>
            {
                DialpadFm pad = Script.Pad();
                s.Then<ButtonFm>(fm =>
                {
                    Script.Get<TextBox>(fm, "txtNumber").Text = "5551234";
                    Script.Get<TextBox>(fm, "txtName").Text = "Mom";
                    Script.Menu(fm, "smnuPadAdd");

                    // The combo indexes become the saved values: type index 1 gives "T", color
                    // index 35 gives ColorBack 35 and text index 4 gives ColorFore 4.
                    Script.Get<ComboBox>(fm, "ddlbType").SelectedIndex = 1;
                    Script.Get<ComboBox>(fm, "ddlbColors").SelectedIndex = 35;
                    Script.Get<ComboBox>(fm, "ddlbText").SelectedIndex = 4;
                    Script.Get<TextBox>(fm, "txtNumber").Text = "5559876";
                    Script.Get<TextBox>(fm, "txtName").Text = "Work";
                    Script.Menu(fm, "smnuPadAdd");

                    ListBox list = Script.Get<ListBox>(fm, "lbxDialpad");
                    list.SelectedIndex = 1;
                    // Up moves the selected entry "Work" above "Mom", which gives the order the
                    // test expects in both the list and the saved settings.
                    Script.Tap(Script.Get<Control>(fm, "pbtnUp"));

                    // Cancel clears the form: Add with no number adds nothing.
                    Script.Tap(Script.Get<Control>(fm, "cbtnCan"));
                    Script.Menu(fm, "smnuPadAdd");
                    foreach (object item in list.Items) names.Add((string)item);
                    fm.Close();
                }).Answer(DialogResult.OK);
                Script.Menu(pad, "smnuPadButtons");

                List<Control> shown = PadButtons(pad);
                // The pad controls are named by button type. The test expects "I" before "T",
                // while the saved list has "T" first.
                Assert.Equal(new[] { "I", "T" }, shown.ConvertAll(b => b.Name).ToArray());
                pad.Close();
            });

            // The only expected message comes from Add with no number, so adding and moving
            // buttons shows nothing else.
            Assert.Equal(new[] { "Phone Number Required." }, buttons.Said);
            Assert.Equal(new[] { "Work", "Mom" }, names.ToArray());
            CallBtn[] saved = Script.Settings().callBtns;
            Assert.Equal(2, saved.Length);
            Assert.Equal(new object[] { "T", "Work", "5559876", 35, 4 }, new object[] { saved[0].Type, saved[0].Name, saved[0].Number, saved[0].ColorBack, saved[0].ColorFore });
            Assert.Equal(new object[] { "I", "Mom", "5551234", "none" }, new object[] { saved[1].Type, saved[1].Name, saved[1].Number, saved[1].Data });
        }

        [Fact]
        public void EachButtonDialsItsOwnNumberAfterTheTrialMessageAndThePrompt()
        {
            Script dial = Script.Run(s =>
            {
                StoreButtons(Button("I", "Mom", "5551234"), Button("T", "Work", "5559876"));
                DialpadFm pad = Script.Pad();
                List<Control> shown = PadButtons(pad);

                // Each tap is answered twice: OK for the trial message, then the reply to the
                // "Dial" prompt.
                s.Answer(DialogResult.OK).Answer(DialogResult.Yes);
                Script.Tap(shown[0]);
                s.Answer(DialogResult.OK).Answer(DialogResult.Yes);
                Script.Tap(shown[1]);
                // A No to the prompt dials nothing, so only two numbers are dialed with the prompt
                // on.
                s.Answer(DialogResult.OK).Answer(DialogResult.No);
                Script.Tap(shown[1]);
                pad.Close();

                // With the prompt off, a tap dials straight after the trial message.
                AppSet set = Script.Settings();
                // With confirm off, a tap shows only the trial message before it dials.
                set.callBtnSz.confirm = false;
                FileDirIO.SetAppSettingDoc(AppSer.SerializeObject(set));
                pad = Script.Pad();
                s.Answer(DialogResult.OK);
                Script.Tap(PadButtons(pad)[1]);
                pad.Close();
            });

            Assert.Equal(new[] { "5551234", "5559876", "5559876" }, dial.Dialed.ToArray());
            Assert.Equal("14 days left for this free trial.", dial.Said[0]);
            Assert.Equal("Dial 5551234", dial.Said[1]);
            Assert.Equal("Dial 5559876", dial.Said[3]);
            // Seven messages in all: the trial notice and the prompt for each of the three taps
            // make six, and the single tap without the prompt adds one. This puts the two "Dial"
            // prompts at indexes 1 and 3.
            Assert.Equal(7, dial.Said.Count);
        }
    }
}
