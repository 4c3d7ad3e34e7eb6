/*
 * Reads the base directory from the 64-bit HKEY_LOCAL_MACHINE registry view and caches it in the
 * instance for later calls.
 */
using Microsoft.Win32;
using Belvevik.DataTools.PostgreSQL.Gap.Exceptions;
using Belvevik.DataTools.PostgreSQL.Gap.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Belvevik.DataTools.PostgreSQL.Gap.Services
{
    [ExcludeFromCodeCoverage]
    public class DiretorioService : IDiretorioService
    {
        private string _belvevikDiretorio;

        public string ObterBelvevikDiretorio()
        {
            // A non-null cached value skips the registry read; a null result is not cached, so the
            // lookup repeats on the next call.
            if (_belvevikDiretorio != null)
            {
                return _belvevikDiretorio;
            }

            var chave = @"SOFTWARE\Belvevik\DIR_P\";

            // Forcing the 64-bit view means the same key is read whether the process runs as
            // 32-bit or 64-bit.
            using (RegistryKey hklm64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                using (RegistryKey registros = hklm64.OpenSubKey(chave))
                {
                    if (registros == null)
                    {
                        throw new TelemetriaException($"Chave de registro {chave} não encontrada.");
                    }

                    _belvevikDiretorio = (string)registros.GetValue("UNC");

                    // When the UNC value is missing or empty, the key's default (unnamed) value is
                    // used instead.
                    if (string.IsNullOrEmpty(_belvevikDiretorio))
                    {
                        _belvevikDiretorio = (string)registros.GetValue(string.Empty);
                    }
                }
            }

            return _belvevikDiretorio;
        }
    }
}
