using AutoMapper;

using dalrimex.Comments.Domain.Comments;
using dalrimex.Comments.Persistence.DbContexts;

using MediatR;

namespace dalrimex.Comments.Application.Comments.Commands;
public record CommentCreate(Guid UserId, Guid EntityId, string Message, string Email, string? Firstname, string? Lastname) : IRequest<Guid>;

public class CommentCreateHandler(IMapper mapper, CommentDbContext db) : IRequestHandler<CommentCreate, Guid>
{
    public async Task<Guid> Handle(CommentCreate request, CancellationToken cancellationToken)
    {
        var comment = mapper.Map<Comment>(request);
        db.Comments.Add(comment);
        await db.SaveChangesAsync(cancellationToken);
        return comment.Id;
    }
}

public class CommentProfile : Profile
{
    public CommentProfile()
    {
        CreateMap<CommentCreate, Comment>();
    }
}
