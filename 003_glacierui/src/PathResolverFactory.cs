/*
 * Keeps one PathResolver per context, keyed by concatenating the context's a and b values, and
 * creates it on first request under a lock on the dictionary.
 */
using System.Collections.Generic;

public static class PathResolverFactory
{
    public static PathResolver ForContext(AppContext context)
    {
        lock (resolvers)
        {
            var key = context.a + context.b;
            if (!resolvers.ContainsKey(key))
            {
                resolvers.Add(key, new PathResolver());
            }
            return resolvers[key];
        }
    }
    private static Dictionary<string, PathResolver> resolvers = new Dictionary<string, PathResolver>();
}
