/*
 * After a set delay, disables this object's collider and, when the matching flags are set, its
 * mesh renderer and rigidbody physics; the work runs once in a coroutine started on Start.
 */
using UnityEngine;
using System.Collections;

public class DisableColliderAfterTime : MonoBehaviour
{
    [SerializeField]
    bool alsoDisableRenderer;
    [SerializeField]
    float TimeBeforeColliderDeactivate = 1f;
    [SerializeField]
    bool alsoMakeRigidbodyKinematic;


    void Start()
    {
        StartCoroutine(WaitAndThenDisableColliderAndRenderer());
    }

    IEnumerator WaitAndThenDisableColliderAndRenderer()
    {
        yield return new WaitForSeconds(TimeBeforeColliderDeactivate);

        // The collider is disabled whatever the flags say, and each component is looked up only
        // after the wait.
        Collider collider = GetComponent<Collider>();
        if (collider != null)
        {
            collider.enabled = false;
        }

        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        if (alsoDisableRenderer && meshRenderer != null)
        {
            meshRenderer.enabled = false;
        }

        Rigidbody rigidbody = GetComponent<Rigidbody>();
        if(alsoMakeRigidbodyKinematic && rigidbody != null)
        {
            rigidbody.isKinematic = true;
        }
    }
}
