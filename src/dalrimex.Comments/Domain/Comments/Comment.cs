/*
 * Comment entity stored in the comment table. null! keeps Message and Email non-nullable, matching
 * their NOT NULL columns, until they are assigned.
 */
namespace dalrimex.Comments.Domain.Comments;
public class Comment
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public Guid EntityId { get; set; }
    public string Message { get; set; } = null!;
    public DateTime DateTime { get; set; }
    public bool IsModified { get; set; }
    public string Email { get; set; } = null!;
    public string? Firstname { get; set; }
    public string? Lastname { get; set; }
}
