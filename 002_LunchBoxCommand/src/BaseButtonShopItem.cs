/*
 * Declares an empty GMonoBehaviour subclass with no fields or behaviour.
 */
using UnityEngine;

public class BaseButtonShopItem : GMonoBehaviour
{
}
