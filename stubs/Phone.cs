// Stand-in for the phone line (Microsoft.WindowsMobile.Telephony.Phone): there is no phone here,
// so Talk writes the number it would dial to standard output, one line a call.
using System;

namespace Microsoft.WindowsMobile.Telephony
{
    public class Phone
    {
        public void Talk(string number)
        {
            Console.WriteLine("Talk " + number);
        }
    }
}
