// Stand-in for NGUI's UIInput: an input field; keeps the text typed or set.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    private string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? string.Empty; }
    }
}
