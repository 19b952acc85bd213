/*
 * Base class for the UI components here. It declares the Unity message methods as empty protected
 * virtuals, so a subclass overrides only what it needs and calls base first, as the derived
 * classes in this code do.
 */
using UnityEngine;

public class GoBase : MonoBehaviour
{
    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {

    }

    protected virtual void Update()
    {

    }

    protected virtual void FixedUpdate()
    {

    }

    protected virtual void LateUpdate()
    {

    }

    protected virtual void OnEnable()
    {

    }

    protected virtual void OnDisable()
    {

    }

    protected virtual void OnDestroy()
    {

    }

    protected virtual void OnApplicationPause()
    {

    }

    protected virtual void OnApplicationFocus()
    {

    }

    protected virtual void OnApplicationQuit()
    {

    }
}
