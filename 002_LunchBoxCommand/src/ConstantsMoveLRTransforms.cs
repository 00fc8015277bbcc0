/*
 * Fixed local positions for the kitchen and the table in the left and right idle poses of the home
 * screen.
 */
using UnityEngine;

public class ConstantsMoveLRTransforms
{
    public static readonly Vector3 LEFT_IDLE_KITCHEN_POS = new Vector3(640,0,0);
    public static readonly Vector3 RIGHT_IDLE_KITCHEN_POS = new Vector3(0,0,0);

    public static readonly Vector3 LEFT_IDLE_TABLE_POS = new Vector3(640, 0,0);
    public static readonly Vector3 RIGHT_IDLE_TABLE_POS = new Vector3(0, 0, 0);
}
