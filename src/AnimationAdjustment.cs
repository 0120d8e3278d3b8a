/*
 * Turns an offset written for a character on the near (negative z) half of the court into the
 * same offset for a character on either half: mirrored in x and z on the far half.
 */
using UnityEngine;

public class AnimationAdjustment : MonoBehaviour
{
    public static AnimationAdjustment instance;

    void Awake()
    {
        instance = this;
    }

    public Vector3 ConvertPositionOffset(Vector3 _offset, Transform _target)
    {
        if (_target.position.z > 0f)
            return new Vector3(-_offset.x, _offset.y, -_offset.z);

        return _offset;
    }
}
