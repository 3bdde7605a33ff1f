/*
 * Abstract DbContext base that only passes its options to DbContext.
 */
using Microsoft.EntityFrameworkCore;

namespace dalrimex.Core.Base;
public abstract class DbContextBase : DbContext
{
    protected DbContextBase(DbContextOptions options) : base(options)
    {

    }
}
