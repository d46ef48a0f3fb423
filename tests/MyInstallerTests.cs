/*
 * Each test gets its own temporary folder with a nested file and a copy of the batch, sets or
 * removes the StudyQnzj Path value under HKEY_CLASSES_ROOT, runs installutil and checks its exit
 * code and the folder's contents. Dispose deletes the key and any remaining folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the built InstallComponent.dll the way its users do: Mono's installutil, started in the
    /// DLL's folder with the assembly named relative to it, reaches MyInstaller through
    /// [RunInstaller(true)] and its AfterInstall/AfterUninstall handlers.
    /// </summary>
    public class MyInstallerTests : IDisposable
    {
        private static readonly string binDir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Ends with a slash so file names can be appended by plain concatenation; the GUID keeps
        /// each test's folder distinct.
        /// </summary>
        private readonly string installDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";

        public MyInstallerTests()
        {
            Directory.CreateDirectory(installDir + "sub");
            File.WriteAllText(installDir + "sub/file.txt", "x");
            // The install test expects running this copy to leave a 控件注册.ran mark beside it.
            File.Copy(Path.Combine(binDir, "控件注册.bat"), installDir + "控件注册.bat");
        }

        public void Dispose()
        {
            // With false, a missing key does not throw, so this also works after the test that
            // removes the key itself.
            Registry.ClassesRoot.DeleteSubKeyTree("StudyQnzj", false);
            // The uninstall test may already have removed the folder.
            if (Directory.Exists(installDir))
                Directory.Delete(installDir, true);
        }

        private void SetPathKey()
        {
            using (RegistryKey rk = Registry.ClassesRoot.CreateSubKey("StudyQnzj"))
                rk.SetValue("Path", installDir);
        }

        private static int Installutil(string args)
        {
            var info = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe " + args)
            {
                WorkingDirectory = binDir,
                UseShellExecute = false
            };
            using (Process p = Process.Start(info))
            {
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        [Fact]
        public void Install_starts_the_batch_in_the_Path_folder()
        {
            SetPathKey();
            Assert.Equal(0, Installutil("InstallComponent.dll"));
            // The installer does not wait for the batch, so its mark may come a moment later.
            for (int i = 0; i < 100 && !File.Exists(installDir + "控件注册.ran"); i++)
                Thread.Sleep(100);
            // The loop above polls up to 100 times at 100 ms, about ten seconds, before this final
            // check.
            Assert.True(File.Exists(installDir + "控件注册.ran"));
        }

        [Fact]
        public void Uninstall_deletes_the_Path_folder_with_its_subfolders()
        {
            SetPathKey();
            Assert.Equal(0, Installutil("-u InstallComponent.dll"));
            Assert.False(Directory.Exists(installDir));
        }

        [Fact]
        public void Without_the_key_install_and_uninstall_start_and_delete_nothing()
        {
            Registry.ClassesRoot.DeleteSubKeyTree("StudyQnzj", false);
            Assert.Equal(0, Installutil("InstallComponent.dll"));
            Assert.Equal(0, Installutil("-u InstallComponent.dll"));
            // The untouched file and missing mark show that, without the key, install ran no batch
            // and uninstall deleted nothing.
            Assert.True(File.Exists(installDir + "sub/file.txt"));
            Assert.False(File.Exists(installDir + "控件注册.ran"));
        }
    }
}
