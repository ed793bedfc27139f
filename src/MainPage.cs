/*
 * Plays the main menu's bottom-button appear and disappear clips and toggles the racing button;
 * SpinnerPage hides these buttons when it opens and shows them when it closes.
 */
using UnityEngine;

public class MainPage : MonoBehaviour 
{
    public Animation m_bottomButtonsAnimator;
    public AnimationClip m_animBottomButtonsAppear;
    public AnimationClip m_animBottomButtonsDisappear;

    public GameObject m_buttonRacing;

    Coroutine m_buttonsIdleRoutine;

    void Start () 
    {
    }

    public void ShowButtons () 
    {
        m_bottomButtonsAnimator.Play (m_animBottomButtonsAppear.name);
    }

    public void HideButtons () 
    {
        m_bottomButtonsAnimator.Play (m_animBottomButtonsDisappear.name);
    }

    public void SetRacingButton (bool enabled)
    {
        m_buttonRacing.SetActive(enabled);
    }
}
