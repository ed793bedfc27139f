/*
 * One Rigidbody-driven spinner ring whose slot index comes from its z rotation in 45-degree steps,
 * eight steps per turn. The Initialize overloads fill the slot labels with multipliers ("NX") or
 * abbreviated coin prizes and start an idle coroutine that adds a small torque every frame. Spin
 * adds a random impulse within m_forceMinMax, and Stop cancels the idle coroutine and zeroes
 * angular velocity. GetPrizeIndex maps the current angle to a slot, and Stabilize eases the
 * rotation toward that slot's angle. SetDim switches the full and hole dim overlays according to
 * the requested mode and whether this is the top or bottom ring.
 */
using System.Collections;
using UnityEngine;

public class SpinnerRing : MonoBehaviour 
{
    public enum Type 
    {
        Top,
        Bottom
    }

    public Type m_type;

    Rigidbody m_rb;

    public Spinner.State m_afterState;

    public Vector2 m_forceMinMax;

    public float m_idleForce;

    public SpinnerSlot[] m_slots;

    public GameObject m_dimFull;
    public GameObject m_dimHole;

    Coroutine m_idleRoutine;

    int m_lastIndex = 0;

    void Initialize () 
    {
        m_rb = GetComponent<Rigidbody> ();
        // Raised well above Rigidbody's default angular velocity cap so impulse spins are not
        // clamped.
        m_rb.maxAngularVelocity = 10000.0f;

        Idle ();
    }

    public void Initialize (int[] multipliers) 
    {
        Initialize ();

        // The array must have at least m_slots.Length entries, or indexing throws.
        for (int i = 0; i < m_slots.Length; i++) 
        {
            m_slots[i].Initialize (multipliers[i].ToString () + "X");
        }
    }

    public void Initialize (Spinner.Prize[] prizes) 
    {
        Initialize ();

        for(int i = 0; i < m_slots.Length; i++) 
        {
            m_slots[i].Initialize (StringFormats.AbbreviateNumber(prizes[i].CoinPrize));
        }
    }

    public void RandomizeRotation () 
    {
        StartCoroutine (RandomizeRotationDelay ());
    }

    /// <summary>
    /// Keeps x and y and sets a random z angle once the 0.1 second wait has passed.
    /// </summary>
    IEnumerator RandomizeRotationDelay () 
    {
        // Wait to let spinners to initialize.
        yield return new WaitForSeconds (0.1f);

        Vector3 euler = transform.eulerAngles;
        transform.rotation = Quaternion.Euler (euler.x, euler.y, Random.Range (0.0f, 360.0f));
    }

    public void Idle () 
    {
        Stop ();

        m_idleRoutine = StartCoroutine (IdleRoutine ());
    }

    IEnumerator IdleRoutine () 
    {
        while (true) 
        {
            // VelocityChange ignores mass, and the amount is scaled by fixedDeltaTime although it
            // is added once per rendered frame; for example, an idle force of 10 with
            // fixedDeltaTime 0.02 adds 0.2 rad/s every frame.
            m_rb.AddTorque (Vector3.forward * m_idleForce * Time.fixedDeltaTime, ForceMode.VelocityChange);
            yield return null;
        }
    }

    public void Spin () 
    {
        float torque = Random.Range (m_forceMinMax.x, m_forceMinMax.y);
        m_rb.AddTorque (Vector3.forward * torque, ForceMode.Impulse);
    }

    public void Stop () 
    {
        if (m_idleRoutine != null) StopCoroutine (m_idleRoutine);

        m_rb.angularVelocity *= 0.0f;
    }

    public bool IsSpinning () 
    {
        // Below 0.03 rad/s the ring counts as stopped.
        return m_rb.angularVelocity.magnitude > 0.03f;
    }

    public int GetPrizeIndex () 
    {
        // The 22.5-degree offset centres each 45-degree slot. For example, z = 100 gives 122.5,
        // 122.5/45 = 2.72, and the ceiling is 3; z = 337.5 wraps to 0. Results range from 0 to 8.
        float angle = transform.eulerAngles.z + 22.5f;
        angle %= 360.0f;

        return Mathf.CeilToInt (angle / 45.0f);
    }

    public bool ValidForTickAudio () 
    {
        float angle = transform.eulerAngles.z + 22.5f;
        // Uses the floor, wrapped to 0–7, unlike the ceiling in GetPrizeIndex. It returns true
        // once each time the ring crosses into a different slot; m_lastIndex starts at 0.
        int currentIndex = Mathf.FloorToInt (angle / 45.0f);
        currentIndex %= 8;

        if (currentIndex != m_lastIndex) 
        {
            m_lastIndex = currentIndex;
            return true;
        }

        return false;
    }

    public void Stabilize () 
    {
        int prizeIndex = GetPrizeIndex ();
        // Example: index 3 gives 90 degrees, and index 0 gives -45, since % keeps the sign;
        // Quaternion.Euler accepts negative angles.
        float targetRot = (prizeIndex * 45.0f) - 45.0f;
        targetRot %= 360.0f;

        StartCoroutine (RotateTo (targetRot));
    }

    /// <summary>
    /// Each frame lerps from the current rotation with a t that grows from 0 to about 1 over
    /// rotateTime seconds, so the motion eases out and ends once timer passes 1.
    /// </summary>
    IEnumerator RotateTo (float targetRot) 
    {
        float rotateTime = 1.0f;
        float timer = 0.0f;

        while (timer <= 1.0f) 
        {
            Vector3 euler = transform.eulerAngles;
            Quaternion targetQt = Quaternion.Euler (euler.x, euler.y, targetRot);
            transform.rotation = Quaternion.Lerp (transform.rotation, targetQt, timer);

            timer += Time.deltaTime / rotateTime;

            yield return null;
        }
    }

    /// <summary>
    /// Bottom_* and Top_* modes apply only to the matching ring; the other ring gets both overlays
    /// turned off.
    /// </summary>
    public void SetDim (Spinner.Dim dim) 
    {  
        switch (dim) 
        {
            // Disables all dims.
            case Spinner.Dim.None:
            
                m_dimHole.SetActive(false);
                m_dimFull.SetActive(false);
                
                break;

            // Enables all full dims, disables all holes.
            case Spinner.Dim.All_Full:

                m_dimHole.SetActive(false);
                m_dimFull.SetActive(true);

                break;

            // Enables all holes, disables all full.
            case Spinner.Dim.All_Holes:

                m_dimHole.SetActive(true);
                m_dimFull.SetActive(false);

                break;

            // Full dim on bottom ring, no on top.
            case Spinner.Dim.Bottom_Full:

                // Switch sections share one scope, so bottomRing and topRing are declared once and
                // reused in the later cases.
                bool bottomRing = (m_type == Type.Bottom);

                if (bottomRing)
                {                
                    m_dimHole.SetActive(false);
                    m_dimFull.SetActive(true);
                }
                else 
                {
                    m_dimHole.SetActive(false);
                    m_dimFull.SetActive(false);
                }

                break;

            // Hole dim on bottom ring, no on top.
            case Spinner.Dim.Bottom_Hole:

                bottomRing = (m_type == Type.Bottom);

                if (bottomRing) 
                {                
                    m_dimHole.SetActive(true);
                    m_dimFull.SetActive(false);
                }
                else 
                {
                    m_dimHole.SetActive(false);
                    m_dimFull.SetActive(false);
                }

                break;

            // Full dim on top ring, no on bottom.
            case Spinner.Dim.Top_Full:

                bool topRing = (m_type == Type.Top);

                if (topRing)
                {                
                    m_dimHole.SetActive(false);
                    m_dimFull.SetActive(true);
                }
                else 
                {
                    m_dimHole.SetActive(false);
                    m_dimFull.SetActive(false);
                }

                break;

            // Hole dim on top ring, no on bottom.
            case Spinner.Dim.Top_Hole:

                topRing = (m_type == Type.Top);

                if (topRing) 
                {                
                    m_dimHole.SetActive(true);
                    m_dimFull.SetActive(false);
                }
                else 
                {
                    m_dimHole.SetActive(false);
                    m_dimFull.SetActive(false);
                }

                break;
        }
    }
}
