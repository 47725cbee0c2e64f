/*
 * Runs process-wide hooks before and after a request. Handlers subscribe to static events and are
 * invoked by any instance through RunBefore or RunAfter. When a handler sets handled, the instance
 * keeps the resulting policy and message in Result and ErrorMessage.
 */
using System;
using System.Threading;

public class RequestInterceptor {
    public delegate void InterceptHandler(string target, ref RetryPolicy policy, ref bool handled, ref string message);

    private static InterceptHandler beforeRequestHandlers = null;

    public static event InterceptHandler BeforeRequest {
        add {
            InterceptHandler previous;
            InterceptHandler current = beforeRequestHandlers;
            // If another thread replaced the list between the read and CompareExchange, the
            // returned value differs from previous and the combine retries on the newer list, so
            // no subscription is lost.
            do {
                previous = current;
                InterceptHandler combined = (InterceptHandler)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref beforeRequestHandlers, combined, previous);
            } while (previous != current);
        }
        remove {
            InterceptHandler previous;
            InterceptHandler current = beforeRequestHandlers;
            do {
                previous = current;
                InterceptHandler combined = (InterceptHandler)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref beforeRequestHandlers, combined, previous);
            } while (previous != current);
        }
    }

    private static InterceptHandler afterRequestHandlers = null;

    public static event InterceptHandler AfterRequest {
        add {
            InterceptHandler previous;
            InterceptHandler current = afterRequestHandlers;
            do {
                previous = current;
                InterceptHandler combined = (InterceptHandler)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref afterRequestHandlers, combined, previous);
            } while (previous != current);
        }
        remove {
            InterceptHandler previous;
            InterceptHandler current = afterRequestHandlers;
            do {
                previous = current;
                InterceptHandler combined = (InterceptHandler)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref afterRequestHandlers, combined, previous);
            } while (previous != current);
        }
    }

    private static object syncLock = new object();

    /// <summary>
    /// Result and ErrorMessage change only when a handler sets handled; otherwise they keep their
    /// earlier values.
    /// </summary>
    public RetryPolicy Result;

    public string ErrorMessage;

    public bool RunBefore(string target, ref RetryPolicy policy, ref string message) {
        return RunHandler(beforeRequestHandlers, target, ref policy, ref message);
    }

    public bool RunAfter(string target, ref RetryPolicy policy, ref string message) {
        return RunHandler(afterRequestHandlers, target, ref policy, ref message);
    }

    private bool RunHandler(InterceptHandler handler, string target, ref RetryPolicy policy, ref string message) {
        // The lock is static, so handlers run one call at a time across all instances.
        lock (syncLock) {
            if (handler != null) {
                bool continue_ = false;
                // policy and message are passed by ref, so the caller sees handler changes even
                // when handled stays false.
                handler(target, ref policy, ref continue_, ref message);
                if (continue_) {
                    Result = policy;
                    this.ErrorMessage = message;
                }
                // True means some handler ran, not that one handled the request. With no
                // subscribers, a warning is logged and false is returned.
                return true;
            }
            Logger.Instance.Warning(string.Format(StringTable.a(53015), target));
            return false;
        }
    }
}
