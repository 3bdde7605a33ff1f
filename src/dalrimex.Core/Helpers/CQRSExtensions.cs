/*
 * Registers MediatR with every request handler found in the assembly that defines the given type.
 */
using Microsoft.Extensions.DependencyInjection;

namespace dalrimex.Core.Helpers;
public static class CQRSExtensions
{
    public static IServiceCollection AddCQRS(this IServiceCollection services, Type type)
    {
        return services.AddMediatR(cfg => cfg.RegisterServicesFromAssembly(type.Assembly));
    }
}
