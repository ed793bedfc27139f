// Stands in for UnityEngine.WWW: a real HTTP GET; a coroutine yielding it waits until the download is done.
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private HttpDownload m_download;
        private Texture2D m_texture;

        public WWW(string url)
        {
            m_download = new HttpDownload(url);
        }

        public override bool keepWaiting
        {
            get { return !m_download.IsDone; }
        }

        /// <summary>
        /// Empty until the download is done.
        /// </summary>
        public string text
        {
            get
            {
                byte[] bytes = m_download.Bytes;
                return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes);
            }
        }

        /// <summary>
        /// Made on first read, on the game thread.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (m_texture == null && m_download.IsDone)
                {
                    m_texture = HttpDownload.MakeTexture(m_download.Bytes);
                }
                return m_texture;
            }
        }

        public string error
        {
            get { return m_download.Error; }
        }

        /// <summary>
        /// Nothing native to release here; the download's bytes go with the object.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
