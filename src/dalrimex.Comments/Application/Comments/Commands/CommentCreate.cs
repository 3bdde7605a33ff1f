/*
 * Creates comments. The command record is mapped to a Comment through the AutoMapper profile, then
 * added to the write context and saved, and its key is returned. DateTime and IsModified are not
 * in the record, so the mapped object keeps their defaults.
 */
using AutoMapper;

using dalrimex.Comments.Domain.Comments;
using dalrimex.Comments.Persistence.DbContexts;

using MediatR;

namespace dalrimex.Comments.Application.Comments.Commands;
public record CommentCreate(Guid UserId, Guid EntityId, string Message, string Email, string? Firstname, string? Lastname) : IRequest<Guid>;

public class CommentCreateHandler : IRequestHandler<CommentCreate, Guid>
{
    private readonly IMapper _mapper;
    private readonly CommentDbContext _db;
    public CommentCreateHandler(IMapper mapper, CommentDbContext db)
    {
        _mapper = mapper;
        _db = db;
    }
    public async Task<Guid> Handle(CommentCreate request, CancellationToken cancellationToken)
    {
        var comment = _mapper.Map<Comment>(request);
        _db.Comments.Add(comment);
        await _db.SaveChangesAsync(cancellationToken);
        // Read after saving, so the caller gets the key EF assigned to the tracked entity.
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
