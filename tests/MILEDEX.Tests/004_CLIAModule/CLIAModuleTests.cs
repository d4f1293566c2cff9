/*
 * Shared setup for the CLIA module tests. Each test instance gets its own temp folder as the
 * current directory, so the module's Windows-style file names are created there. The static
 * control levels and reportable ranges are replaced, so nothing saved by one test carries over to
 * the next. Module writes Users.Dat through one FormCLIA and loads it into a second, so every test
 * goes through the stored file format. The "CurrentDirectory" collection stops these tests from
 * running alongside other classes in that collection, because the working directory belongs to the
 * whole process.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CLIAModule;
using MILEDEX.OSAccess;
using MILEDEX.WinCEControls;
using Xunit;

namespace MILEDEX.Tests.CLIAModule004
{
    /// <summary>
    /// The CLIA module's files are Windows paths (C:\PELNOVIK\MCU\CLIA\...), literal names in the
    /// working folder under Mono: each test runs in a scratch folder. The module is started as
    /// FormCLIA's Load starts it, on a Users.Dat that FormCLIA itself wrote.
    /// </summary>
    [Collection("CurrentDirectory")]
    public partial class CLIAModuleTests : IDisposable
    {
        /// <summary>
        /// Instance members only: Call and Field cannot reach static members.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Joined with a file name, this gives the exact string the module writes to, which
        /// Users_KeptInUsersDat checks as a relative name.
        /// </summary>
        private const string Dir = @"C:\PELNOVIK\MCU\CLIA\";
        private readonly string oldDir = Environment.CurrentDirectory;
        private readonly string work = Path.Combine(Path.GetTempPath(), "t004_" + Guid.NewGuid().ToString("N"));

        public CLIAModuleTests()
        {
            Directory.CreateDirectory(work);
            Environment.CurrentDirectory = work;
            // The static settings are replaced so values loaded or saved in an earlier test do not
            // leak into this one.
            CLIA.controlLevels = new ControlLevels();
            CLIA.reportableRanges = new ReportableRanges();
        }

        public void Dispose()
        {
            // ToList takes a copy first, because disposing a form removes it from OpenForms while
            // the loop would still be enumerating it. The namespace filter limits the cleanup to
            // the module's own forms.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Namespace == "CLIAModule").ToList())
                f.Dispose();
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(work, true);
        }

        private static object Call(object o, string method, params object[] args)
        {
            // Takes the first method whose name and parameter count match, so overloads with the
            // same count are not told apart. With params, Call(admin, "SaveUsers") passes an empty
            // array and matches the parameterless method.
            return o.GetType().GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(o, args);
        }

        private static T Field<T>(object o, string name)
        {
            // A wrong name makes GetField return null and GetValue then throw; a wrong T fails the
            // cast.
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        private static TUser User(string name, string password, int days = 365, bool locked = false)
        {
            // Every user gets only NormalSamplesPrivileges. ExpireDate is now plus days: 365 days
            // is a year ahead, while -1 is yesterday and so already expired.
            return new TUser(name) { Password = password, NormalSamplesPrivileges = true, ExpireDate = DateTime.Now.AddDays(days), AccountLocked = locked };
        }

        private static FormCLIA Module(params TUser[] users)
        {
            FormCLIA admin = new FormCLIA();
            // The user list is filled directly and saved by the first instance. The second
            // instance's Load then reads that file, so the returned module never sees the list in
            // memory.
            Field<ArrayList>(admin, "theUsers").AddRange(users);
            Call(admin, "SaveUsers");
            FormCLIA module = new FormCLIA();
            Call(module, "FormCLIA_Load", null, EventArgs.Empty);
            // Silences the module's sounds for the actions the test performs next.
            Sound.Silent = true;
            return module;
        }

        private static TUser Admin()
        {
            TUser a = User("<ADM>", "Adm123");
            a.AdministratorPrivileges = true;
            return a;
        }

        [Fact]
        public void Users_KeptInUsersDat_AreAuthorisedForTheirRights()
        {
            FormCLIA module = Module(Admin(), User("NURSE1", "Abc123"));

            // Two users make the file 98 bytes long, 49 bytes per user.
            Assert.Equal(2 * 49, new FileInfo(Dir + "Users.Dat").Length);
            // "nurse1" in lower case still matches NURSE1, while the next test gets PasswordFault
            // for "abc123". The name match ignores case, but the password match does not.
            Assert.Equal(AuthorizeResult.OK, module.Authorize(AuthorizeCathegory.RunNormalSamples, "nurse1", "Abc123"));
        }

        [Fact]
        public void Authorize_RefusesMissingRight_WrongPassword_ExpiredAndLockedAccounts()
        {
            // OLD1 expired yesterday (days -1), and LOCK1 has the right password but a locked
            // account.
            FormCLIA module = Module(Admin(), User("NURSE1", "Abc123"), User("OLD1", "Old123", -1), User("LOCK1", "Lck123", locked: true));

            Assert.Equal(AuthorizeResult.Fault, module.Authorize(AuthorizeCathegory.RunBatchSamples, "NURSE1", "Abc123"));
            Assert.Equal(AuthorizeResult.PasswordFault, module.Authorize(AuthorizeCathegory.RunNormalSamples, "NURSE1", "abc123"));
            Assert.Equal(AuthorizeResult.ExpiredPassword, module.Authorize(AuthorizeCathegory.RunNormalSamples, "OLD1", "Old123"));
            Assert.Equal(AuthorizeResult.Locked, module.Authorize(AuthorizeCathegory.RunNormalSamples, "LOCK1", "Lck123"));
        }

        [Fact]
        public void AdministratorLogin_IsGrantedToAdministratorsOnly()
        {
            FormCLIA module = Module(Admin(), User("NURSE1", "Abc123"));

            Assert.Equal(AuthorizeResult.Fault, module.Authorize(AuthorizeCathegory.Administrator, "NURSE1", "Abc123"));
            Assert.Equal(AuthorizeResult.OK, module.Authorize(AuthorizeCathegory.Administrator, "<ADM>", "Adm123"));
            // AdministratorName is read by reflection with Any, so it is found whether it is
            // public or not.
            Assert.Equal("<ADM>", typeof(FormCLIA).GetProperty("AdministratorName", Any).GetValue(module));
        }

        [Fact]
        public void AuthorisedUser_IsRemembered_AndNamedInTheCLIALog()
        {
            FormCLIA module = Module(Admin(), User("NURSE1", "Abc123"));
            // AuthorizeBegin shows theAuthorizeForm. Filling it in and pressing OK authorises the
            // user, and only then does the ViewCLIALogMsg sent to WndProc perform the action that
            // gets logged.
            module.AuthorizeBegin(AuthorizeCathegory.ViewLog, 1);
            FormAuthorize authorize = Field<FormAuthorize>(module, "theAuthorizeForm");
            Field<TextBox>(authorize, "tbUserName").Text = "<ADM>";
            Field<TextBox>(authorize, "tbPassword").Text = "Adm123";
            Call(authorize, "btnOK_Click", null, EventArgs.Empty);

            // Reading module.Handle creates the window handle if it does not exist yet, so the
            // message can be addressed to it.
            Call(module, "WndProc", Message.Create(module.Handle, CLIAMessage.MSG_USR_GENERAL_MSG, new IntPtr(UserMessage.ViewCLIALogMsg), IntPtr.Zero));

            Assert.Equal("<ADM>", CLIA.GetLastUser(AuthorizeCathegory.ViewLog));
            Assert.EndsWith("\"<ADM>\",\"CLIA log viewed\"", CLIA.GetCLIALog().Last());

            // With "authorize always" set the action is authorised at once, so no login form stays up.
            AdministratorData.AuthorizeAlways = true;
            try
            {
                module.AuthorizeBegin(AuthorizeCathegory.ViewLog, 1);
                Assert.False(authorize.Visible);
            }
            finally
            {
                // AuthorizeAlways is static, so it is reset in finally even if the assertion
                // fails.
                AdministratorData.AuthorizeAlways = false;
            }
        }

        [Fact]
        public void ControlLevels_OK_SavesLimitsAndCheck_AndLogsTheChange()
        {
            FormControlLevels form = new FormControlLevels(Module(Admin()));
            Call(form, "FormControlLevels_Load", null, EventArgs.Empty);
            Field<TextBox>(form, "tbGlucoseLow").Text = "4";
            Field<TextBox>(form, "tbGlucoseHigh").Text = "6";
            // These are the low control limits, 4 to 6 for glucose with the check switched on.
            // They are expected in the ini file's "Low" section.
            Field<CheckBox>(form, "cbActivateLowControlsCheck").Checked = true;
            Call(form, "btnOK_Click", null, EventArgs.Empty);

            IniFile ini = new IniFile(ControlLevels.InifileName);
            // The ini values come back as strings, so the boolean is compared as "True".
            Assert.Equal(new[] { "True", "4", "6" }, new[] { ini.GetValue("Low", "ActivateControlsCheck"), ini.GetValue("Low", "GlucoseMin"), ini.GetValue("Low", "GlucoseMax") });
            Assert.Contains("Control levels changed", CLIA.GetCLIALog().Last());
        }

        [Fact]
        public void ReportableRanges_OK_SavesTheRanges_BlankMeansNoLimit()
        {
            FormReportableRanges form = new FormReportableRanges(Module(Admin()));
            Call(form, "FormReportableRanges_Load", null, EventArgs.Empty);
            Field<CheckBox>(form, "cbUseReportableRanges").Checked = true;
            Field<TextBox>(form, "tbGlucoseReportableRangeMin").Text = "0.5";
            // A blank maximum is stored as double.MaxValue, which is the "no limit" the test name
            // refers to. Both ranges sit in the section named "".
            Field<TextBox>(form, "tbGlucoseReportableRangeMax").Text = "";
            Call(form, "btnOK_Click", null, EventArgs.Empty);

            IniFile ini = new IniFile(ReportableRanges.InifileName);
            Assert.Equal("True", ini.GetValue("UseReportableRanges"));
            Assert.Equal(0.5, ini.GetDouble("", "GlucoseMin"));
            Assert.Equal(double.MaxValue, ini.GetDouble("", "GlucoseMax"));
        }

        [Fact]
        public void Lots_RegisteredThroughTheModule_AreFoundByCLIA_WithTheirExpireDate()
        {
            FormCLIA module = Module(Admin());
            // This message opens the lot form inside the module; the form is then read from the
            // module's field.
            Call(module, "WndProc", Message.Create(module.Handle, CLIAMessage.MSG_USR_GENERAL_MSG, new IntPtr(UserMessage.OpenLotsAndExpireDateMsg), IntPtr.Zero));
            FormRegisterLotAndExpireDate form = Field<FormRegisterLotAndExpireDate>(module, "theFormRegisterLotAndExpireDate");
            // Slot 0 of both arrays becomes the Glucose lot, as the assertions below require.
            Field<SIPTextBox[]>(form, "tbLots")[0].Text = "T1234";
            Field<DateTimePicker[]>(form, "dtExpireDates")[0].Value = DateTime.Today.AddYears(1);
            Call(form, "btnOK_Click", null, EventArgs.Empty);

            Assert.Equal("T1234", CLIA.GetCLIALot("Glucose"));
            // A new LotsAndExpireDates reads the lots back from storage, so the expiry date is
            // checked after it has been saved.
            LotsAndExpireDates lots = new LotsAndExpireDates();
            lots.GetLotsAndExpireDates();
            Assert.Equal(DateTime.Today.AddYears(1), lots.Lots["Glucose"].ExpireDate);
            Assert.Contains("Lot of Glucose registered: T1234", CLIA.GetCLIALog().Last());
        }
    }
}
