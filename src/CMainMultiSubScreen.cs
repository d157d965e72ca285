/*
 * Multiplayer sub-screen whose two overrides only call the base behaviour.
 */
using UnityEngine;


public class CMainMultiSubScreen : CMainSubScreen
{
    public override void Initialise()
    {
        base.Initialise();
    }

    protected override void Back()
    {
        base.Back();
    }
}
