/*
 * A BaseGOPool subclass that adds no members, so all behaviour is inherited.
 */
using UnityEngine;
public class WeaponPool : BaseGOPool
{
}
