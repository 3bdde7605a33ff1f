/*
 * Wires the comments module into an application. Service registration adds CQRS handlers found
 * through CommentCreate, AutoMapper profiles from this assembly, and two PostgreSQL contexts. At
 * startup, pending migrations are applied through the writable context. AddK4Comments must
 * register the services before UseK4Comments resolves that context.
 */
using System.Reflection;

using AutoMapper;

using dalrimex.Comments.Application.Comments.Commands;
using dalrimex.Comments.Persistence.DbContexts;
using dalrimex.Core.Extensions.Persistence;
using dalrimex.Core.Helpers;

using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace dalrimex.Comments;
public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddK4Comments(this IServiceCollection services, IConfiguration configuration)
    {
        services.AddCQRS(typeof(CommentCreate));
        // The writable and read-only contexts use separate connection strings, Database and
        // ReadDatabase. Both look for migrations in the assembly named Persistence.
        services.AddDbContext<CommentDbContext>(opt =>
            opt.UseNpgsql(configuration.GetConnectionString("Database"), b => b.MigrationsAssembly("Persistence")));
        services.AddDbContext<ReadCommentDbContext>(opt =>
            opt.UseNpgsql(configuration.GetConnectionString("ReadDatabase"), b => b.MigrationsAssembly("Persistence")));
        return services;
    }
    public static void AddK4Comments(this IMapperConfigurationExpression mapperConfigurationExpression)
    {
        mapperConfigurationExpression.AddMaps(typeof(ServiceCollectionExtensions).Assembly);
    }
    public static IApplicationBuilder UseK4Comments(this IApplicationBuilder app)
    {
        // Resolved from a new scope. The using declaration disposes the context when this method
        // returns.
        using var db = app.ApplicationServices.CreateScope().ServiceProvider.GetRequiredService<CommentDbContext>();
        db.Database.Migrate();
        // Blocks startup until the type reload finishes, and it runs only after Migrate has
        // updated the database.
        db.ReloadPostgresTypes().GetAwaiter().GetResult();
        return app;
    }
}
