/*
 * Carries the outcome of a finished stage, with the rankings and the objects used to present it.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageEndContext
{
    /// <summary>
    /// Lose is an alias with the same value as Dead.
    /// </summary>
    public enum Type { Win, Dead, TimesUp, Lose = Dead }
    public StageContext ctx;
    public GameObject winBigMesh;
    public GameObject winTempCaremaTarget;
    public Human focusHuman;
    public Type type;
    public bool isValidPlay;
    public int curStageIndex;
    public List<Boat> rankedBoats;
    public int playerTotleRankIndex;
    public int playerKillRankIndex;
}
