/*
 * Drives the single action button under the character carousel. An Init method picks which of four
 * content groups is visible and binds the matching handler to PressAction. OnPress runs that
 * handler and plays a click. Purchases call back into the parent CharacterSelectionPage to unlock
 * or use the character. Hide and Show play the disappear or appear clip only when the hidden state
 * actually changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelectionActionButton : MonoBehaviour {

	/// <summary>
	/// Holds the handler bound by the last Init call; OnPress invokes it, so one of the Init
	/// methods must run before the button is pressed.
	/// </summary>
	System.Action PressAction;
	//All contents
	public GameObject m_useContent,
		m_buyIAPContent,
		m_buyAdContent,
		m_buySCContent;


	public Animation m_animator;

	public AnimationClip m_appearAnim, m_disappearAnim;

	//Contents
	public Text m_IAPPriceText;
	public Text m_SCPriceText;

	public AudioClipData m_purchaseAudio;

	CharacterSelectionPage m_characterSelection;
	/// <summary>
	/// Starts false, so the first Hide plays the disappear clip and the first Show plays nothing.
	/// </summary>
	bool m_hidden;

	// Use this for initialization
	void Start () 
	{
		m_characterSelection = GetComponentInParent<CharacterSelectionPage>();
	}

	void OnEnable()
	{

	}

	void OnDisable()
	{

	}

	public void Hide()
	{
		if(!m_hidden)
		{
			m_animator.Play(m_disappearAnim.name);
		}

		m_hidden = true;
	}

	public void Show()
	{
		if(m_hidden)
		{
			m_animator.Play(m_appearAnim.name);
		}

		m_hidden = false;
	}

	void SetContentState(GameObject objToShow)
	{
		m_useContent.SetActive(false);
		m_buyAdContent.SetActive(false);
		m_buyIAPContent.SetActive(false);
		m_buySCContent.SetActive(false);
		objToShow.SetActive(true);
	}

	public void OnPress()
	{
		PressAction();
		AudioManager.Instance.PlaySFX(AudioManager.Instance.GenericUIAudioClips.ButtonClickPositive);
	}

	//
	// INITIALIZATION
	//

	public void InitUse()
	{
		SetContentState(m_useContent);

		PressAction = Use;
	}

	public void InitIAP(string price)
	{
		SetContentState(m_buyIAPContent);

		m_IAPPriceText.text = price;

		PressAction = PurchaseIAP;
	}

	public void InitAd()
	{
		SetContentState(m_buyAdContent);

		PressAction = PurchaseAd;
	}

	public void InitSC()
	{
		SetContentState(m_buySCContent);

		m_SCPriceText.text = Constants.CharacterSCPrice.ToString();

		PressAction = PurchaseSC;
	}



	//
	// PURCHASE
	//
	void PurchaseSC()
	{
		// With too little soft currency nothing is deducted and the store opens instead.
		if(ResourceManager.HasEnoughSC(Constants.CharacterSCPrice))
		{
			ResourceManager.DeductSC(Constants.CharacterSCPrice);
			m_characterSelection.UnlockCharacter();
			AudioManager.Instance.PlaySFX(m_purchaseAudio);
		}
		else
		{
			InAppPurchasePage.Instance.OpenStore();
		}
	}

	void PurchaseAd()
	{
		AdManager.SetCallbacks(OnAdCompleted, OnAdFailed);
		AdManager.ShowRewardedAd(AdManager.AdPlacement.Character);
	}

	void PurchaseIAP()
	{

	}

	//
	// ACTIONS
	//

	void Use()
	{
		m_characterSelection.UseCharacter();
	}

	//
	// CALLBACKS
	//

	void OnAdCompleted()
	{
		AdManager.RemoveCallbacks();
		m_characterSelection.UnlockCharacter();
	}

	void OnAdFailed()
	{
		AdManager.RemoveCallbacks();
	}
}
