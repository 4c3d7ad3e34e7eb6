/*
 * Puts file existence checks, whole-file byte reads and writes, and directory lookup behind one
 * interface, each addressed by a path string.
 */
using System.IO;

namespace Belvevik.Security.Contracts.Wrappers {
    public interface IFileSystemWrapper {
        bool FileExists(string caminho);
        DirectoryInfo GetDirectoryInfoCreateIfNotExists(string caminho);
        byte[] ReadAllBytes(string caminho);
        void SaveAllBytes(string caminho, byte[] dados);
    }
}
