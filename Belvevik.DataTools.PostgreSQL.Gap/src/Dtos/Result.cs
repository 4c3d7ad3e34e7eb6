/*
 * Generic outcome wrapper with a success flag, a payload and an error message, all settable after
 * construction.
 */
namespace Belvevik.DataTools.PostgreSQL.Gap.Dtos
{
    public class Result<T>
    {
        public Result(bool sucesso, T data, string erro)
        {
            Sucesso = sucesso;
            Data = data;
            Erro = erro;
        }

        public bool Sucesso { get; set; }
        public T Data { get; set; }
        public string Erro { get; set; }
    }
}
