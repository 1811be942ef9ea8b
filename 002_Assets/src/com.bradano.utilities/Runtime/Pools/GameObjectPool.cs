using System;
using System.Collections.Generic;
using UnityEngine;
using BradaNo.Tools.Logging;
using Object = UnityEngine.Object;

namespace BradaNo.Tools
{
	/// <summary>
	/// A simple dynamically resizing pool system. Objects expand a pool size up to an optional maximum.
	/// There is no limit to how many pools may exist within a scene.
	/// Only IResetable MonoBehaviors may be pooled. Objects are set to the parent transform of the original prefab.
	/// This cannot deal with more complex creation procedures or MonoBehaviours without overhead. If you want this, look at a prefabPool system.
	/// </summary>
	public class GameObjectPool<T> : IDisposable where T : MonoBehaviour, IResetable
	{
		private T sourceObject;

		private List<T> used = new List<T> ();
		private List<T> free = new List<T> ();

		/// <summary>
		/// The parent transform each pooled object is set to when recycled
		/// </summary>
		private Transform poolParent;
		/// <summary>
		/// The maximum number of objects of this type which can exist. If null, the pool size will continue to grow
		/// </summary>
		private int? maxPoolSize;

		public GameObjectPool (T sourceObject, int initialPoolSize, int? maxPoolSize = null)
		{
			this.sourceObject = sourceObject;
			this.maxPoolSize = maxPoolSize;

			poolParent = sourceObject.transform.parent; // Note that this will be null if sourceObject is unparented when the pool is created

			//we put the source object into the pool as the first created object to save an unneeded instantiation
			sourceObject.Reset ();
			free.Add (sourceObject);

			if (maxPoolSize != null) {
				if(maxPoolSize != null && initialPoolSize > maxPoolSize.Value)
				{
					initialPoolSize = maxPoolSize.Value;
					Debug.LogWarning("You've specified a larger initial pool size than that the max size of the pool. Objects will only be created up to the pool size.");
				}
			}

			//create any extra objects in the pool
			for (int i = 0; i < initialPoolSize - 1; i++) {
				CreateNewPooledObject ();
			}
		}

		private int PoolSize {
			get { return used.Count + free.Count; }
		}

		/// <summary>
		/// Retrieves a free object from the pool, and moves it to the used pool.
		/// If no free object is available, a new object is created unless a maximum pool size has been
		/// specified and has been reached.
		/// This will return null if the pool is full.
		/// </summary>
		/// <returns>The free pool object, or null if it has failed to retrieve an object</returns>
		public T GetFree ()
		{
			bool poolIsFull = maxPoolSize != null && PoolSize == maxPoolSize.Value;

			if (free.Count == 0) {
				if (poolIsFull) {
					PDLogger.LogWarning (sourceObject, (string.Format ("Object pool is full for object {0}", sourceObject.name)));
					return null;
				} else {
					CreateNewPooledObject ();
				}
			}

			//reuse a free object
			T obj = free [0];
			free.RemoveAt (0);

			//and add it to the used object list.
			used.Add (obj);
			return obj;
		}
			
		/// <summary>
		/// Moves the object to the free pool and sets its parent to poolParent, sets it to null
		/// </summary>
		/// <param name="obj">Object.</param>
		public void Recycle (ref T obj)
		{
			if (obj == null)
				return;

			//check to see if we are using it
			int id = used.IndexOf (obj);
			if (id != -1) {
				//set the parent transform back to poolParent, if it changed
				if (obj.transform.parent != poolParent) {
					obj.transform.SetParent (poolParent);
				}

				//now let it reset itself
				obj.Reset ();
				//and remove it from the used list
				used.RemoveAt (id);
				//putting it back in our free list.
				free.Insert (0, obj);
				//set the parameter to null to prevent unexpected errors due to continuing to operate on it
				obj = null;
			} else {
				Debug.LogError ("Attempting to recycle an object into a pool it's not being used by.");
			}
		}

		/// <summary>
		/// Recycles every object that is currently being used
		/// </summary>
		public void RecycleAll ()
		{
			for (int i = used.Count - 1; 0 <= i; i--) {
				//set the parent transform back to poolParent, if it changed
				if (used [i].transform.parent != poolParent) {
					used [i].transform.SetParent (poolParent);
				}
				used [i].Reset ();
				free.Add (used [i]);
				used.RemoveAt (i);
			}
		}

		/// <summary>
		/// Destroys all objects in the pool and clears all data structures persisting them
		/// The source object will be reset and not destroyed, due to some assumptions that would be
		/// invalidated if we just didn't set it to null here.
		/// </summary>
		public void Dispose ()
		{
			//clear the used list, destroying all objects
			for (int i = used.Count - 1; 0 <= i; i--) {
				if (used [i] != sourceObject) {
					Object.Destroy (used [i].gameObject);
				}
			}
			used.Clear ();

			//clear the free list, destroying all objects
			for (int i = free.Count - 1; 0 <= i; i--) {
				if (free [i] != sourceObject) {
					Object.Destroy (free [i].gameObject);
				}
			}
			free.Clear ();

			//either the source object was one of the used objects, or it's just in the free pool.
			//regardless, it's now reset and we want to remove all references to it since we're destroying any other objects.
			sourceObject.Reset ();
			sourceObject = null;
			poolParent = null;
		}

		private void CreateNewPooledObject ()
		{
			T obj = Object.Instantiate (sourceObject);
			obj.Reset ();
			//set the new objects parent to match the original
			obj.transform.SetParent (poolParent);
			//ensure that all the attributes are correct
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.transform.localRotation = Quaternion.identity;
			//name it for debugging
			obj.name = sourceObject.name + " " + (used.Count + free.Count);
			//add it to the pool
			free.Add (obj);
		}
	}
}
