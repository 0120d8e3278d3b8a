/*
 * Stand-in for the legacy image effects of Unity's Standard Assets (Vignetting, BlurEffect). There
 * is no rendering: they are camera components that only hold the fields the game sets.
 */
using UnityEngine;

public class Vignetting : MonoBehaviour
{
    public float intensity;
    public float blur;
    public float blurDistance;
    public float chromaticAberration;
}

public class BlurEffect : MonoBehaviour
{
}
