/*
 * Base for weapons: adds a Damage value to Item and leaves Start to it.
 */
using UnityEngine;

public abstract class Weapon : Item
{
    public int Damage;

    public override void Start()
    {
        base.Start();
    }
}
