/*
 * Holds the selectable characters and tracks the current one. CharacterLibrary restores the
 * selection from the saved index on Awake. Character toggles the shadow projectors it owns, hiding
 * them in menus and detaching and showing them in game.
 */
using UnityEngine;

[System.Serializable]
public class CharacterLibraryItem
{
    /// <summary>
    /// None is an alias with the same value as Free.
    /// </summary>
    public enum UnlockType {  Free, Ad, IAP, SC, None = Free };

    public Character Character;
    
    public string Name;
    public UnlockType Unlock;
}

public class Character : MonoBehaviour
{
    public GameObject[] m_shadowProjectors;
    public string m_name;
    public float m_stepTilt = 7f;

    CharacterAnimController m_animController;

    public void InitializeMenu()
    {
        SetShadowProjectorVisibility(false);
    }

    public void InitializeIngame()
    {
        for (int i = 0; i < m_shadowProjectors.Length; i++)
        {
            // Clearing the parent makes each projector a root object, so it no longer follows the
            // character's transform.
            m_shadowProjectors[i].transform.parent = null;
        }
        SetShadowProjectorVisibility(true);
    }

    public void SetShadowProjectorVisibility(bool visible)
    {
        for (int i = 0; i < m_shadowProjectors.Length; i++)
        {
            m_shadowProjectors[i].SetActive(visible);
        }
    }
}

public class CharacterLibrary : SingletonBehaviour<CharacterLibrary>
{
    [SerializeField]
    public CharacterLibraryItem[] Characters;
    public static Character CurrentCharacter { get; private set; }

    public override void Awake()
    {
        base.Awake();

        // The saved index must lie within Characters; it defaults to 0 when nothing is saved.
        int index = SaveData.GetCurrentCharacterIndex();
        SetCurrentCharacter(Characters[index].Character);
    }

    public static void SetCurrentCharacter(Character c)
    {
        CurrentCharacter = c;
    }

    public Character GetCharacterByName(string name)
    {
        for (int i = 0; i < Characters.Length; i++)
        {
            // Matches against Character.m_name, not the item's Name field.
            if (Characters[i].Character.m_name == name)
            {
                return Characters[i].Character;
            }
        }

        Debug.LogWarning("Couldn't find Character by name " + name);
        // An unknown name falls back to the first entry, so Characters must not be empty.
        return Characters[0].Character;
    }
}
