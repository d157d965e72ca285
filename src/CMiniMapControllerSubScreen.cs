/*
 * Declares an empty sub-screen type that implements IGameSubScreen.
 */
using UnityEngine;
public class CMiniMapControllerSubScreen : IGameSubScreen {
}
