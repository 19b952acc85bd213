/*
 * Restarts a star's sprite animation after a random delay of a few frames, so stars placed
 * together do not animate in lockstep.
 */
using UnityEngine;
using System.Collections;

public class GoStar : GoBase
{
    private UISpriteAnimation _SpriteAnimation;

    protected override void Awake()
    {
        base.Awake();
        _SpriteAnimation = GetComponent<UISpriteAnimation>();
    }

    protected override void Start()
    {
        base.Start();
        // Started by name, so it can also be stopped by name.
        StartCoroutine("Reset");
    }

    /// <summary>
    /// 重置
    /// </summary>
    /// <returns></returns>
    private IEnumerator Reset()
    {
        // Random.Range with ints excludes the upper bound, so the delay is 0 to 8 frames. A delay
        // of 0 resets immediately.
        int delay = Random.Range(0, 9);
        for (int i = 0; i < delay; i++)
        {
            yield return new WaitForEndOfFrame();
        }
        _SpriteAnimation.Reset();
    }
}
