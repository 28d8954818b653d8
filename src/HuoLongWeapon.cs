/*
 * Behaves exactly as HuoDan and adds no members of its own.
 */
using UnityEngine;

public class HuoLongWeapon : HuoDan
{
}
