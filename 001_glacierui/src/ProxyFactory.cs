using System.Net;
using System.Net.NetworkInformation;

public static class ProxyFactory
{
  public static IWebProxy CreateWebProxy()
  {
    // The configured mode selects between no proxy, the system proxy, and a manually entered host
    // and port.
    switch (AppConfig.DefaultEntry.b) {
      case ChunkState.Pending:
        return null;
      case ChunkState.Uploading:
        IWebProxy systemProxy = WebRequest.DefaultWebProxy;
        if (systemProxy != null) {
          // Uses the logged-on user's network credentials.
          systemProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
          return systemProxy;
        } else {
          Logger.Instance.Warning(StringTable.a(16858));
          return null;
        }
      case ChunkState.Uploaded:
        WebProxy manualProxy = new WebProxy(AppConfig.DefaultEntry.m.a, AppConfig.DefaultEntry.n.fj_);
        // Credentials are set only when authentication is enabled and a user name is present.
        // Otherwise the proxy is used anonymously.
        if (AppConfig.DefaultEntry.o.fl_) {
          if (string.IsNullOrEmpty(AppConfig.DefaultEntry.p.a) == false) {
            manualProxy.Credentials = new NetworkCredential(
              AppConfig.DefaultEntry.p.a, 
              AppConfig.DefaultEntry.q.a, 
              AppConfig.DefaultEntry.r.a);
          }
        }
        return manualProxy;
      default:
        // An unrecognised mode is logged and treated as no proxy.
        Logger.Instance.Warning(StringTable.a(16706));
        return null;
    }
  }
}
