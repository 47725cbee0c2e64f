// Stand-in for the cloud's instance metadata service, which the instance-role account asks for its
// role name and then for that role's credentials. It listens on 127.0.0.1 only, on a free port, and
// serves the role and credentials that the run gives it; the program's InstanceMetadataUrl setting
// points at Url.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class MetadataServer : IDisposable
{
    private const string CredentialsPath = "/latest/meta-data/iam/security-credentials/";

    private readonly HttpListener listener = new HttpListener();

    private readonly string role;

    private readonly string credentials;

    public MetadataServer(string role, string accessKeyId, string secretAccessKey, string token, DateTime expiration)
    {
        this.role = role;
        this.credentials = "{\"Code\":\"Success\",\"Type\":\"AWS-HMAC\",\"AccessKeyId\":\"" + accessKeyId
            + "\",\"SecretAccessKey\":\"" + secretAccessKey + "\",\"Token\":\"" + token
            + "\",\"Expiration\":\"" + expiration.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ") + "\"}";
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + CredentialsPath;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Thread serving = new Thread(Serve);
        serving.IsBackground = true;
        serving.Start();
    }

    /// <summary>
    /// The address of the role listing; the role's credentials are at Url + role.
    /// </summary>
    public string Url { get; private set; }

    private void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            string path = context.Request.Url.AbsolutePath;
            string answer = path == CredentialsPath ? role : path == CredentialsPath + role ? credentials : null;
            context.Response.StatusCode = answer == null ? 404 : 200;
            byte[] body = Encoding.UTF8.GetBytes(answer ?? "Not Found");
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
