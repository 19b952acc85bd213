/*
 * Holds a list of DPopItem values plus score, level and special progress, with no logic of its
 * own.
 */
using System.Collections.Generic;

using UnityEngine;

using Love.Base;
using Love.Pop;


public class MgtCorePref
{
    #region Constructor

    public MgtCorePref() { }

    #endregion


    #region Properties

    /// <summary>
    /// Starts null until a list is assigned.
    /// </summary>
    public List<DPopItem> ItemList { get; set; }

    public int Score { get; set; }
    public int Level { get; set; }
    public float SpecialProgress { get; set; }

    #endregion
}
