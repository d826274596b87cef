/*
 * Declares two value types that hold only public fields and no logic: CallBtnSz groups sizes,
 * counts, flags and two strings, and RegApp pairs two strings.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.Telephony;

using Microsoft.Win32;
using Microsoft.WindowsMobile.Forms;

namespace DrasaVan.Mobile.EZCallContact_PPCWIN
{
    public struct CallBtnSz
    {
        public int iWidth;
        public int iHeight;
        public int iCount;

        public int tWidth;
        public int tHeight;
        public int tCount;

        public Boolean confirm;
        public Boolean monitor;
        public Boolean order;

        /// <summary>
        /// In a default instance these strings are null, not empty.
        /// </summary>
        public string card;
        public string pin;
    }

    public struct RegApp
    {
        public string KEY;
        public string OWN;
    }
}
