// Stand-in for the QuickRopes asset's RopeAttachmentJointType: the kind of joint that fixes an object to a rope.
// The project only stores the value; it names no member.
public enum RopeAttachmentJointType
{
}
