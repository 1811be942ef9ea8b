/// <summary>
/// A simple attribute for turning a ScriptableObject of a MissionData into a Forceable Mission
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple=false)]
public class ForceableMissionAttribute : UnityEngine.PropertyAttribute
{
}
