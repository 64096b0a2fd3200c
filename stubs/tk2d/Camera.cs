// Stands in for 2D Toolkit's cameras (tk2dCamera, tk2dCameraAnchor) and its runtime namespaces.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public bool forceResolutionInEditor;
    public int nativeResolutionHeight = Screen.height;
    public Vector4 viewportRegion;

    // The resolution the camera renders at: the screen's.
    public Vector2 resolution => new Vector2(Screen.width, Screen.height);
    // Where the rendered area starts on the screen: centred when it is smaller than the screen.
    public Vector2 ScreenOffset => new Vector2((Screen.width - resolution.x) / 2, (Screen.height - resolution.y) / 2);
}

public class tk2dCameraAnchor : MonoBehaviour
{
    public Camera AnchorCamera;
    public Vector2 AnchorOffsetPixels;
}

namespace tk2dRuntime
{
    internal static class Marker { }
}

namespace tk2dRuntime.TileMap
{
    internal static class Marker { }
}
