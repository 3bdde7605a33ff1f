/*
 * Npgsql helpers for EF Core. One renames the model's tables, columns and keys to lower
 * snake_case. The other refreshes the types Npgsql knows for the context's connection.
 */
using System.Text.RegularExpressions;

using Microsoft.EntityFrameworkCore;

using Npgsql;

namespace dalrimex.Core.Extensions.Persistence;
public static class PersistenceExtensions
{
    public static void ApplyPostgresNamingConventions(this ModelBuilder modelBuilder)
    {
        // Only entity types already in the model when this runs are renamed.
        foreach (var entity in modelBuilder.Model.GetEntityTypes())
        {
            entity.SetTableName(ToSnakeCase(entity.GetTableName()!));
            foreach (var property in entity.GetProperties())
            {
                property.SetColumnName(ToSnakeCase(property.GetColumnName()));
            }
            foreach (var key in entity.GetKeys())
            {
                key.SetName(ToSnakeCase(key.GetName()!));
            }
        }
    }
    public static async Task ReloadPostgresTypes(this DbContext context)
    {
        await context.Database.OpenConnectionAsync();
        await ((NpgsqlConnection)context.Database.GetDbConnection()).ReloadTypesAsync();
        await context.Database.CloseConnectionAsync();
    }
    /// <summary>
    /// Inserts an underscore only where a lowercase letter or digit is followed by a capital, then
    /// lowercases the whole name. For example, EntityId becomes entity_id and PK_Comment becomes
    /// pk_comment.
    /// </summary>
    private static string ToSnakeCase(string name) => Regex.Replace(name, "([a-z0-9])([A-Z])", "$1_$2").ToLowerInvariant();
}
