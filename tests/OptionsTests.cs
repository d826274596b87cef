/*
 * Drives the Options form from the Dialpad menu, checking that OK stores the entered values and
 * rebuilds the pad's buttons, while Cancel leaves the stored settings as they were. A second test
 * opens the button form and taps its card button, first without a stored card and then with one.
 * Steps are queued on the Script before the menu click that opens each modal form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DrasaVan.Mobile.AppTrial;
using DrasaVan.Mobile.CustomControls;
using DrasaVan.Mobile.EZCallContact_PPCWIN;
using Xunit;

namespace EZCallContact.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void OkSavesDigitsOnlyAndRebuildsThePadCancelSavesNothing()
        {
            string typed = null;
            Script.Run(s =>
            {
                // Two "I" buttons and one "T" button. The image width set later should reach only
                // the first two, so the "T" button keeps its width of 50.
                DialpadTests.StoreButtons(DialpadTests.Button("I", "Mom", "5551234"), DialpadTests.Button("I", "Dad", "5554321"), DialpadTests.Button("T", "Work", "5559876"));
                DialpadFm pad = Script.Pad();
                List<Control> old = DialpadTests.PadButtons(pad);
                s.Then<OptionsFm>(options =>
                {
                    NumericTextBox card = Script.Get<NumericTextBox>(options, "ntxtCard");
                    // Each character goes in as a key message, so the box's own filter runs.
                    // "12a-3 4." keeps only its digits, "1234".
                    Script.Type(card, "12a-3 4.");
                    typed = card.Text;
                    // Setting Text directly bypasses the key filter; "99" is all digits anyway.
                    Script.Get<NumericTextBox>(options, "ntxtPin").Text = "99";
                    Script.Get<NumericUpDown>(options, "numImgWidth").Value = 60;
                    Script.Get<NumericUpDown>(options, "numTxtCount").Value = 2;
                    Script.Get<CheckBox>(options, "cbConfirm").Checked = false;
                    Script.Menu(options, "smnuOk");
                });
                Script.Menu(pad, "smnuPadOptions");
                // Buttons are read again after the rebuild. The two "I" buttons now have width 60
                // and the "T" button has 50.
                Assert.Equal(new[] { 60, 60, 50 }, DialpadTests.PadButtons(pad).ConvertAll(b => b.Width).ToArray());
                // The rebuild releases every old button and picture.
                Assert.All(old, b => Assert.True(b.IsDisposed));
                // Reading Width of a disposed GDI+ image throws ArgumentException, which shows the
                // old picture was released.
                Assert.Throws<ArgumentException>(() => Script.Get<System.Drawing.Image>(old[1], "image").Width);

                // The reopened form shows the saved card. It then changes the width to 100 and
                // cancels.
                s.Then<OptionsFm>(options =>
                {
                    Assert.Equal("1234", Script.Get<NumericTextBox>(options, "ntxtCard").Text);
                    Script.Get<NumericUpDown>(options, "numImgWidth").Value = 100;
                    Script.Menu(options, "smnuCancel");
                });
                Script.Menu(pad, "smnuPadOptions");
                pad.Close();
            });

            Assert.Equal("1234", typed);
            CallBtnSz saved = Script.Settings().callBtnSz;
            // The width is still 60 rather than 100, so Cancel saved nothing. The monitor setting
            // stays at its default of true.
            Assert.Equal(new object[] { 60, 2, false, true, "1234", "99" }, new object[] { saved.iWidth, saved.tCount, saved.confirm, saved.monitor, saved.card, saved.pin });
        }

        [Fact]
        public void CardButtonInsertsTheSavedCardAtTheCaretOrSaysItIsNotSet()
        {
            string number = null;
            // The run starts from a fresh folder, so no card is stored. The tap opens a message
            // box inside the step, and the Answer queued after it dismisses that box.
            Script notSet = Script.Run(s =>
            {
                DialpadFm pad = Script.Pad();
                s.Then<ButtonFm>(fm =>
                {
                    Script.Tap(Script.Get<Control>(fm, "cbtnCard"));
                    fm.Close();
                }).Answer(DialogResult.OK);
                Script.Menu(pad, "smnuPadButtons");
                pad.Close();

                // The card is written straight into Setting.dat. The new pad created next should
                // pick it up.
                AppSet set = Script.Settings();
                set.callBtnSz.card = "8001";
                FileDirIO.SetAppSettingDoc(AppSer.SerializeObject(set));
                pad = Script.Pad();
                s.Then<ButtonFm>(fm =>
                {
                    TextBox txtNumber = Script.Get<TextBox>(fm, "txtNumber");
                    txtNumber.Text = "5551234";
                    // The caret sits after the first digit, so "8001" is inserted there: "5" +
                    // "8001" + "551234" = "58001551234".
                    txtNumber.SelectionStart = 1;
                    Script.Tap(Script.Get<Control>(fm, "cbtnCard"));
                    number = txtNumber.Text;
                    fm.Close();
                });
                Script.Menu(pad, "smnuPadButtons");
                pad.Close();
            });

            Assert.Equal(new[] { "Set number using Dialpad/Options screen." }, notSet.Said);
            Assert.Equal("58001551234", number);
        }
    }
}
