// Stands in for the cross-promotion web server: serves a folder (stubs/crosspromo/) over http on the loopback address.
using System;
using System.IO;
using System.Net;
using System.Threading;

public static class CrossPromoServer
{
    private static HttpListener m_listener;
    private static string m_folder;

    /// <summary>
    /// hostAndPort as in the setting CROSSPROMO_HOST, e.g. "127.0.0.1:8765".
    /// </summary>
    public static void Start(string folder, string hostAndPort)
    {
        m_folder = Path.GetFullPath(folder);
        m_listener = new HttpListener();
        m_listener.Prefixes.Add("http://" + hostAndPort + "/");
        m_listener.Start();

        Thread thread = new Thread(Serve);
        thread.IsBackground = true;
        thread.Start(m_listener);
    }

    public static void Stop()
    {
        if (m_listener != null)
        {
            m_listener.Close();
            m_listener = null;
        }
    }

    private static void Serve(object state)
    {
        HttpListener listener = (HttpListener)state;
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                // Stop closed the listener.
                return;
            }
            Answer(context);
        }
    }

    private static void Answer(HttpListenerContext context)
    {
        // The request path is already free of "..": Uri removes dot segments.
        string path = Path.Combine(m_folder, context.Request.Url.AbsolutePath.TrimStart('/'));
        HttpListenerResponse response = context.Response;
        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);
            response.ContentType = path.EndsWith(".png") ? "image/png" : "application/json";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        else
        {
            response.StatusCode = 404;
        }
        response.Close();
    }
}
