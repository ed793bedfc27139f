// Stand-in helper behind WWW and UnityWebRequest: a real HTTP GET on a background task, with the promo host redirect.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal class HttpDownload
    {
        private const string PromoHost = "crosspromo.example";

        private static HttpClient m_client = new HttpClient();

        private Task m_task;
        private byte[] m_bytes;
        private string m_error;

        public HttpDownload(string url)
        {
            m_task = Fetch(url);
        }

        /// <summary>
        /// Read from the game thread; the task's completion makes the results visible there.
        /// </summary>
        public bool IsDone
        {
            get { return m_task.IsCompleted; }
        }

        public byte[] Bytes
        {
            get { return IsDone ? m_bytes : null; }
        }

        public string Error
        {
            get { return IsDone ? m_error : null; }
        }

        private async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await m_client.GetAsync(MapUrl(url)).ConfigureAwait(false))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
        }

        /// <summary>
        /// The setting CROSSPROMO_HOST (host:port) sends the promo server's requests to a local
        /// server over plain http.
        /// </summary>
        private static string MapUrl(string url)
        {
            string promoHost = Environment.GetEnvironmentVariable("CROSSPROMO_HOST");
            Uri uri = new Uri(url);
            if (string.IsNullOrEmpty(promoHost) || uri.Host != PromoHost)
            {
                return url;
            }
            return "http://" + promoHost + uri.PathAndQuery;
        }

        /// <summary>
        /// A texture of the PNG's size, read from its IHDR chunk; nothing is decoded, as there is no
        /// renderer. Other data gives Unity's 8x8 placeholder size.
        /// </summary>
        public static Texture2D MakeTexture(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 24 || bytes[0] != 0x89 || bytes[1] != (byte)'P'
                || bytes[2] != (byte)'N' || bytes[3] != (byte)'G')
            {
                return new Texture2D(8, 8);
            }
            return new Texture2D(ReadBigEndian(bytes, 16), ReadBigEndian(bytes, 20));
        }

        private static int ReadBigEndian(byte[] bytes, int offset)
        {
            return (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];
        }
    }
}
