// Stand-in for the LeanTween tween library: real tweens on game time with the calls and options the
// game's scripts use. Path moves go through the project's own LTBezier.
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Only four of LeanTween's ease types exist in this stub; any other option value falls to linear
/// in Ease.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeInBack,
    easeOutBack,
    easeInOutBack,
}

public class LTDescr
{
    internal GameObject target;
    internal Action<float> update;
    internal Func<Action<float>> begin;
    internal float time;
    internal float delay;
    internal float passed;
    internal bool started;
    internal bool pingPong;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal string onComplete;
    internal GameObject onCompleteTarget;

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }
}

/// <summary>The tweens, stepped each frame by the LeanTween object that init creates.</summary>
public class LeanTween : MonoBehaviour
{
    private const float BACK = 1.70158f;

    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTween instance;

    /// <summary>
    /// maxSimultaneousTweens is ignored in this stub, whose list grows as needed, unlike LeanTween,
    /// which sizes its tween pool by this number.
    /// </summary>
    public static void init(int maxSimultaneousTweens)
    {
        if (instance != null) return;
        tweens.Clear();
        GameObject go = new GameObject("~LeanTween");
        DontDestroyOnLoad(go);
        instance = go.AddComponent<LeanTween>();
    }

    public static LTDescr moveLocalX(GameObject go, float to, float time, object[] optional)
    {
        return Add(go, time, optional, () =>
        {
            float from = go.transform.localPosition.x;
            return (ratio) =>
            {
                Vector3 position = go.transform.localPosition;
                go.transform.localPosition = new Vector3(from + (to - from) * ratio, position.y, position.z);
            };
        });
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time, object[] optional)
    {
        return Add(go, time, optional, () =>
        {
            Vector3 from = go.transform.localPosition;
            return (ratio) => go.transform.localPosition = from + (to - from) * ratio;
        });
    }

    // Along a cubic Bezier: path holds the start, two control points and the end.
    public static LTDescr moveLocal(GameObject go, Vector3[] path, float time, object[] optional)
    {
        // Only the first four points of path are used, as a single curve. LeanTween instead treats
        // a longer path as a chain of four-point curves.
        LTBezier bezier = new LTBezier(path[0], path[1], path[2], path[3], 0.05f);
        return Add(go, time, optional, () => (ratio) => go.transform.localPosition = bezier.point(ratio));
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        return scale(go, to, time, null);
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time, object[] optional)
    {
        return Add(go, time, optional, () =>
        {
            Vector3 from = go.transform.localScale;
            return (ratio) => go.transform.localScale = from + (to - from) * ratio;
        });
    }

    // Each step's value is sent to the object as the named method.
    public static LTDescr value(GameObject go, string callOnUpdate, float from, float to, float time)
    {
        return value(go, callOnUpdate, from, to, time, null);
    }

    public static LTDescr value(GameObject go, string callOnUpdate, float from, float to, float time, object[] optional)
    {
        return Add(go, time, optional, () => (ratio) => go.SendMessage(callOnUpdate, from + (to - from) * ratio));
    }

    public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(go, time, null, () => (ratio) => callOnUpdate(from + (to - from) * ratio));
    }

    public static void cancel(GameObject go)
    {
        tweens.RemoveAll((each) => each.target == go);
    }

    private static LTDescr Add(GameObject go, float time, object[] optional, Func<Action<float>> begin)
    {
        init(400);
        LTDescr tween = new LTDescr { target = go, time = time, begin = begin };
        for (int i = 0; optional != null && i + 1 < optional.Length; i += 2)
        {
            switch ((string)optional[i])
            {
                case "ease":
                    tween.ease = (LeanTweenType)optional[i + 1];
                    break;
                case "delay":
                    tween.delay = Convert.ToSingle(optional[i + 1]);
                    break;
                case "onComplete":
                    tween.onComplete = (string)optional[i + 1];
                    break;
                case "onCompleteTarget":
                    tween.onCompleteTarget = (GameObject)optional[i + 1];
                    break;
            }
        }
        tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (!tweens.Contains(tween)) continue;
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }

            tween.passed += Time.deltaTime;
            if (tween.passed < tween.delay) continue;
            if (!tween.started)
            {
                tween.started = true;
                tween.update = tween.begin();
            }

            float t = tween.time <= 0f ? 1f : Math.Min(1f, (tween.passed - tween.delay) / tween.time);
            if (tween.pingPong)
            {
                float cycle = (tween.passed - tween.delay) / Math.Max(tween.time, 0.0001f) % 2f;
                t = cycle <= 1f ? cycle : 2f - cycle;
            }
            tween.update(Ease(tween.ease, t));

            if (t >= 1f && !tween.pingPong)
            {
                tweens.Remove(tween);
                if (tween.onComplete != null) (tween.onCompleteTarget ?? tween.target).SendMessage(tween.onComplete);
            }
        }
    }

    private static float Ease(LeanTweenType ease, float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInBack:
                return t * t * ((BACK + 1f) * t - BACK);
            case LeanTweenType.easeOutBack:
                t -= 1f;
                return t * t * ((BACK + 1f) * t + BACK) + 1f;
            case LeanTweenType.easeInOutBack:
                float s = BACK * 1.525f;
                t *= 2f;
                if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                t -= 2f;
                return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
            default:
                return t;
        }
    }
}
