/*
 * Hands out one shared RequestInterceptor per pair, created on first use under a lock. The key
 * concatenates both values, so "ab"+"c" and "a"+"bc" share one.
 */
using System.Collections.Generic;

public static class InterceptorRegistry {
    private static Dictionary<string, RequestInterceptor> interceptors = new Dictionary<string, RequestInterceptor>();

    public static RequestInterceptor GetInterceptor(TextPair pair) {
        lock (interceptors) {
            string key = pair.FirstValue + pair.SecondValue;
            if (!interceptors.ContainsKey(key))
                interceptors.Add(key, new RequestInterceptor());
            return interceptors[key];
        }
    }
}
