/*
 * Builds the prize wheel page as a per-scene singleton, with a SpinnerTimer on the same object and
 * everything visible under a content object that starts hidden. The wheel gets two Rigidbody rings
 * from BuildRing, three highlighters, effects, audio and an animated arrow. The page keeps
 * references to the spin, bonus-spin, collect and close buttons, the swipe tutorial and the
 * ad-failed popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prize wheel page: the timer on the page's own object, the wheel with its two rings, the
/// buttons and the ad-failed popup under its content.
/// </summary>
public static partial class Scenes
{
    static void BuildSpinnerPage()
    {
        SpinnerPage page = SceneSingleton<SpinnerPage>(SceneKit.Obj("SpinnerPage", null, true));
        SpinnerTimer timer = page.gameObject.AddComponent<SpinnerTimer>();
        GameObject content = page.m_content = Hidden("SpinnerContent", page.gameObject);
        // The timer view starts hidden inside the page content, and the spin button is created
        // inside it.
        timer.m_content = Hidden("SpinnerTimerView", content);
        timer.m_timerText = SceneKit.Ui<Text>("SpinnerTimerText", timer.m_content);

        Spinner spinner = SceneKit.Obj("Spinner", content).AddComponent<Spinner>();
        // The top ring's m_afterState is AfterSpin and the bottom ring's is AfterBonusSpin.
        spinner.m_topRing = BuildRing("SpinnerTopRing", spinner.gameObject, SpinnerRing.Type.Top, Spinner.State.AfterSpin);
        spinner.m_bottomRing = BuildRing("SpinnerBottomRing", spinner.gameObject, SpinnerRing.Type.Bottom, Spinner.State.AfterBonusSpin);
        spinner.m_highlighters = new SpinnerHighlighter[3];
        for (int i = 0; i < 3; i++)
        {
            // Index 0..2 is cast to Spinner.Highlight, so each object's name uses the enum
            // member's name.
            Spinner.Highlight type = (Spinner.Highlight)i;
            spinner.m_highlighters[i] = SceneKit.Obj("SpinnerHighlight" + type, spinner.gameObject).AddComponent<SpinnerHighlighter>();
            spinner.m_highlighters[i].m_type = type;
        }
        spinner.m_effects = SceneKit.Obj("SpinnerEffects", spinner.gameObject).AddComponent<SpinnerEffects>();
        // The flash gradient is a default Gradient, and the flash fades over half a second.
        spinner.m_effects.m_flashGradient = new Gradient();
        spinner.m_effects.m_flashFadeTime = 0.5f;
        spinner.m_audio = SceneKit.Obj("SpinnerAudio", spinner.gameObject).AddComponent<SpinnerAudio>();
        spinner.m_arrow = Animated("SpinnerArrow", spinner.gameObject, "SpinnerArrowPoint");
        page.m_spinner = spinner;

        // Unused by the page; beside the countdown its OnClick would be ActivateSpinThroughVideo.
        page.m_buttonSpin = SceneKit.Obj("SpinnerSpinButton", timer.m_content, true);
        page.m_buttonBonusSpin = Hidden("SpinnerBonusSpinButton", content);
        page.m_buttonCollect = SceneKit.Ui<SpinnerButtonCollect>("SpinnerCollectButton", content);
        // Deactivated after creation rather than made through Hidden, because the Ui call is
        // needed to add the SpinnerButtonCollect component.
        page.m_buttonCollect.gameObject.SetActive(false);
        page.m_buttonCollect.m_prize = SceneKit.Ui<Text>("SpinnerPrize", page.m_buttonCollect.gameObject);
        page.m_buttonClose = SceneKit.Obj("SpinnerCloseButton", content, true);
        page.m_swipeTutorial = Hidden("SpinnerSwipeTutorial", content);
        page.m_swipeFinger = SceneKit.Obj("SpinnerSwipeFinger", page.m_swipeTutorial, true).transform;
        page.m_adFailedPopup = Hidden("SpinnerAdFailedPopup", content);
        SceneKit.Fill(page.gameObject);
    }

    /// <summary>
    /// A ring of eight labelled slots on a Rigidbody; the angular drag lets a spin of 10..20 rad/s
    /// come to rest in about three seconds.
    /// </summary>
    static SpinnerRing BuildRing(string name, GameObject parent, SpinnerRing.Type type, Spinner.State afterState)
    {
        GameObject go = SceneKit.Obj(name, parent);
        Rigidbody body = go.AddComponent<Rigidbody>();
        // With gravity off, the ring moves only under the forces applied to it and the angular
        // drag.
        body.useGravity = false;
        body.angularDrag = 2f;

        SpinnerRing ring = go.AddComponent<SpinnerRing>();
        ring.m_type = type;
        ring.m_afterState = afterState;
        ring.m_forceMinMax = new Vector2(10f, 20f);
        // m_forceMinMax holds the range 10 to 20, and the idle force of 0.5 is far below that
        // minimum.
        ring.m_idleForce = 0.5f;
        ring.m_slots = new SpinnerSlot[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject slot = SceneKit.Obj(name + "Slot" + (i + 1), go);
            // The slots sit 45° apart around Z: slot 1 at 0°, slot 3 at -90° and slot 8 at -315°,
            // so eight slots cover the full turn.
            slot.transform.localRotation = Quaternion.Euler(0f, 0f, -45f * i);
            slot.AddComponent<TextMesh>();
            ring.m_slots[i] = slot.AddComponent<SpinnerSlot>();
        }
        return ring;
    }
}
