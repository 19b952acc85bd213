/*
 * Holds two settable flags, Music and Sound, both false until set.
 */
using UnityEngine;

using Love.Base;
using Love.Pop;


public class MgtCoreSound
{
    #region Constructor

    public MgtCoreSound() { }

    #endregion


    #region Properties

    public bool Music { get; set; }
    public bool Sound { get; set; }

    #endregion
}
