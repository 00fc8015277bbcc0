/*
 * An empty component type; it adds nothing to GMonoBehaviour.
 */
using UnityEngine;

public class CommandEgg : GMonoBehaviour
{

}
