/*
 * Backdates the install by 20 days, beyond the 14-day trial. With that date, tapping a pad button
 * or opening Contacts only shows the trial-ended box. Answering Yes opens the unlock form, where a
 * made-up key is refused; cancelling the unlock form from the menu leaves the program locked.
 */
using System;
using System.Windows.Forms;
using DrasaVan.Mobile.AppTrial;
using DrasaVan.Mobile.EZCallContact_PPCWIN;
using Xunit;

namespace EZCallContact.Tests
{
    public class TrialTests
    {
        [Fact]
        public void AfterTheTrialGuardedActionsStopAndTheUnlockFormRefusesAKey()
        {
            const string Ended = "Trial period ended. Please purchase and support us.";
            Script trial = Script.Run(s =>
            {
                AppSet set = DialpadTests.StoreButtons(DialpadTests.Button("T", "Work", "5559876"));
                set.dateInst = DateTime.Now.Date.AddDays(-20).ToShortDateString();
                FileDirIO.SetAppSettingDoc(AppSer.SerializeObject(set));
                DialpadFm pad = Script.Pad();
                Control work = DialpadTests.PadButtons(pad)[0];

                // No closes the trial-ended box without opening the unlock form, and the tapped
                // number is not dialed.
                s.Answer(DialogResult.No);
                Script.Tap(work);
                s.Answer(DialogResult.No);
                Script.Menu(pad, "smnuContacts");

                // Yes leads to the unlock form. Its OK rejects the key with a message, which the
                // final Answer dismisses.
                s.Answer(DialogResult.Yes).Then<UnlockFm>(unlock =>
                {
                    Script.Get<TextBox>(unlock, "txtKey").Text = "1234-5678";
                    Script.Menu(unlock, "smnuOk");
                }).Answer(DialogResult.OK);
                Script.Tap(work);

                // Cancelling here shows no message box, so nothing is added to Said.
                s.Then<UnlockFm>(unlock => Script.Menu(unlock, "smnuCancel"));
                Script.Menu(pad, "smnuUnlock");

                // Still locked: the next tap asks again.
                s.Answer(DialogResult.No);
                Script.Tap(work);
                pad.Close();
            });

            // Dialed collects the "Talk " lines written to the console, so an empty list means no
            // call was placed.
            Assert.Empty(trial.Dialed);
            Assert.Equal(new[] { Ended, Ended, Ended, "Unlock key is not valid.", Ended }, trial.Said.ToArray());
            // KEY keeps its default "N" because no key was accepted.
            Assert.Equal("N", Script.Settings().regApp.KEY);
        }
    }
}
