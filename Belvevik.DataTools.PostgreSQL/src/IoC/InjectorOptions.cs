/*
 * Carries the configuration lookup and SimpleInjector lifestyle read by the injector. The
 * constructor rejects null for either, so both properties are non-null once it returns.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Belvevik.DataTools.PostgreSQL.IoC;

/// <summary>
/// Classe de configuração das opções do _injector
/// </summary>
[ExcludeFromCodeCoverage]
public class InjectorOptions
{
    public InjectorOptions(Func<string, string> config, SimpleInjector.Lifestyle lifestyle)
    {
        Config = config ?? throw new ArgumentNullException(nameof(config));
        Lifestyle = lifestyle ?? throw new ArgumentNullException(nameof(lifestyle));
    }
    public Func<string, string> Config { get; private set; }
    public SimpleInjector.Lifestyle Lifestyle { get; private set; }
}
