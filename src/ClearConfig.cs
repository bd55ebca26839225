/*
 * Plain data holder for an id with a start X and an end X.
 */
using UnityEngine;

public class ClearConfig
{
    public int Id { get; set; }
    public int StartX { get; set; }
    public int EndX { get; set; }
}
