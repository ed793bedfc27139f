using System.Collections;
using UnityEngine;

/// <summary>
/// The two-ring prize wheel: the top ring gives a coin prize, the bottom ring a multiplier for it.
/// It spins the rings on the page's swipes, sets dims and highlights, and reports each stop back to
/// SpinnerPage.
/// </summary>
public class Spinner : MonoBehaviour 
{
    // State and Highlight are stored by value in SpinnerRing.m_afterState and
    // SpinnerHighlighter.m_type, so new values go at the end.
    public enum State 
    {
        Initial,
        WaitingForPrizeSpin,
        Spinning,
        AfterSpin,
        WaitingForMultiplierSpin,
        AfterBonusSpin
    }

    public enum Dim 
    {
        None,
        All_Full,
        All_Holes,
        Bottom_Full,
        Bottom_Hole,
        Top_Full,
        Top_Hole
    }

    public enum Highlight 
    {
        Prize,
        Multiplier,
        Full
    }

    public enum SpinType 
    {
        Prize,
        Multiplier
    }

    [System.Serializable]
    public class Prize 
    {
        public int CoinPrize;
    }

    public SpinnerRing m_topRing;
    public SpinnerRing m_bottomRing;

    public SpinnerHighlighter[] m_highlighters;
    public SpinnerEffects m_effects;
    public SpinnerAudio m_audio;

    public Animation m_arrow;

    // One entry a slot, in slot order: a ring has eight slots, one each 45°.
    public Prize[] m_prizes = new Prize[] 
    {
        new Prize { CoinPrize = 10 },
        new Prize { CoinPrize = 50 },
        new Prize { CoinPrize = 20 },
        new Prize { CoinPrize = 100 },
        new Prize { CoinPrize = 30 },
        new Prize { CoinPrize = 75 },
        new Prize { CoinPrize = 40 },
        new Prize { CoinPrize = 200 }
    };

    public int[] m_multipliers = new int[] { 2, 3, 2, 5, 2, 3, 2, 10 };

    public bool _Active { get; set; }

    public State _State { get; set; }

    // The prize ring's result, kept for the multiplier spin.
    int m_prize;

    public void OnPageOpen () 
    {
        m_topRing.Initialize (m_prizes);
        m_bottomRing.Initialize (m_multipliers);

        m_topRing.RandomizeRotation ();
        m_bottomRing.RandomizeRotation ();

        // The bonus result hides the arrow, so every opening brings it back.
        m_arrow.gameObject.SetActive (true);
        m_effects.SetFlashEnabled (false);
    }

    public void SetDim (Dim dim) 
    {
        m_topRing.SetDim (dim);
        m_bottomRing.SetDim (dim);
    }

    public void SetHighlight (Highlight highlight) 
    {
        for (int i = 0; i < m_highlighters.Length; i++) 
        {
            m_highlighters[i].gameObject.SetActive (m_highlighters[i].m_type == highlight);
        }
    }

    public void SpinTop () 
    {
        // Each ring turns only when the page waits for its spin.
        if (_State != State.WaitingForPrizeSpin) return;

        StartCoroutine (SpinSequence (m_topRing));
    }

    public void SpinBottom () 
    {
        if (_State != State.WaitingForMultiplierSpin) return;

        StartCoroutine (SpinSequence (m_bottomRing));
    }

    IEnumerator SpinSequence (SpinnerRing ring) 
    {
        SpinnerPage.Instance.InitializeState (State.Spinning);

        // The idle drift is stopped first: its steady push would keep the ring above the stop
        // threshold for ever.
        ring.Stop ();
        ring.Spin ();

        // The torque takes effect on the next physics step.
        yield return new WaitForSeconds (0.1f);

        while (ring.IsSpinning ()) 
        {
            if (ring.ValidForTickAudio ()) m_audio.PlayTick ();

            yield return null;
        }

        ring.Stop ();
        ring.Stabilize ();

        // Stabilize turns the ring onto the slot centre over one second.
        yield return new WaitForSeconds (1.0f);

        // GetPrizeIndex is 1..8 once the ring sits on a slot.
        int slot = ring.GetPrizeIndex () - 1;
        int collectPrize;

        if (ring.m_type == SpinnerRing.Type.Top) 
        {
            m_prize = m_prizes[slot].CoinPrize;
            collectPrize = m_prize;

            m_audio.PlayWinAudio (false);
        }
        else 
        {
            collectPrize = m_prize * m_multipliers[slot];

            m_effects.AnimateCoins ();
            m_audio.PlayWinAudio (true);
        }

        m_effects.Flash ();

        SpinnerPage.Instance.InitializeState (ring.m_afterState, collectPrize);
    }
}
