/*
 * Checks that an open Dialpad reacts to calls ending, offering to save a caller only when that
 * caller is not yet a contact and the call was actually talked to. Ring mimics the phone by
 * setting the caller fields of SystemState and then switching the incoming and talking flags on
 * and off. Script steps queued before a ring answer the message boxes and read the contact form
 * that opens.
 */
using System;
using System.Windows.Forms;
using DrasaVan.Mobile.EZCallContact_PPCWIN;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.Status;
using Xunit;

namespace EZCallContact.Tests
{
    public class IncomingCallTests
    {
        /// <summary>
        /// Name and number are set before each flag goes true, so they are already in place when
        /// the flag change is seen. When talked is false, only the incoming flag moves, which
        /// models a missed call.
        /// </summary>
        private static void Ring(string name, string number, bool talked)
        {
            SystemState.PhoneIncomingCallerName = name;
            SystemState.PhoneIncomingCallerNumber = number;
            SystemState.PhoneIncomingCall = true;
            SystemState.PhoneIncomingCall = false;
            if (talked)
            {
                SystemState.PhoneTalkingCallerName = name;
                SystemState.PhoneTalkingCallerNumber = number;
                SystemState.PhoneCallTalking = true;
                SystemState.PhoneCallTalking = false;
            }
        }

        [Fact]
        public void AnUnknownCallerWhoWasTalkedToIsOfferedForSaving()
        {
            string name = null, number = null;
            Script calls = Script.Run(s =>
            {
                Contact known = new Contact();
                known.FileAs = "Known";
                known.HomeTelephoneNumber = "5550001";
                ContactTests.Store(known);
                DialpadFm pad = Script.Pad();
                // Watchers of the pads of earlier tests are gone.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                // Neither of these rings should prompt: "Known" matches a stored contact, and
                // "Missed" was never talked to.
                Ring("Known", "5550001", true);
                Ring("Missed", "5550003", false);
                // The steps are queued before Jane rings, because the ring opens the boxes modally
                // on this thread. Yes accepts the add offer, OK dismisses the trial notice, and
                // then the contact form is read.
                s.Answer(DialogResult.Yes).Answer(DialogResult.OK).Then<ContactFm>(fm =>
                {
                    name = Script.Get<TextBox>(fm, "txtFileAs").Text;
                    number = Script.Get<TextBox>(fm, "txtPhone").Text;
                    fm.Close();
                });
                Ring("Jane", "5550002", true);
                pad.Close();
            });

            // Only one add offer appears, for Jane. The fresh folder gives the full 14-day trial.
            Assert.Equal(new[] { "Do you want to add this number.", "14 days left for this free trial." }, calls.Said.ToArray());
            Assert.Equal("Jane", name);
            Assert.Equal("5550002", number);
        }
    }
}
