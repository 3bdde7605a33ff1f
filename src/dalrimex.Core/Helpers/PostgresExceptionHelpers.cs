/*
 * Runs an action and turns a DbUpdateException caused by a PostgresException into an
 * InvalidOperationException with the server's message text, keeping the original as the inner
 * exception. Any other exception passes through unchanged.
 */
using Microsoft.EntityFrameworkCore;

using Npgsql;

namespace dalrimex.Core.Helpers;
public static class PostgresExceptionHelpers
{
    public static T HandlePostgresException<T>(Func<T> action)
    {
        try
        {
            return action();
        }
        catch (DbUpdateException e) when (e.InnerException is PostgresException p)
        {
            throw new InvalidOperationException(p.MessageText, e);
        }
    }
    public static async Task<T> HandlePostgresExceptionAsync<T>(Func<Task<T>> action)
    {
        try
        {
            // Awaited inside the try so that a failure of the returned task is caught here.
            return await action();
        }
        catch (DbUpdateException e) when (e.InnerException is PostgresException p)
        {
            throw new InvalidOperationException(p.MessageText, e);
        }
    }
}
