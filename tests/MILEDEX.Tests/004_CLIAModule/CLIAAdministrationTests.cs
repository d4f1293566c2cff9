/*
 * Covers the administrator's tasks in the CLIA module: editing users, changing control levels and
 * viewing the log. It uses the Call, Field, Module, Admin and User helpers from the other part of
 * this partial class. Each test presses private form handlers through reflection. Results are then
 * checked through Authorize, through the CLIA log's last line, or through a second FormCLIA that
 * reloads Users.Dat.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CLIAModule;
using MILEDEX.OSAccess;
using MILEDEX.WinCEControls;
using Xunit;

namespace MILEDEX.Tests.CLIAModule004
{
    /// <summary>The administrator's jobs in the CLIA module: login, users, the CLIA log (same scratch folder as the other module tests).</summary>
    public partial class CLIAModuleTests
    {
        /// <summary>
        /// Acts out one pass of the user dialog: the Add or Edit handler runs first, then the
        /// fields on the module are filled in and OK commits them. locked defaults to false, so a
        /// plain add creates an unlocked account.
        /// </summary>
        private static void EditUser(FormCLIA module, string button, string name, string password, bool locked = false)
        {
            Call(module, button, null, EventArgs.Empty);
            Field<TextBox>(module, "editName").Text = name;
            Field<TextBox>(module, "editPassword").Text = password;
            Field<CheckBox>(module, "cbAccountLocked").Checked = locked;
            Call(module, "btnOK_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void UsersAddedAndEdited_ByTheAdministrator_AreKeptInUsersDat()
        {
            FormCLIA module = Module(Admin());
            EditUser(module, "btnAdd_Click", "NURSE1", "Abc123");
            EditUser(module, "btnAdd_Click", "NURSE2", "Def456");
            // Index 1 is the entry after the administrator, NURSE1 here. The edit keeps the name
            // but changes the password and locks the account.
            Field<ListBox>(module, "lbUsers").SelectedIndex = 1;
            EditUser(module, "btnEdit_Click", "NURSE1", "Xyz789", locked: true);

            // A new FormCLIA that loads from Users.Dat proves that the edits were written to the
            // file, not just kept in the first form's memory.
            FormCLIA restarted = new FormCLIA();
            Call(restarted, "FormCLIA_Load", null, EventArgs.Empty);
            Assert.Equal(AuthorizeResult.OK, restarted.Authorize(AuthorizeCathegory.RunNormalSamples, "NURSE2", "Def456"));
            // The right password still gives Locked, so the lock outranks a correct login.
            Assert.Equal(AuthorizeResult.Locked, restarted.Authorize(AuthorizeCathegory.RunNormalSamples, "NURSE1", "Xyz789"));
        }

        [Fact]
        public void ControlLevelsChanged_AfterTheAdministratorLogin_AreLoggedUnderTheAdministratorsName()
        {
            FormCLIA module = Module(Admin());
            // Logging in through the module's own login form is what makes the later log entry
            // carry the administrator's name. The control levels form is then confirmed unchanged.
            FormLogin login = Field<FormLogin>(module, "theLoginForm");
            Field<TextBox>(login, "tbUserName").Text = "<ADM>";
            Field<TextBox>(login, "tbPassword").Text = "Adm123";
            Call(login, "btnOK_Click", null, EventArgs.Empty);
            FormControlLevels form = new FormControlLevels(module);
            Call(form, "FormControlLevels_Load", null, EventArgs.Empty);
            Call(form, "btnOK_Click", null, EventArgs.Empty);

            // The log's last line is the newest entry. It ends with the quoted user name followed
            // by the quoted action text.
            Assert.EndsWith("\"<ADM>\",\"Control levels changed\"", CLIA.GetCLIALog().Last());
        }

        [Fact]
        public void CLIALog_AskedByTheUserGUI_IsAuthorisedForUsersWithTheRight()
        {
            // NURSE1 has only the NormalSamplesPrivileges that User grants, so ViewLog is refused
            // for NURSE1 and allowed for the administrator.
            FormCLIA module = Module(Admin(), User("NURSE1", "Abc123"));

            Assert.Equal(AuthorizeResult.OK, module.Authorize(AuthorizeCathegory.ViewLog, "<ADM>", "Adm123"));
            Assert.Equal(AuthorizeResult.Fault, module.Authorize(AuthorizeCathegory.ViewLog, "NURSE1", "Abc123"));
        }

        [Fact]
        public void PatientDataPrinting_AndTheServiceCode_AskedByTheUserGUI_AreAuthorisedByTheirRights()
        {
            TUser handler = User("NURSE2", "Def456");
            // Only this user gets patient data rights. The service code is still refused to
            // NURSE2, so that right stays with the administrator.
            handler.PatientDataPrivileges = true;
            FormCLIA module = Module(Admin(), User("NURSE1", "Abc123"), handler);

            Assert.Equal(AuthorizeResult.OK, module.Authorize(AuthorizeCathegory.PrintPatientData, "NURSE2", "Def456"));
            Assert.Equal(AuthorizeResult.Fault, module.Authorize(AuthorizeCathegory.PrintPatientData, "NURSE1", "Abc123"));
            Assert.Equal(AuthorizeResult.OK, module.Authorize(AuthorizeCathegory.ServiceCode, "<ADM>", "Adm123"));
            Assert.Equal(AuthorizeResult.Fault, module.Authorize(AuthorizeCathegory.ServiceCode, "NURSE2", "Def456"));
        }

        [Fact]
        public void CLIALogViewer_ListsTheLog_NewestFirst()
        {
            // The entries go straight into the log without a form. The viewer must list "second"
            // at index 0, which is newest first.
            CLIA.AppendToCLIALog("first", "NURSE1");
            CLIA.AppendToCLIALog("second", "NURSE1");
            FormShowCLIALog viewer = new FormShowCLIALog(Module(Admin()), "CLIA Log", false, true);
            Call(viewer, "FormShowCLIALog_Load", null, EventArgs.Empty);

            Assert.EndsWith("\"second\"", Field<ListBoxOwnerDrawn>(viewer, "lbCLIALog").Items[0].ToString());
        }
    }
}
