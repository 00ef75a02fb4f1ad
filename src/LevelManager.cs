/*
 * Plain holder for a single current level number, with no behaviour.
 */
using UnityEngine;

public class LevelManager
{
    public int currentLvl;
}
