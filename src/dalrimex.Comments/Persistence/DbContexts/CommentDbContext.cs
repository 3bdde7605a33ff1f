/*
 * Defines the Entity Framework Core contexts for comments over PostgreSQL. The writable context
 * runs every save through a Postgres exception helper. A read-only subclass turns off change
 * tracking and rejects every save. Both contexts share one model, built from the configuration
 * classes in the configuration namespace.
 */
using System.Reflection;

using dalrimex.Comments.Persistence.DbContexts.Configuration;
using dalrimex.Comments.Domain.Comments;
using dalrimex.Core.Base;
using dalrimex.Core.Helpers;
using dalrimex.Core.Extensions.Persistence;

using Microsoft.EntityFrameworkCore;

namespace dalrimex.Comments.Persistence.DbContexts;
public class CommentDbContext : DbContextBase
{
    public CommentDbContext(DbContextOptions<CommentDbContext> options) : base(options)
    {

    }
    /// <summary>
    /// Takes untyped options so that a subclass can pass its own DbContextOptions&lt;T&gt;. The
    /// public constructor accepts only options typed for this context.
    /// </summary>
    protected CommentDbContext(DbContextOptions options) : base(options)
    {

    }

    #region Tables
    public DbSet<Comment> Comments => Set<Comment>();
    #endregion

    #region DbContext
    /// <summary>
    /// Each save overload runs the base save inside the helper, so exceptions from the database
    /// pass through it before they reach callers.
    /// </summary>
    public override int SaveChanges(bool acceptAllChangesOnSuccess)
    {
        return PostgresExceptionHelpers.HandlePostgresException(() => base.SaveChanges(acceptAllChangesOnSuccess));
    }
    public override int SaveChanges()
    {
        return PostgresExceptionHelpers.HandlePostgresException(() => base.SaveChanges());
    }
    public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
    {
        return PostgresExceptionHelpers.HandlePostgresExceptionAsync(() => base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken));
    }
    public override Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
    {
        return PostgresExceptionHelpers.HandlePostgresExceptionAsync(() => base.SaveChangesAsync(cancellationToken));
    }
    #endregion

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Registers the uuid-ossp extension. It provides the uuid_generate_v4() that
        // CommentConfiguration uses as the Id default.
        modelBuilder.HasPostgresExtension("uuid-ossp");
        // Applies only configuration classes whose namespace begins with the namespace of
        // _Namespace. Configurations elsewhere in the assembly are skipped.
        modelBuilder.ApplyConfigurationsFromAssembly(typeof(_Namespace).Assembly, x => x.Namespace!.StartsWith(typeof(_Namespace).Namespace!));
        // Applied last, after the explicit configurations have set table and column names.
        modelBuilder.ApplyPostgresNamingConventions();
    }
}
public class ReadCommentDbContext : CommentDbContext
{
    public ReadCommentDbContext(DbContextOptions<ReadCommentDbContext> options) : base(options)
    {
        // Queries return untracked entities, so changes made to them are never detected.
        ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
    }
    private const string ReadOnlyContextMessage = "This context is read-only.";
    /// <summary>
    /// These overrides replace the wrapped saves of the base class. Any save attempt throws before
    /// it reaches the database.
    /// </summary>
    public override int SaveChanges()
    {
        throw new InvalidOperationException(ReadOnlyContextMessage);
    }
    public override int SaveChanges(bool acceptAllChangesOnSuccess)
    {
        throw new InvalidOperationException(ReadOnlyContextMessage);
    }
    public override Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
    {
        throw new InvalidOperationException(ReadOnlyContextMessage);
    }
    public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
    {
        throw new InvalidOperationException(ReadOnlyContextMessage);
    }
}
