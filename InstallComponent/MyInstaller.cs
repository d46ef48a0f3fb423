/*
 * Runs extra setup steps around a Windows installer. After installation it reads a folder path
 * from the Path value of the StudyQnzj key under HKEY_CLASSES_ROOT and starts a batch file from
 * that folder. After uninstallation it deletes that folder recursively. The batch file name is
 * appended directly to Path, so the stored value must end with a directory separator.
 */
using System.ComponentModel;
using System.Configuration.Install;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;

namespace InstallComponent
{
    /// <summary>
    /// RunInstaller(true) lets installation tools find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class MyInstaller : Installer
    {
        private IContainer components = null;

        public MyInstaller()
        {
            InitializeComponent();
            // Both handlers run only after the base install or uninstall steps finish.
            this.AfterInstall += new InstallEventHandler(after);
            this.AfterUninstall += new InstallEventHandler(afterun);

        }

        protected void after(object sender, InstallEventArgs e)
        {
            using (RegistryKey rk = Registry.ClassesRoot.OpenSubKey("StudyQnzj",true))
            {
                if (rk != null)
                {
                    string path = rk.GetValue("Path").ToString();
                    path +="控件注册.bat";
                    Process.Start(path);

                }
            }
        }

        protected void afterun(object sender, InstallEventArgs e)
        {
            using (RegistryKey rk = Registry.ClassesRoot.OpenSubKey("StudyQnzj", true))
            {
                if (rk != null)
                {
                    string path = rk.GetValue("Path").ToString();

                    DeleteFolder(path);

                }
            }
        }

        /// <summary>  
        /// 删除文件夹  
        /// </summary>  
        protected void DeleteFolder(string dir)
        {
            if (Directory.Exists(dir)) //如果存在这个文件夹删除之 
            {
                // Each file is deleted separately and its errors are ignored, so one locked file
                // does not stop the rest.
                foreach (string d in Directory.GetFileSystemEntries(dir))
                {
                    if (File.Exists(d))
                    {
                        try
                        {
                            File.Delete(d); //直接删除其中的文件 
                        }
                        catch { }
                    }
                    else
                    {
                        DeleteFolder(d);  //递归删除子文件夹 
                    }
                }
                try
                {
                    // Removes whatever is left and swallows any error, so uninstall still
                    // completes.
                    Directory.Delete(dir, true);
                }
                catch { }
            }
        }

		protected override void Dispose(bool disposing)
		{
			if ((disposing) && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
