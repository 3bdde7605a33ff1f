/*
 * Empty internal class that only gives this namespace a type.
 */
namespace dalrimex.Comments.Persistence.DbContexts.Configuration;
internal class _Namespace
{
}
