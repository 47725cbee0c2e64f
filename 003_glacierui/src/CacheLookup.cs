/*
 * Returns one shared Notifier per context key, creating it the first time that key is requested.
 */
using System.Collections.Generic;

public static class CacheLookup
{
	public static Notifier GetOrCreate(TaskContext context)
	{
		Notifier result;
		// The lock stops concurrent callers from both adding the same key.
		lock (CacheLookup.notifiers)
		{
			string text = context.a + context.b;
			if (!CacheLookup.notifiers.ContainsKey(text))
			{
				CacheLookup.notifiers.Add(text, new Notifier());
			}
			result = CacheLookup.notifiers[text];
		}
		return result;
	}

	private static Dictionary<string, Notifier> notifiers = new Dictionary<string, Notifier>();
}
