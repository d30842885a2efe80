// Stand-in for the 2DxFX shader package (not its code): components that only hold the shader values.
using UnityEngine;

public class _2dxFX_ColorRGB : MonoBehaviour
{
    public float _ColorR, _ColorG, _ColorB;
}

public class _2dxFX_Color : MonoBehaviour
{
    public Color _Color;
}
