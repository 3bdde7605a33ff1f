/*
 * Integration tests against a local PostgreSQL database. The constructor builds services the same
 * way the host does. Both connection strings point at one database, so rows saved through the
 * mediator can be seen through ReadCommentDbContext. Each test resolves its services from a new
 * scope.
 */
using dalrimex.Comments.Application.Comments.Commands;
using dalrimex.Comments.Persistence.DbContexts;

using MediatR;

using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using Xunit;

namespace dalrimex.Comments.Tests;
public class CommentsTests
{
    private const string ConnectionString = "Host=localhost;Database=comments_test;Username=postgres;Password=postgres;Timezone=Asia/Tokyo";
    private readonly IServiceProvider _provider;

    public CommentsTests()
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["ConnectionStrings:Database"] = ConnectionString,
            ["ConnectionStrings:ReadDatabase"] = ConnectionString
        }).Build();
        _provider = new ServiceCollection().AddK4Comments(configuration).AddAutoMapper(cfg => cfg.AddK4Comments()).BuildServiceProvider();
        // Runs the same UseK4Comments step the host runs after building, here over a bare
        // ApplicationBuilder.
        new ApplicationBuilder(_provider).UseK4Comments();
    }

    [Fact]
    public async Task CreatedCommentsAreReadBack()
    {
        var entityId = Guid.NewGuid();
        var mediator = _provider.CreateScope().ServiceProvider.GetRequiredService<IMediator>();
        var first = await mediator.Send(new CommentCreate(Guid.NewGuid(), entityId, "first", "a@b.c", "Ann", null));
        var second = await mediator.Send(new CommentCreate(Guid.NewGuid(), entityId, "second", "d@e.f", null, "Lee"));

        var comments = await _provider.CreateScope().ServiceProvider.GetRequiredService<ReadCommentDbContext>()
            .Comments.Where(c => c.EntityId == entityId).OrderBy(c => c.Message).ToListAsync();

        // Ordering by Message puts "first" before "second", so the ids must come back in the order
        // the comments were sent.
        Assert.Equal(new[] { first, second }, comments.Select(c => c.Id));
        Assert.Equal(("a@b.c", "Ann", (string?)null), (comments[0].Email, comments[0].Firstname, comments[0].Lastname));
        Assert.Equal("Lee", comments[1].Lastname);
        // CommentCreate has no timestamp, so this passes only if the stored time is set when the
        // row is inserted.
        Assert.All(comments, c => Assert.InRange(c.DateTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow));
    }

    [Fact]
    public void ReadContextRefusesSaving()
    {
        var db = _provider.CreateScope().ServiceProvider.GetRequiredService<ReadCommentDbContext>();
        Assert.Throws<InvalidOperationException>(() => db.SaveChanges());
    }

    [Fact]
    public async Task CommentWithoutMessageIsAReadableError()
    {
        var mediator = _provider.CreateScope().ServiceProvider.GetRequiredService<IMediator>();
        // Message is null although its column is NOT NULL. The test expects an
        // InvalidOperationException whose text quotes the column name.
        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => mediator.Send(new CommentCreate(Guid.NewGuid(), Guid.NewGuid(), null!, "a@b.c", null, null)));
        Assert.Contains("\"message\"", error.Message);
    }
}
