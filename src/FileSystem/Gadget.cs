/*
 * A Windows Forms form that moves a folder tree into a destination and reads a file's text.
 * UpdateFile walks the source recursively, copying each file over any same-named target and then
 * deleting it. It removes a folder only after everything in it has moved. A failed copy or delete
 * stops the walk with false and leaves the rest in place. GetVersion returns a file's text, or a
 * fixed string when the file is absent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
namespace FileSystem
{
    public class Gadget : Form
    {
        private System.ComponentModel.IContainer components;

        #region Public Members
        public Gadget()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false when source is missing. If destination does not exist, the first file copy
        /// throws and false is returned.
        /// </summary>
        public bool UpdateFile(string source, string destination)
        {

            DirectoryInfo dirInfo = new DirectoryInfo(source);

            if (!dirInfo.Exists)
            {
                return false;
            }
            FileSystemInfo[] files = dirInfo.GetFileSystemInfos();
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo file = files[i] as FileInfo;
                if (file != null)
                {
                    // Joins with a literal backslash, so destination C:\out and file a.txt give
                    // C:\out\a.txt.
                    string target = destination + @"\" + file.Name;
                    try
                    {
                        File.Copy(file.FullName, target, true);
                        // Runs only after the copy succeeds, so a source file is deleted only once
                        // its copy exists.
                        File.Delete(file.FullName);
                    }
                    catch (Exception)
                    {
                        // Keeps the staging tree, so the file that failed is not lost.
                        return false;
                    }
                }
                else
                {
                    // Recurses so nested files land in the matching destination subfolder, which
                    // is created first because File.Copy creates no directories.
                    Directory.CreateDirectory(destination + @"\" + files[i].Name);
                    if (!UpdateFile(source + @"\" + files[i].Name, destination + @"\" + files[i].Name))
                    {
                        return false;
                    }
                }
            }
            // Removes the whole staging tree once every file in it has moved.
            Directory.Delete(source, true);
            return true;
        }

        public string GetVersion(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                return System.IO.File.ReadAllText(fileName, Encoding.Default);
            }

            // A missing file yields this fixed text with state 'false' instead of null or an
            // exception.
            return "gadget = {state:'false', message:'file not exists'};";
        }

        #endregion

        #region Hidden Members
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "Gadget";
        }
        #endregion
    }
}
