// Stands in for UnityEngine.Networking.UnityWebRequest (2017.1 API): a real HTTP GET; Send() gives an AsyncOperation done with the download.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private string m_url;
        private DownloadHandler m_downloadHandler;
        private HttpDownload m_download;

        public static UnityWebRequest GetTexture(string uri)
        {
            UnityWebRequest request = new UnityWebRequest();
            request.m_url = uri;
            request.m_downloadHandler = new DownloadHandlerTexture();
            return request;
        }

        public AsyncOperation Send()
        {
            m_download = new HttpDownload(m_url);
            m_downloadHandler.m_download = m_download;
            return new DownloadOperation(m_download);
        }

        public bool isError
        {
            get { return error != null; }
        }

        public string error
        {
            get { return m_download == null ? null : m_download.Error; }
        }

        public DownloadHandler downloadHandler
        {
            get { return m_downloadHandler; }
        }

        /// <summary>
        /// Nothing native to release here; the download's bytes go with the object.
        /// </summary>
        public void Dispose()
        {
        }

        private class DownloadOperation : AsyncOperation
        {
            private HttpDownload m_download;

            public DownloadOperation(HttpDownload download)
            {
                m_download = download;
            }

            public override bool isDone
            {
                get { return m_download.IsDone; }
            }
        }
    }

    public class DownloadHandler
    {
        internal HttpDownload m_download;
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D m_texture;

        /// <summary>
        /// Made on first read, on the game thread.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (m_texture == null && m_download != null && m_download.IsDone)
                {
                    // Only the size in the PNG header is read here, so this texture has no pixels,
                    // unlike Unity, which decodes the downloaded image into it.
                    m_texture = HttpDownload.MakeTexture(m_download.Bytes);
                }
                return m_texture;
            }
        }
    }
}
