/*
 * Shows one promotion's image, title and description, and adds link buttons from a prefab into a
 * container.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALVORIA.CrossPromotion
{
public class CrossPromotionItem : MonoBehaviour {
    public Image m_imagePlaceHolder;
    public Text m_title;
    public Text m_description;

    public GameObject m_buttonPrefab;
    public Transform m_buttonContainer;

    public void SetImage(Sprite sprite)
    {
        m_imagePlaceHolder.sprite = sprite;
    }

    public void SetTexts(string title, string desc)
    {
        m_title.text = title;
        m_description.text = desc;
    }

    /// <summary>
    /// Expects strings laid out as GetLinkData returns them: label first, URL second.
    /// </summary>
    public void CreateButton(string[] strings)
    {
        GameObject button = Instantiate(m_buttonPrefab);
        button.transform.SetParent(m_buttonContainer);
        // Scale is reset to one and position set to the container after parenting, so each button
        // is placed at the container's origin at unit scale.
        button.transform.localScale = Vector3.one;
        button.transform.position = m_buttonContainer.position;

        CrossPromotionButton buttonComponent = button.GetComponent<CrossPromotionButton>();
        buttonComponent.SetTexts(strings[0], strings[1]);
    }
}
}
