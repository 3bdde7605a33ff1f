/*
 * Builds the initial comment schema with one comment table. Its snake_case columns match the
 * Comment entity's properties, and only firstname and lastname are nullable. When an insert leaves
 * out id or date_time, the database fills them from the defaults.
 */
using dalrimex.Comments.Persistence.DbContexts;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Persistence.Migrations;
[DbContext(typeof(CommentDbContext))]
[Migration("20260801000000_Initial")]
public class Initial : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.EnsureSchema("comment");
        // uuid_generate_v4() comes from the uuid-ossp extension, so the extension must exist
        // before the id column's default can refer to it.
        migrationBuilder.EnsurePostgresExtension("uuid-ossp");
        migrationBuilder.CreateTable(
            name: "comment",
            schema: "comment",
            columns: table => new
            {
                id = table.Column<Guid>("uuid", nullable: false, defaultValueSql: "uuid_generate_v4()"),
                user_id = table.Column<Guid>("uuid", nullable: false),
                entity_id = table.Column<Guid>("uuid", nullable: false),
                message = table.Column<string>("text", nullable: false),
                date_time = table.Column<DateTime>("timestamp with time zone", nullable: false, defaultValueSql: "now()"),
                is_modified = table.Column<bool>("boolean", nullable: false),
                email = table.Column<string>("text", nullable: false),
                lastname = table.Column<string>("text", nullable: true),
                firstname = table.Column<string>("text", nullable: true)
            },
            constraints: table => table.PrimaryKey("pk_comment", x => x.id));
    }
}
