/*
 * Starts the program through its entry point rather than by creating a Dialpad. The first start
 * from an empty folder should write default settings stamped with today's date. A second start,
 * after the stored date is moved back, should keep that date and count the trial from it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using DrasaVan.Mobile.AppTrial;
using DrasaVan.Mobile.EZCallContact_PPCWIN;
using Xunit;

namespace EZCallContact.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Program and its Main are not public, so they are reached by reflection. Main is invoked
        /// with no arguments.
        /// </summary>
        private static void Main()
        {
            typeof(DialpadFm).Assembly.GetType("DrasaVan.Mobile.EZCallContact_PPCWIN.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        [Fact]
        public void FirstStartWritesTheDefaultsAndALaterStartReadsThemBack()
        {
            Script.Run(s =>
            {
                // The step is queued before Main, because Main runs on this thread and the Dialpad
                // it shows must find a step waiting.
                s.Then<DialpadFm>(pad => pad.Close());
                Main();
            });

            AppSet set = Script.Settings();
            Assert.Equal(new[] { 40, 40, 5, 50, 25, 4 }, new[] { set.callBtnSz.iWidth, set.callBtnSz.iHeight, set.callBtnSz.iCount, set.callBtnSz.tWidth, set.callBtnSz.tHeight, set.callBtnSz.tCount });
            Assert.True(set.callBtnSz.confirm && set.callBtnSz.monitor && set.callBtnSz.order);
            Assert.Equal("Business,Personal", set.category);
            Assert.Equal("N", set.regApp.KEY);
            Assert.Equal("N", set.regApp.OWN);
            Assert.Equal(DateTime.Now.Date, DateTime.Parse(set.dateInst));

            // Installed three days ago: the later start counts the trial from the stored date.
            string installed = DateTime.Now.Date.AddDays(-3).ToShortDateString();
            set.dateInst = installed;
            FileDirIO.SetAppSettingDoc(AppSer.SerializeObject(set));
            // Passing false keeps the settings written above instead of deleting them.
            Script started = Script.Run(s =>
            {
                s.Then<DialpadFm>(pad =>
                {
                    // Opening Contacts shows the trial notice, answered with OK, before the
                    // contact form.
                    Script.Menu(pad, "smnuContacts");
                    pad.Close();
                }).Answer(DialogResult.OK).Then<ContactFm>(contacts => contacts.Close());
                Main();
            }, false);

            // 14 trial days minus the 3 already used leaves 11.
            Assert.Equal(new[] { "11 days left for this free trial." }, started.Said);
            Assert.Equal(installed, Script.Settings().dateInst);
        }
    }
}
