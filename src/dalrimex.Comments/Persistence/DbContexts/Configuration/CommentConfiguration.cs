/*
 * Maps the Comment entity to the Comment table in the comment schema, naming each column through
 * the Columns constants and marking which columns are required. PostgreSQL fills two values when
 * an insert omits them: Id from uuid_generate_v4(), which needs the uuid-ossp extension registered
 * by the context, and DateTime from now().
 */
using dalrimex.Comments.Domain.Comments;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Comments.Persistence.DbContexts.Configuration;

internal class CommentConfiguration : IEntityTypeConfiguration<Comment>
{
    /// <summary>
    /// Column names match the property names. They are set here explicitly, and the context applies
    /// its naming conventions after this configuration runs.
    /// </summary>
    internal struct Columns
    {
        public const string Id = "Id";
        public const string UserId = "UserId";
        public const string EntityId = "EntityId";
        public const string Message = "Message";
        public const string DateTime = "DateTime";
        public const string IsModified = "IsModified";
        public const string Email = "Email";
        public const string Lastname = "Lastname";
        public const string Firstname = "Firstname";
    }

    internal struct Table
    {
        public const string Schema = "comment";
        public const string Name = "Comment";
    }

    public void Configure(EntityTypeBuilder<Comment> builder)
    {
        builder.ToTable(Table.Name, Table.Schema);
        builder.HasKey(t => t.Id);



        // The database default applies only when the insert leaves Id out. EF Core leaves it out
        // when the key still holds its CLR default value.
        builder.Property(t => t.Id)
            .HasColumnName(Columns.Id)
            .HasDefaultValueSql("uuid_generate_v4()")
            .IsRequired();

        builder.Property(t => t.UserId)
            .HasColumnName(Columns.UserId)
            .IsRequired();

        builder.Property(t => t.EntityId)
            .HasColumnName(Columns.EntityId)
            .IsRequired();

        builder.Property(t => t.Message)
            .HasColumnName(Columns.Message)
            .IsRequired()
            ;

        // Set by the server at insert time, so the stored timestamp comes from the database clock
        // and not the application's.
        builder.Property(t => t.DateTime)
            .HasColumnName(Columns.DateTime)
            .HasDefaultValueSql("now()")
            .IsRequired();

        builder.Property(t => t.IsModified)
            .HasColumnName(Columns.IsModified)
            .IsRequired();

        builder.Property(t => t.Email)
            .HasColumnName(Columns.Email)
            .IsRequired();

        // Firstname and Lastname are not marked required, so their nullability follows the
        // property types of Comment.
        builder.Property(t => t.Firstname)
            .HasColumnName(Columns.Firstname);

        builder.Property(t => t.Lastname)
            .HasColumnName(Columns.Lastname);


    }

}
