/*
 * Starts the program and keeps it running until the DialpadFm form closes.
 */
using System;
using System.Windows.Forms;
 
namespace DrasaVan.Mobile.EZCallContact_PPCWIN {
    static class  Program{
        [MTAThread]
        static void Main() {
            Application.Run(new DialpadFm());
        }
    }   
}
