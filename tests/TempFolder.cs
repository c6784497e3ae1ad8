using System;
using System.IO;

namespace FileSystem.Tests
{
    // A new folder for each test, deleted after it.
    public abstract class TempFolder : IDisposable
    {
        protected readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
