// Stands in for UnityEngine.UI.Extensions' HorizontalScrollSnap (the project's modified copy): pages snap at once, nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnapBase : UIBehaviour
    {
        // Raised by a drag on the real component; there is no UI drag here, so nothing raises them.
        public Action OnDragBegin;
        public Action OnDragEnd;

        private int m_currentPage;

        /// <summary>
        /// The pages are the children of the ScrollRect's content, as in the real component, or of
        /// this object when there is no content.
        /// </summary>
        public int ScreenCount
        {
            get { return PageContainer().childCount; }
        }

        public int CurrentScreen()
        {
            return m_currentPage;
        }

        public void NextScreen()
        {
            if (m_currentPage < ScreenCount - 1)
            {
                m_currentPage++;
            }
        }

        public void PreviousScreen()
        {
            if (m_currentPage > 0)
            {
                m_currentPage--;
            }
        }

        public void SnapToPage(int page)
        {
            m_currentPage = Mathf.Clamp(page, 0, Mathf.Max(ScreenCount - 1, 0));
        }

        private Transform PageContainer()
        {
            ScrollRect scrollRect = GetComponent<ScrollRect>();
            if (scrollRect != null && scrollRect.content != null)
            {
                return scrollRect.content;
            }
            return transform;
        }
    }

    public class HorizontalScrollSnap : ScrollSnapBase
    {
    }
}
