/*
 * Checks TxtFile, which loads a text file as lines, edits them in memory and writes them back.
 * FileName must be set before Open. ReadLine, UpdateLine and DeleteLine take 1-based line numbers,
 * while InsertLine takes a 0-based position. Close saves only when passed true.
 */
using System.IO;
using System.Text;
using Xunit;
using Zalterix.Lib.FileSystem;

namespace FileSystem.Tests
{
    public class TxtFileTests : TempFolder
    {
        /// <summary>
        /// Writes the lines in code page 936 and asserts that Open succeeds, so each test starts
        /// with a loaded file.
        /// </summary>
        private TxtFile Open(params string[] lines)
        {
            string file = Path.Combine(Folder, "a.txt");
            File.WriteAllLines(file, lines, Encoding.GetEncoding(936));
            TxtFile txt = new TxtFile();
            txt.FileName = file;
            Assert.True(txt.Open());
            return txt;
        }

        [Fact]
        public void EditedLinesAreSaved()
        {
            TxtFile txt = Open("one", "two", "three");
            Assert.Equal("two", txt.ReadLine(2));
            Assert.True(txt.UpdateLine(1, "ONE"));
            Assert.True(txt.DeleteLine(2));
            Assert.True(txt.AddLine("four"));
            Assert.True(txt.SaveFile());
            Assert.Equal(new[] { "ONE", "three", "four" }, File.ReadAllLines(txt.FileName));
            Assert.Null(txt.ReadLine(4));
        }

        [Fact]
        public void InsertLineTakesA0BasedPosition()
        {
            TxtFile txt = Open("b");
            Assert.True(txt.InsertLine(0, "a"));
            // A position equal to the line count (2) appends, and 4 is past the count of 3, so
            // that call fails.
            Assert.True(txt.InsertLine(2, "c"));
            Assert.False(txt.InsertLine(4, "e"));
            Assert.Equal(new[] { "a", "b", "c" }, new[] { txt.ReadLine(1), txt.ReadLine(2), txt.ReadLine(3) });
        }

        [Fact]
        public void CloseSavesOnlyWhenAsked()
        {
            TxtFile txt = Open("a");
            string file = txt.FileName;
            txt.AddLine("b");
            Assert.True(txt.Close(true));
            Assert.False(txt.Ready);
            // Once closed, the object is no longer Ready, and a second Close returns false.
            Assert.False(txt.Close());
            Assert.Equal(new[] { "a", "b" }, File.ReadAllLines(file));

            // Close(false) and Close() both discard the added line, so the file keeps only what
            // Close(true) saved.
            txt.FileName = file;
            txt.Open();
            txt.AddLine("c");
            Assert.True(txt.Close(false));
            txt.FileName = file;
            txt.Open();
            txt.AddLine("d");
            Assert.True(txt.Close());
            Assert.Equal(new[] { "a", "b" }, File.ReadAllLines(file));
        }
    }
}
