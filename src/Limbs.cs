/// <summary>
/// Body slot kinds that Limb and LimbConnector cast their serialized integers into.
/// </summary>
public enum Limbs
{
    Head, Chest, RightArm, LeftArm, RightLeg, LeftLeg, None
}
