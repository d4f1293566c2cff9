using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MILEDEX.Tests.StartPart
{
    /// <summary>
    /// Start in a scratch working folder whose D:\ folder (the USB device) holds Alternate/Start.ini.
    /// The form combines its static paths with the device once per process, so one test builds it.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "start_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;

        public StartTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, @"D:\", "Alternate"));
            File.WriteAllText(Path.Combine(dir, @"D:\", "Alternate", "Start.ini"),
                "[Start]\nApplication1 /usr/bin/touch skipped.txt@No equals sign\nApplication2=/usr/bin/touch|ran.txt@Touch\n");
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ListsTheApplicationsOfStartIniAndRunsTheChosenOne()
        {
            using (var form = new Start.FormApplicationSelector())
            {
                typeof(Start.FormApplicationSelector).GetMethod("FormApplicationSelector_Load", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
                var list = (ListBox)typeof(Start.FormApplicationSelector).GetField("listBoxApplications", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

                Assert.Single(list.Items); // the line with no '=' is skipped
                Assert.Equal("Touch - /usr/bin/touch ran.txt", list.Items[0].ToString());
                ((Start.ProcessListBoxItem)list.SelectedItem).RunItem();
                for (int i = 0; i < 50 && !File.Exists("ran.txt"); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.True(File.Exists("ran.txt"));
            }
        }
    }
}
