/*
 * Passes file existence, directory creation, reads and writes through to System.IO, giving both
 * key managers their file access behind an interface.
 */
using Belvevik.Security.Contracts.Wrappers;
using System;
using System.IO;

namespace Belvevik.Security.Wrappers
{
    public class FileSystemWrapper : IFileSystemWrapper
    {
        /// <summary>
        /// File.Exists returns false rather than throwing for a null or invalid path, or one the
        /// process cannot access.
        /// </summary>
        public bool FileExists(string caminho)
            => File.Exists(caminho);

        public DirectoryInfo GetDirectoryInfoCreateIfNotExists(string caminho)
        {
            if (caminho == null)
                throw new ArgumentNullException(nameof(caminho));

            var diretorio = new DirectoryInfo(caminho);

            // A directory that exists already is left as it is.
            if (!diretorio.Exists)
                diretorio.Create();

            return diretorio;
        }

        public byte[] ReadAllBytes(string caminho)
            => File.ReadAllBytes(caminho);

        /// <summary>
        /// WriteAllBytes creates the file or overwrites an existing one completely.
        /// </summary>
        public void SaveAllBytes(string caminho, byte[] dados)
            => File.WriteAllBytes(caminho, dados);
    }
}
