/*
 * Covers and uncovers the screen with a loading animation, and keeps its state in static fields so
 * any code can start a scene change through the instance registered in Awake. Start resets the
 * flags and plays the clip in reverse to reveal the scene. LoadLevel stores the target scene and
 * plays the clip forward to cover the screen. Update polls the animation and, once it stops,
 * either loads the stored scene or deactivates the object after a reveal.
 */
using UnityEngine;

public class UI_LoadingUI : MonoBehaviour
{
    private static UI_LoadingUI _inter;

    private static string loadSceneName = "Start";

    private static bool loadScene = false;
    private static bool isShow = true;
    private static bool isHide = false;
    /// <summary>
    /// Becomes true only when a reveal has finished playing and the object has been deactivated.
    /// </summary>
    public static bool getIsHide { get { return isHide; } }

    public BoxCollider boxCollider;
    private Animation animation;

    private void Awake()
    {
        _inter = this;
    }
    // Use this for initialization
    void Start()
    {
        animation = GetComponent<Animation>();

        isShow = true;
        loadScene = false;
        isHide = false;

        PlayAnimation();
    }
    void Update()
    {
        if (!animation.isPlaying && loadScene)
        {
            Application.LoadLevel(loadSceneName);
        }

        if(!isShow && !animation.isPlaying)
        {
            isHide = true;
            gameObject.SetActive(false);
        }
    }
    void PlayAnimation()
    {
        // isShow works as "the next play is a reveal": it plays the clip from its end at speed -2
        // with the collider off, then clears the flag so Update will hide the object afterwards.
        if (isShow)
        {
            animation["LoadingAnimation"].time =animation["LoadingAnimation"].clip.length;
            animation["LoadingAnimation"].speed = -2.0f;
            animation.Play();

            boxCollider.enabled = false;


            isShow = false;

            AudionManger.inter.Play("MOVEMENT_Snow_RR1_mono");
        }
        else
        {
            animation["LoadingAnimation"].time = 0;
            animation["LoadingAnimation"].speed = 2.0f;
            animation.Play();

            boxCollider.enabled = true;
            isShow = true;
        }
    }

    /// <summary>
    /// Needs _inter set by an Awake first. Clearing isShow sends PlayAnimation to the forward
    /// branch, and Update loads sceneName once that clip stops.
    /// </summary>
    public static void LoadLevel(string sceneName)
    {
        loadSceneName = sceneName;
        loadScene = true;
        isShow = false;
        _inter.gameObject.SetActive(true);
        _inter.PlayAnimation();

        AudionManger.inter.Play("MOVEMENT_Snow_RR2_mono");
    }
}
