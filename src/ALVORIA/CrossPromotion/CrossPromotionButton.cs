/*
 * A promotion link button that shows a label and opens the URL it was given through SetTexts when
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALVORIA.CrossPromotion
{
    public class CrossPromotionButton : MonoBehaviour
    {
        public Text m_text;
        public string m_url;

        public void SetTexts(string text, string url)
        {
            m_text.text = text;
            m_url = url;
        }

        public void OnClick()
        {
            Application.OpenURL(m_url);
        }
    }
}
