/*
 * Behaves like a sliced sprite but reports its sprite type as Tiled.
 */
using UnityEngine;
[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
    override public Type type { get { return UISprite.Type.Tiled; } }
}
