/*
 * Freezes this object's legacy Animation and Animator on start, then resumes both after a random
 * delay, so several copies start moving at different moments. Each reference is taken from the
 * inspector, then from this object, then from its children. Either may be missing.
 */
using UnityEngine;

public class AnimationRandom : MonoBehaviour
{
    public new UnityEngine.Animation animation;
    public Animator animator;
    /// <summary>
    /// Animator speed saved in Start before it is set to zero; startPlay puts it back.
    /// </summary>
    float lastSpeed;
    // Use this for initialization
    void Start()
    {


        if (!animation)
        {
            animation = GetComponent<UnityEngine.Animation>();
        }
        if (!animation)
        {
            animation = GetComponentInChildren<UnityEngine.Animation>();

        }
        if (animation)
        {
            animation.Stop();
        }

        if (!animator)
        {
            animator = GetComponent<Animator>();
        }

        if (!animator)
        {
            animator = GetComponentInChildren<Animator>();

        }

        if (animator)
        {
            lastSpeed = animator.speed;
            // Speed zero holds the Animator on its current frame without disabling it, so
            // restoring lastSpeed continues from there.
            animator.speed = 0;
        }

        //启动周期
        Invoke("startPlay", Random.Range(RandomMin, RandomMax));
    }

    /// <summary>
    /// The delay bounds are in seconds. With the defaults, Random.Range(0.1f, 0.8f) picks any float
    /// between 0.1 and 0.8.
    /// </summary>
    public float RandomMin = 0.1f;
    public float RandomMax = 0.8f;
    void startPlay()
    {
        if (animation)
        {
            animation.Play();
        }

        if (animator)
        {
            animator.speed = lastSpeed;
        }
    }
}
