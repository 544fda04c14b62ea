/*
 * Declares shared data shapes: the states a level can be in, and enemy spawn entries of time and
 * type grouped into situations and levels.
 */
using UnityEngine;
using System.Collections.Generic;

#region structs

public enum LevelState
{
    Started,
    Won,
    EnemyListEmpty,
    Lost
}

struct EnemyS
{
    public float timeline;
    public string type;
}

struct Situation{
    public List<EnemyS> EnemyList;
}

struct Level{
    public List<string> sitList;
}

struct ABCDStruct{
    public uint A;
    public uint B;
    public uint C;
    public uint D;
}
#endregion
