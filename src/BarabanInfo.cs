/*
 * Per-reel layout settings: an id, a screen position, a spin direction and the number of marks
 * shown.
 */
using UnityEngine;

public enum ERotateDirection
{
    None,
    Down,
    Up,
    Left,
    Right
}

public class BarabanInfo
{
    public int id;
    public Vector3 pos;
    public ERotateDirection rotate_direction;
    public int marks_on_screen = 3;
}
