/*
 * One-shot skill effect: once its UISpriteAnimation stops playing, which is checked every frame,
 * the object destroys itself.
 */
using UnityEngine;

public class GoPopSkill : GoBase
{
    private UISpriteAnimation _SpriteAnimation;

    protected override void Awake()
    {
        base.Awake();

        _SpriteAnimation = GetComponent<UISpriteAnimation>();
    }

    protected override void Update()
    {
        base.Update();
        if (!_SpriteAnimation.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
