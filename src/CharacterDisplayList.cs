using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;

/// <summary>
/// The pages of the character selection's scroll snap: one display a character, in the order of
/// CharacterLibrary.Characters, each holding a 3D preview. It sits on the snap's page container, so
/// the snap scrolls the previews and its page index is the character index.
/// </summary>
public class CharacterDisplayList : MonoBehaviour
{
    public float m_scale = 1;

    public bool IsDragging { get; private set; }

    HorizontalScrollSnap m_snapRect;
    List<CharacterAnimController> m_animControllers = new List<CharacterAnimController>();

    void Awake()
    {
        m_snapRect = GetComponentInParent<HorizontalScrollSnap>();
    }

    void OnEnable()
    {
        m_snapRect.OnDragBegin += DragBegin;
        m_snapRect.OnDragEnd += DragEnd;
    }

    void OnDisable()
    {
        m_snapRect.OnDragBegin -= DragBegin;
        m_snapRect.OnDragEnd -= DragEnd;

        // Closing the page mid-drag would otherwise leave the flag set for the next opening.
        IsDragging = false;
    }

    public void Initialize(CharacterLibraryItem[] characters)
    {
        for (int i = 0; i < characters.Length; i++)
        {
            // The display is the page the snap counts; the preview is set up as in CharacterSelectionButton.
            GameObject display = new GameObject(characters[i].Name, typeof(RectTransform));
            display.transform.SetParent(transform, false);

            GameObject characterObj = Instantiate(characters[i].Character.gameObject, display.transform.position, Quaternion.identity) as GameObject;
            characterObj.transform.SetParent(display.transform);
            characterObj.transform.localScale = new Vector3(m_scale, m_scale, m_scale);
            characterObj.transform.localPosition = Vector3.zero;
            characterObj.transform.localRotation = Quaternion.identity;

            characterObj.GetComponent<Character>().InitializeMenu();

            CharacterAnimController animController = characterObj.GetComponent<CharacterAnimController>();
            animController.Initialize();
            animController.PlayIdle();
            m_animControllers.Add(animController);
        }

        // On the UI layer like CharacterSelectionButton's preview, so the page's camera draws them.
        Transform[] trs = GetComponentsInChildren<Transform>();
        for (int i = 0; i < trs.Length; ++i)
        {
            trs[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    /// <summary>
    /// Restarts the idles when the page opens again, as CharacterSelectionButton does in OnEnable.
    /// </summary>
    public void PlayIdles()
    {
        for (int i = 0; i < m_animControllers.Count; i++)
        {
            m_animControllers[i].PlayIdle();
        }
    }

    public int GetCurrentPageIndex()
    {
        return m_snapRect.CurrentScreen();
    }

    void DragBegin()
    {
        IsDragging = true;
    }

    void DragEnd()
    {
        IsDragging = false;
    }
}
