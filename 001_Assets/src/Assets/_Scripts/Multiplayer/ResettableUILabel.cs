using BradaNo.Tools;

/// <summary>
/// UILabel that clears its text and hides itself when reset by a pool.
/// </summary>
public class ResettableUILabel : UILabel, IResetable
{
    /// <summary>
    /// Leaves the label empty and inactive, so it must be filled and activated again after reuse.
    /// </summary>
    public void Reset()
    {
        this.text = string.Empty;
        this.gameObject.SetActive(false);
    }
}
