/*
 * Plain data holder for an id with integer X and Y coordinates.
 */
using UnityEngine;

public class LiftConfig
{
    public int Id { get; set; }
    public int X { get; set; }
    public int Y { get; set; }
}
