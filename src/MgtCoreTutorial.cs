/*
 * Holds three settable tutorial step flags, each false until set, with no logic of its own.
 */
using UnityEngine;

using Love.Base;
using Love.Pop;


public class MgtCoreTutorial
{
    #region Constructor

    public MgtCoreTutorial() { }

    #endregion


    #region Properties

    public bool Step1 { get; set; }
    public bool Step2 { get; set; }
    public bool Step3 { get; set; }

    #endregion
}
