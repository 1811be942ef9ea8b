using UnityEngine;

/// <summary>
/// Save data that SavedDataManager writes as plain XML: told before it is written and after it is read back.
/// </summary>
public interface IPlaintextSerializable : ISerializationCallbackReceiver
{
}
