/*
 * Minimal web host that registers the comments services and AutoMapper profiles. POST sends the
 * request body as a create command, and GET lists one entity's comments through the read context.
 */
using dalrimex.Comments;
using dalrimex.Comments.Application.Comments.Commands;
using dalrimex.Comments.Persistence.DbContexts;

using MediatR;

using Microsoft.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddK4Comments(builder.Configuration);
builder.Services.AddAutoMapper(cfg => cfg.AddK4Comments());

var app = builder.Build();
app.UseK4Comments();
app.MapPost("/comments", (CommentCreate command, IMediator mediator) => mediator.Send(command));
app.MapGet("/comments/{entityId}", (Guid entityId, ReadCommentDbContext db) => db.Comments.Where(c => c.EntityId == entityId).ToListAsync());
app.Run();
