/*
 * Shows a live preview of the currently chosen character inside the menu. InitializeCharacter
 * destroys any earlier instance, spawns the CharacterLibrary's current character under
 * m_characterNode at m_scale and starts its idle animation. It reruns on Start and whenever
 * CharacterSelectionPage raises OnPageClosed, so the preview follows a newly chosen character.
 */
using UnityEngine;

public class CharacterSelectionButton : MonoBehaviour {

	public Transform m_characterNode;

	Character m_character;

	public float m_scale = 1;
	GameObject m_characterObj;
	CharacterAnimController m_animController;

	// Use this for initialization
	void Start () 
	{
		InitializeCharacter();
	}

	void OnEnable()
	{
		CharacterSelectionPage.OnPageClosed += InitializeCharacter;

		if(m_animController != null) 
			m_animController.PlayIdle();
	}

	void OnDisable()
	{
		CharacterSelectionPage.OnPageClosed -= InitializeCharacter;
	}

	public void InitializeCharacter()
	{
		//Destroy previous character if it exists
		DestroyObject(m_characterObj);
		m_character = CharacterLibrary.CurrentCharacter;

		m_characterObj = Instantiate(m_character.gameObject, m_characterNode.position, Quaternion.identity) as GameObject;
		m_characterObj.transform.SetParent(m_characterNode);
		m_characterObj.transform.localScale = new Vector3(m_scale, m_scale, m_scale);
		m_characterObj.transform.localPosition = Vector3.zero;
		m_characterObj.transform.localRotation = Quaternion.identity;

		// Rebinds to the component on the spawned copy, not the library prefab, before
		// initializing it.
		m_character = m_characterObj.GetComponent<Character>();
		m_character.InitializeMenu();

		m_animController = m_characterObj.GetComponent<CharacterAnimController>();
		m_animController.Initialize();
		m_animController.PlayIdle();


		// Moves every object under this button, the new character included, onto the UI layer.
		Transform[] trs = GetComponentsInChildren<Transform>();
		for(int i = 0; i < trs.Length; ++i)
		{
			trs[i].gameObject.layer = LayerMask.NameToLayer("UI");
		}
	}
}
