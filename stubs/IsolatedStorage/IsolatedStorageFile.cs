// Stand-in for the phone's isolated storage (System.IO.IsolatedStorage), linked into the app in place of
// mscorlib's, whose GetUserStoreForApplication throws under Mono. The store is the folder IsolatedStore
// beside the running program; '\' in a name separates folders, as on the phone.
namespace System.IO.IsolatedStorage
{
    internal class IsolatedStorageFile : IDisposable
    {
        private readonly string root;

        private IsolatedStorageFile(string root)
        {
            this.root = root;
        }

        public static IsolatedStorageFile GetUserStoreForApplication()
        {
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IsolatedStore");
            Directory.CreateDirectory(root);
            return new IsolatedStorageFile(root);
        }

        private string FullPath(string path) => Path.Combine(root, path.Replace('\\', Path.DirectorySeparatorChar));

        public bool FileExists(string path) => File.Exists(FullPath(path));

        public bool DirectoryExists(string dir) => Directory.Exists(FullPath(dir));

        public void CreateDirectory(string dir) => Directory.CreateDirectory(FullPath(dir));

        public void DeleteFile(string file) => File.Delete(FullPath(file));

        public IsolatedStorageFileStream OpenFile(string path, FileMode mode, FileAccess access) =>
            new IsolatedStorageFileStream(FullPath(path), mode, access);

        /// <summary>The store is a folder and holds nothing open: each file's stream closes on its own.</summary>
        public void Dispose()
        {
        }
    }

    internal class IsolatedStorageFileStream : FileStream
    {
        internal IsolatedStorageFileStream(string path, FileMode mode, FileAccess access) : base(path, mode, access)
        {
        }
    }
}
