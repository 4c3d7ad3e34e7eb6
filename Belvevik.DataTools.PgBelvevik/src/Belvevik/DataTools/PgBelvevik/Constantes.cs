/*
 * Holds the option names that handlers look up as keys in Comando.Opcoes and print after "--" in
 * help text, for example "--host localhost --port 5432".
 */
namespace Belvevik.DataTools.PgBelvevik;

public static class Constantes
{
    public const string OpcaoHost = "host";
    
    public const string OpcaoPort = "port";  
    
    public const string OpcaoSuperUsuario = "superusuario";
    
    public const string OpcaoSenha = "senha";
    
    public const string OpcaoDatabaseConexao = "databaseconexao";
    
    public const string OpcaoAppName = "appname";
    
    public const string OpcaoUsuario = "usuario";
    
    public const string OpcaoDatabase = "database";
    
    public const string OpcaoTipoAcesso = "tipoacesso";
    
    public const string OpcaoValidadeEmMinutos = "validadeemminutos";
    
    public const string OpcaoVersaoMinima = "versaominima";
    
    public const string OpcaoVersaoMaxima = "versaomaxima";
    
    /// <summary>
    /// TratarChamadaInstalador checks only whether this key is present, never its value.
    /// </summary>
    public const string OpcaoInstalador = "instalador";
}
