/// <summary>
/// Which rigidbody velocities to serialize: linear, angular, or both.
/// </summary>
public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All
}
