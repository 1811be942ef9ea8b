namespace BradaNo.Tools
{
	/// <summary>
	/// An object that can return to its initial state, e.g. to be reused by a GameObjectPool.
	/// </summary>
	public interface IResetable
	{
		void Reset ();
	}
}
