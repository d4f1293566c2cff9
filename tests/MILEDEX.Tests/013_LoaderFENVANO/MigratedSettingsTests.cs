using System;
using System.IO;
using System.Reflection;
using MILEDEX.Common;
using MILEDEX.Common.GUI;
using Rennodex;
using Xunit;

namespace MILEDEX.Tests.LoaderPart
{
    /// <summary>The loader's migration in a scratch working folder, read back by the program's own readers.</summary>
    public class MigratedSettingsTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "migrated_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;

        public MigratedSettingsTests()
        {
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            Directory.CreateDirectory(@"C:\PELNOVIK");
            Directory.CreateDirectory(Path.Combine(CommonConstants.USB_STORE, "Migrate"));
        }

        public void Dispose()
        {
            AliasStrings.SetToDefaults();
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MigratedAliasesAndServiceLog_AreReadWhereTheProgramReadsThem()
        {
            string migrate = Path.Combine(CommonConstants.USB_STORE, "Migrate");
            File.WriteAllText(Path.Combine(migrate, "Aliases.xml"), "<Aliases><Use>True</Use><Patient>Subject</Patient></Aliases>");
            File.WriteAllText(Path.Combine(migrate, "LogFile.txt"), "old service log\n");   // as the loader names it

            typeof(RennodexBuilder).GetMethod("DoMigrate", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { CommonConstants.USB_STORE });

            Assert.True(AliasStrings.ReadXML(XMLSource.SMC));   // as the user GUI reads them at its start
            Assert.Equal("Subject", AliasStrings.PatientAliasString);
            Assert.Equal("old service log\n", File.ReadAllText(@"C:\PELNOVIK\MCU\LogFile.txt"));
        }
    }
}
