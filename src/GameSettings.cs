/*
 * Plain data class holding two integer settings: quality and resolution.
 */
using UnityEngine;

public class GameSettings
{
    public int quality;
    public int resolution;
}
