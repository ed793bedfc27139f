using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Overlay on the Resources prefab "LoadingScreen". It covers the screen with a tip, changes the
/// scene underneath, then uncovers the new scene and removes itself.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public Text m_tipText;

    public Animation m_animator;
    public AnimationClip m_appearClip;
    public AnimationClip m_disappearClip;

    public void StartLoad(string scene)
    {
        // Survives the scene change it starts; LoadSequence destroys it once the new scene shows.
        DontDestroyOnLoad(gameObject);

        m_tipText.text = Tips.GetRandomTip();

        StartCoroutine(LoadSequence(scene));
    }

    IEnumerator LoadSequence(string scene)
    {
        // The old scene is swapped only once the overlay covers it.
        m_animator.Play(m_appearClip.name);
        while (m_animator.isPlaying)
            yield return null;

        SceneManager.LoadScene(scene);

        // The load completes on the next frame; one more frame lets the new scene's Start run
        // under the cover.
        yield return null;
        yield return null;

        m_animator.Play(m_disappearClip.name);
        while (m_animator.isPlaying)
            yield return null;

        Destroy(gameObject);
    }
}
