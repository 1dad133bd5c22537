/*******************************************************************************
* 
* MainProcess 
* -----------------------------------------------------------------------------
* Main process class: creates main form object
*
/******************************************************************************/
using System;
using System.Windows.Forms;

namespace PixClip
{
    public sealed class MainProcess
    {
        #region Main Method

        /// <summary>
        /// Main method: starts the main form
        /// </summary>
        [STAThread]
        static void Main()
        {
            // create form object 
            MainForm frmTmp = new MainForm("");

            // minimize window dimensions
            frmTmp.Width = 0;
            // Zero size is requested so the main form takes no room on screen. Application.Run
            // keeps the message loop alive until this form closes.
            frmTmp.Height = 0;
            // run main form in an application loop
            Application.Run(frmTmp);
        }

        #endregion
    }
}
