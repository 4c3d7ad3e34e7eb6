/*
 * Holds shared constants and builds the role and database names used by the repositories. Each
 * computed name reads TestePrefixoObjetos on every access, so changing that property changes all
 * names returned afterwards.
 */
namespace Belvevik.DataTools.PostgreSQL.Common;

public static class Shared
{
    public const string PostgreDb = "postgres";
    /// <summary>
    /// The injector falls back to this template when the configured value is null or empty.
    /// </summary>
    public const string DefaultConnectionStringComMarcadores = "Host=%Host%; Port=%Port%; Username=% UserName %; Password=%Password%; Database=%Database%; SSLMode= Prefer;";
    public const string SchemaGerenciamento = "gerenciamento";
    public const int ComprimentoSenha = 14;
    /// <summary>
    /// With TestePrefixoObjetos = "t1" this returns "t1_belvevik_admin". With null or empty it
    /// returns "belvevik_admin". The other names follow the same rule.
    /// </summary>
    public static string UserNameBelvevikAdmin
    {
        get
        {
            if (!string.IsNullOrEmpty(TestePrefixoObjetos))
            {
                return $"{TestePrefixoObjetos}_belvevik_admin";
            }

            return "belvevik_admin";
        }
    }
    public static string UserNameBelvevikApp
    {
        get
        {
            if (!string.IsNullOrEmpty(TestePrefixoObjetos))
            {
                return $"{TestePrefixoObjetos}_belvevik_app";
            }

            return "belvevik_app";
        }
    }
    public static string UserNameBelvevikSuporte
    {
        get
        {
            if (!string.IsNullOrEmpty(TestePrefixoObjetos))
            {
                return $"{TestePrefixoObjetos}_belvevik_suporte";
            }
            return "belvevik_suporte";
        }
    }
    public static string BelvevikDb
    {
        get
        {
            if (!string.IsNullOrEmpty(TestePrefixoObjetos))
            {
                return $"{TestePrefixoObjetos}_belvevik_admin_db";
            }
            return "belvevik_admin_db";
        }
    }
    /// <summary>
    /// This value is interpolated unquoted into CREATE ROLE and GRANT statements, so prefix plus
    /// suffix must form a valid PostgreSQL identifier.
    /// </summary>
    public static string RoleDb_Owners
    {
        get
        {
            if (!string.IsNullOrEmpty(TestePrefixoObjetos))
            {
                return $"{TestePrefixoObjetos}_db_owners";
            }

            return "db_owners";
        }
    }
    /// <summary>
    /// Empty by default, which yields the unprefixed names. Being static, one value applies to the
    /// whole process.
    /// </summary>
    public static string TestePrefixoObjetos { get; set; } = string.Empty;
}
