/*
 * Checks ConfigFile, which reads a file of KEY=VALUE lines in code page 936, finds values by key,
 * edits keys and writes the file back. Each test writes its file through Ini, opens it, makes
 * changes and reads the file back in the same encoding to compare. The tests show the order of
 * calls the class needs: OpenFile first, then edits, then SaveFile. Before any file is opened,
 * every call returns null or false.
 */
using System.IO;
using System.Text;
using Xunit;
using Zalterix.Lib.FileSystem;

namespace FileSystem.Tests
{
    public class ConfigFileTests : TempFolder
    {
        /// <summary>
        /// Every file the tests write or read back uses this encoding, so the comparisons also hold
        /// for text outside ASCII.
        /// </summary>
        private static readonly Encoding Gbk = Encoding.GetEncoding(936);

        /// <summary>
        /// Writes Config.ini into the test's own folder, replacing any earlier one, and returns its
        /// path.
        /// </summary>
        private string Ini(params string[] lines)
        {
            string file = Path.Combine(Folder, "Config.ini");
            File.WriteAllLines(file, lines, Gbk);
            return file;
        }

        [Fact]
        public void OpenFileReadsTheValuesOfAKeyOrCreatesTheFile()
        {
            ConfigFile config = new ConfigFile();
            // Keys and values are trimmed, and keys are matched whole, so DisableRefreshTime is
            // not a match; Name=x=y is split only at the first '=', which makes x=y its value.
            Assert.True(config.OpenFile(Ini("DisableRefreshTime=9", "DisableRefresh=1", "Name=x=y", " DisableRefresh = 2 ")));
            Assert.Equal(new[] { "1", "2" }, config.GetValue(" DisableRefresh "));
            Assert.Equal("1", config.GetFirstValue("DisableRefresh"));
            Assert.Equal(new[] { "x=y" }, config.GetValue("Name"));
            Assert.Equal("x=y", config.GetFirstValue("Name"));

            // Opening a path that doesn't exist creates the file and succeeds, and the keys of the
            // earlier file are dropped, so a lookup gives null rather than an empty array.
            string missing = Path.Combine(Folder, "New.ini");
            Assert.True(config.OpenFile(missing));
            Assert.True(File.Exists(missing));
            Assert.Null(config.GetValue("DisableRefresh"));
        }

        [Fact]
        public void AddUpdateAndDeleteKeysAreSavedOrSavedAs()
        {
            // AB and BC share letters with A and B, so the expected lines show that edits hit only
            // whole keys: AddKey appends at the end, while UpdateKey and DeleteKey act in place on
            // that key's first line.
            string file = Ini("AB=0", "A=1", "BC=4", "B=2");
            string copy = Path.Combine(Folder, "Copy.ini");
            ConfigFile config = new ConfigFile();
            config.OpenFile(file);
            Assert.True(config.AddKey("C", "3"));
            Assert.True(config.UpdateKey("A", "9", 0));
            Assert.True(config.DeleteKey("B", 0));
            Assert.True(config.SaveFile());
            // Saving under another path writes the same lines, so both files are compared with one
            // list.
            Assert.True(config.SaveFile(copy));
            Assert.Equal(new[] { "AB=0", "A=9", "BC=4", "C=3" }, File.ReadAllLines(file, Gbk));
            Assert.Equal(new[] { "AB=0", "A=9", "BC=4", "C=3" }, File.ReadAllLines(copy, Gbk));
        }

        [Fact]
        public void NoFileOpenOrABlankKeyChangesNothing()
        {
            // A ConfigFile that was never opened answers null to lookups and false to every change
            // and to SaveFile.
            ConfigFile closed = new ConfigFile();
            Assert.Null(closed.GetValue("A"));
            Assert.Null(closed.GetFirstValue("A"));
            Assert.False(closed.AddKey("A", "1"));
            Assert.False(closed.UpdateKey("A", "1", 0));
            Assert.False(closed.DeleteKey("A", 0));
            Assert.False(closed.SaveFile());

            string file = Ini("A=1");
            ConfigFile config = new ConfigFile();
            config.OpenFile(file);
            // A key that is blank after trimming finds nothing and changes nothing, so the saved
            // file still holds only A=1.
            Assert.Null(config.GetValue(" "));
            Assert.Null(config.GetFirstValue(" "));
            Assert.False(config.UpdateKey(" ", "2", 0));
            config.SaveFile();
            Assert.Equal(new[] { "A=1" }, File.ReadAllLines(file, Gbk));
        }

        [Fact]
        public void IndexCountsOnlyTheLinesOfTheKey()
        {
            string file = Ini("A=1", "B=2", "A=3", "A=4");
            ConfigFile config = new ConfigFile();
            config.OpenFile(file);
            Assert.True(config.UpdateKey("A", "x", 1));
            Assert.True(config.DeleteKey("A", 2));
            Assert.False(config.UpdateKey("A", "y", 2));
            config.SaveFile();
            Assert.Equal(new[] { "A=1", "B=2", "A=x" }, File.ReadAllLines(file, Gbk));
        }

        [Fact]
        public void CodePage936TextSurvivesASaveAndAReopen()
        {
            string file = Ini("名称=旧");
            ConfigFile config = new ConfigFile();
            config.OpenFile(file);
            config.AddKey("说明", "中文");
            config.SaveFile();
            // The bytes show that each line ends in "\n" alone and is written in code page 936;
            // reopening the file then finds the new key.
            Assert.Equal(Gbk.GetBytes("名称=旧\n说明=中文\n"), File.ReadAllBytes(file));
            config.OpenFile(file);
            Assert.Equal("中文", config.GetFirstValue("说明"));
        }
    }
}
