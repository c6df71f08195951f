using Microsoft.Extensions.DependencyInjection;

namespace quadaTro.Functions;

/// <summary>The quadaTro.Functions services the program resolves, one line each.</summary>
public static class FunctionsServices
{
    public static IServiceCollection AddQuadaTroFunctions(this IServiceCollection services)
    {
        return services;
    }
}
