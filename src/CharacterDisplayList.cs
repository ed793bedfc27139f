using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;

/// <summary>
/// Row of 3D character previews on the character selection page, one a page of m_snapRect, in the
/// order of CharacterLibrary.Characters. The row slides so the current page's character stands at
/// the list's start position; the snap rect owns paging and dragging.
/// </summary>
public class CharacterDisplayList : MonoBehaviour
{
    public HorizontalScrollSnap m_snapRect;

    // Distance between two characters along the row, and their scale under this object.
    public float m_spacing = 5f;
    public float m_scale = 1f;
    // How fast the row catches up with the current page.
    public float m_slideSpeed = 10f;

    public bool IsDragging { get; private set; }

    List<CharacterAnimController> m_animControllers = new List<CharacterAnimController>();
    Vector3 m_origPosition;
    bool m_initialized;

    void OnEnable()
    {
        m_snapRect.OnDragBegin += DragBegin;
        m_snapRect.OnDragEnd += DragEnd;
    }

    void OnDisable()
    {
        m_snapRect.OnDragBegin -= DragBegin;
        m_snapRect.OnDragEnd -= DragEnd;

        // A drag cut off by closing the page never gets its end event.
        IsDragging = false;
    }

    public void Initialize(CharacterLibraryItem[] characters)
    {
        m_origPosition = transform.localPosition;

        for (int i = 0; i < characters.Length; i++)
        {
            // Same set-up as the CharacterSelectionButton preview, placed at its page's slot.
            GameObject obj = Instantiate(characters[i].Character.gameObject, transform.position, Quaternion.identity) as GameObject;
            obj.transform.SetParent(transform);
            obj.transform.localScale = new Vector3(m_scale, m_scale, m_scale);
            obj.transform.localPosition = new Vector3(i * m_spacing, 0f, 0f);
            obj.transform.localRotation = Quaternion.identity;

            obj.GetComponent<Character>().InitializeMenu();

            CharacterAnimController animController = obj.GetComponent<CharacterAnimController>();
            animController.Initialize();
            animController.PlayIdle();
            m_animControllers.Add(animController);

            // The previews take this list's layer, so the camera that shows the list shows them.
            Transform[] trs = obj.GetComponentsInChildren<Transform>();
            for (int j = 0; j < trs.Length; ++j)
            {
                trs[j].gameObject.layer = gameObject.layer;
            }
        }

        m_initialized = true;
    }

    public void PlayIdles()
    {
        for (int i = 0; i < m_animControllers.Count; i++)
        {
            m_animControllers[i].PlayIdle();
        }
    }

    /// <summary>
    /// The snap rect's page, kept inside the list so it always indexes CharacterLibrary.Characters.
    /// </summary>
    public int GetCurrentPageIndex()
    {
        return Mathf.Clamp(m_snapRect.CurrentScreen(), 0, m_animControllers.Count - 1);
    }

    void Update()
    {
        if (!m_initialized)
            return;

        Vector3 target = m_origPosition;
        target.x -= GetCurrentPageIndex() * m_spacing;
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, Mathf.Clamp(Time.deltaTime * m_slideSpeed, 0f, 1f));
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
