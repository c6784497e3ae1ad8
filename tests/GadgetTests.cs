/*
 * Checks Gadget's two calls: GetVersion returns the text of a version file, and UpdateFile moves a
 * staged folder tree over an install folder. Each test builds its files in the per-test folder and
 * calls the method inside a using block, so the Gadget is disposed. Then the test looks at the
 * file system. A failure comes back as a reply string or as false, not as an exception.
 */
using System.IO;
using Xunit;

namespace FileSystem.Tests
{
    public class GadgetTests : TempFolder
    {
        [Fact]
        public void GetVersionReturnsTheVersionFileText()
        {
            string file = Path.Combine(Folder, "version.txt");
            // The file holds a script object literal, and GetVersion returns it unchanged.
            File.WriteAllText(file, "gadget = {state:'true', version:'1.2'};");
            using (Gadget gadget = new Gadget())
            {
                Assert.Equal("gadget = {state:'true', version:'1.2'};", gadget.GetVersion(file));
            }
        }

        [Fact]
        public void UpdateFileMovesTheStagedTreeIntoTheInstallFolder()
        {
            // The stage holds three cases: a file that replaces an installed one, a file in a
            // subfolder that app already has, and a file in a subfolder that app lacks.
            string stage = Path.Combine(Folder, "stage"), app = Path.Combine(Folder, "app");
            Directory.CreateDirectory(Path.Combine(stage, "sub", "new"));
            Directory.CreateDirectory(Path.Combine(app, "sub"));
            File.WriteAllText(Path.Combine(stage, "a.txt"), "new a");
            File.WriteAllText(Path.Combine(stage, "sub", "b.txt"), "new b");
            File.WriteAllText(Path.Combine(stage, "sub", "new", "c.txt"), "new c");
            File.WriteAllText(Path.Combine(app, "a.txt"), "old a");
            using (Gadget gadget = new Gadget())
            {
                Assert.True(gadget.UpdateFile(stage, app));
            }
            Assert.Equal("new a", File.ReadAllText(Path.Combine(app, "a.txt")));
            Assert.Equal("new b", File.ReadAllText(Path.Combine(app, "sub", "b.txt")));
            Assert.Equal("new c", File.ReadAllText(Path.Combine(app, "sub", "new", "c.txt")));
            // After a successful update, the staging folder is gone.
            Assert.False(Directory.Exists(stage));
        }

        [Fact]
        public void MissingVersionFileOrStagingFolderOrAFailedCopyIsReported()
        {
            // Only the install folder exists here; the stage is created further down.
            string app = Directory.CreateDirectory(Path.Combine(Folder, "app")).FullName;
            string stage = Path.Combine(Folder, "stage");
            using (Gadget gadget = new Gadget())
            {
                // A missing version file gives a fixed reply of the same literal form, with state
                // false.
                Assert.Equal("gadget = {state:'false', message:'file not exists'};", gadget.GetVersion(Path.Combine(Folder, "version.txt")));
                // A missing staging folder makes UpdateFile return false.
                Assert.False(gadget.UpdateFile(stage, app));

                // An install file held open by another reader makes the copy over it fail.
                Directory.CreateDirectory(Path.Combine(app, "sub"));
                Directory.CreateDirectory(Path.Combine(stage, "sub"));
                File.WriteAllText(Path.Combine(app, "sub", "b.txt"), "old b");
                File.WriteAllText(Path.Combine(stage, "sub", "b.txt"), "new b");
                // FileShare.None keeps the installed b.txt locked until the block ends, so copying
                // over it fails.
                using (File.Open(Path.Combine(app, "sub", "b.txt"), FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    Assert.False(gadget.UpdateFile(stage, app));
                }
            }
            // The failed update leaves both the install folder and the staged file in place.
            Assert.True(Directory.Exists(app));
            Assert.Equal("new b", File.ReadAllText(Path.Combine(stage, "sub", "b.txt")));
        }
    }
}
