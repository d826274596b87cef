// Stand-in for the phone's call state (Microsoft.WindowsMobile.Status): there is no phone here, so
// the call state is what a test or a driver sets. Setting PhoneIncomingCall or PhoneCallTalking
// raises Changed on every live SystemState of that property; the incoming caller's contact is
// looked up in the contact store replacement by phone number.
using System;
using System.Collections.Generic;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Microsoft.WindowsMobile.Status
{
    public enum SystemProperty
    {
        PhoneIncomingCall,
        PhoneCallTalking
    }

    public delegate void ChangeEventHandler(object sender, EventArgs args);

    public class SystemState
    {
        private static readonly List<WeakReference> states = new List<WeakReference>();
        private static bool incomingCall;
        private static bool callTalking;
        private readonly SystemProperty property;

        public event ChangeEventHandler Changed;

        public SystemState(SystemProperty property)
        {
            this.property = property;
            lock (states)
            {
                states.Add(new WeakReference(this));
            }
        }

        public static string PhoneIncomingCallerName { get; set; }
        public static string PhoneIncomingCallerNumber { get; set; }
        public static string PhoneTalkingCallerName { get; set; }
        public static string PhoneTalkingCallerNumber { get; set; }

        public static bool PhoneIncomingCall
        {
            get { return incomingCall; }
            set
            {
                incomingCall = value;
                Raise(SystemProperty.PhoneIncomingCall);
            }
        }

        public static bool PhoneCallTalking
        {
            get { return callTalking; }
            set
            {
                callTalking = value;
                Raise(SystemProperty.PhoneCallTalking);
            }
        }

        /// <summary>
        /// The stored contact with a phone number equal to the incoming caller's, else null.
        /// </summary>
        public static Contact PhoneIncomingCallerContact
        {
            get { return ContactStore.FindByNumber(PhoneIncomingCallerNumber); }
        }

        private static void Raise(SystemProperty changed)
        {
            List<SystemState> live = new List<SystemState>();
            lock (states)
            {
                states.RemoveAll(delegate(WeakReference w) { return !w.IsAlive; });
                foreach (WeakReference w in states)
                {
                    SystemState state = w.Target as SystemState;
                    if (state != null && state.property == changed)
                    {
                        live.Add(state);
                    }
                }
            }
            foreach (SystemState state in live)
            {
                if (state.Changed != null)
                {
                    state.Changed(state, EventArgs.Empty);
                }
            }
        }
    }
}
