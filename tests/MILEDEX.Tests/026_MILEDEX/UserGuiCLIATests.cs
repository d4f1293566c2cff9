/*
 * Plays the CLIA module's authorisation answer into FormInitial by calling its non-public WndProc
 * through reflection with a built message. Each test checks what the granted category opens.
 * Inside one f.Ui call, a test first puts the GUI in the state before the answer (database hidden,
 * QA tab disabled, or an event waiting), then sends the grant. The result is read in a second f.Ui
 * call.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MILEDEX.OSAccess;
using MILEDEX.UserGUI;
using Xunit;
using static MILEDEX.Tests.UserGUI.UserGuiFixture;

namespace MILEDEX.Tests.UserGUI
{
    /// <summary>
    /// The CLIA module's answer to the user GUI's authorisation requests, as it reaches FormInitial's WndProc:
    /// MSG_USR_LOGIN_AUTHORIZE with WParam = the category asked (the module's name for it), LParam 1 = granted.
    /// </summary>
    [Collection("UserGUI")]
    public class UserGuiCLIATests
    {
        private readonly UserGuiFixture f;
        public UserGuiCLIATests(UserGuiFixture fixture) { f = fixture; }

        private void Granted(AuthorizeCathegory asked)
        {
            // The category's enum value, cast to int, becomes WParam. Message.Create sets the
            // handle, message number and both parameters of the message handed to WndProc.
            object[] m = { Message.Create(f.Gui.Handle, CLIAMessage.MSG_USR_LOGIN_AUTHORIZE, new IntPtr((int)asked), new IntPtr(1)) };
            // Called directly rather than posted, so the message is handled before the enclosing
            // f.Ui call returns.
            typeof(FormInitial).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f.Gui, m);
        }

        [Fact]
        public void DatabaseAccessGranted_OpensTheDatabase()
        {
            f.Ui(() =>
            {
                f.Gui.formDatabase.Hide();
                Granted(AuthorizeCathegory.ManageDatabase);
            });
            Assert.True(f.Ui(() => f.Gui.formDatabase.Visible));
        }

        [Fact]
        public void QAGranted_OpensTheQATab()
        {
            f.Ui(() =>
            {
                // Disabled first, so an enabled transparentPanel18 afterwards can only come from
                // the grant.
                f.Gui.formRennodexParameters.QATabEnable(false);
                Granted(AuthorizeCathegory.QA);
            });
            Assert.True(f.Ui(() => Field<Control>(f.Gui.formRennodexParameters, "transparentPanel18").Enabled));
        }

        [Fact]
        public void AnEventAskedUnderCLIA_IsStoredWhenGranted()
        {
            f.Ui(() =>
            {
                f.Gui.DoShow(DialogForm.DialogFormPatient);
                f.Gui.formPatient.coloredButtonNewPatient.DoClick();
                f.Gui.formPatient.textBoxIDNumber.Text = "P-2301";
                f.Gui.formPatient.DoChangeDialog();
                f.Gui.formGraphs.GetType().GetMethod("OpenEventDlg", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(f.Gui.formGraphs, new object[] { null });
                FormEvents events = f.Gui.formGraphs.frmEvents;
                events.GetType().GetMethod("btnNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(events, new object[] { null, EventArgs.Empty });
                Field<TextBox>(events, "tboxText").Text = "Asked under CLIA";
                // CLIA is active only around the OK click. It is set back to No before the grant,
                // so the shared GUI leaves this test with CLIA off.
                f.Gui.CLIAIsActive = CLIAIsActive.Yes;
                events.btnOK_Click(null, EventArgs.Empty); // asks the module (none here) and waits for its answer
                f.Gui.CLIAIsActive = CLIAIsActive.No;
                Granted(AuthorizeCathegory.EventLog);
            });
            // The event is read back from the core through the controller, by the patient ID typed
            // in above.
            var series = f.Ui(() => f.Gui.theIViewController.GetEventSeries(new MILEDEX.SeriesBase.PatientIdentifier("P-2301")));
            Assert.Contains(series.theEventPoints.Cast<MILEDEX.SeriesBase.EventPoint>(), p => p.EventText == "Asked under CLIA");
        }
    }
}
