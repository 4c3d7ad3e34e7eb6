/*
 * User kinds with Display names read by GetDisplayName; None, value zero, is the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Belvevik.DataTools.PgBelvevik.Dtos;

public enum TipoUsuario
{
    [Display(Name = "não definido")]
    None,

    [Display(Name = "administrador")]
    Administrador,

    [Display(Name = "aplicação")]
    Aplicacao,

    [Display(Name = "suporte")]
    Suporte
}
