using UnityEngine;

/// <summary>
/// A helmet a rider wears: it covers his head collider and gets knocked off his head when it is destroyed.
/// </summary>
public class Helmet : Armor
{
    [Tooltip("The helmet's armor, as a share of its wearer's starting health.")]
    public float armorShareOfWearersHealth = 0.5f;
    [Tooltip("How hard the helmet flies off when it is destroyed.")]
    public float knockOffForce = 4f;

    public float MaxArmorHp { get; private set; }
    public bool IsKnockedOff { get; private set; }

    public void SetInitialHP(float wearersStartingHealth)
    {
        MaxArmorHp = wearersStartingHealth * armorShareOfWearersHealth;
        currentArmorHp = MaxArmorHp;
    }

    /// <summary>
    /// Put the helmet back together, ready to be worn again.
    /// </summary>
    public void Reset()
    {
        IsKnockedOff = false;
        currentArmorHp = MaxArmorHp;
        gameObject.SetActive(true);

        Rigidbody body = GetComponent<Rigidbody>();
        if (body != null)
        {
            body.isKinematic = true;
        }
        HPColliderScript hpCollider = GetComponent<HPColliderScript>();
        if (hpCollider != null)
        {
            hpCollider.enabled = true;
        }
    }

    /// <summary>
    /// The helmet is knocked off the rider's head and falls to the road; his head can be hit again.
    /// </summary>
    public override void ArmorDestroyed()
    {
        base.ArmorDestroyed();
        if (IsKnockedOff)
        {
            return;
        }
        IsKnockedOff = true;
        currentArmorHp = 0f;

        HPColliderScript hpCollider = GetComponent<HPColliderScript>();
        if (hpCollider != null)
        {
            hpCollider.enabled = false;
        }
        if (associatedActor != null && associatedActor.RiderAttributes != null && associatedActor.RiderAttributes.mainHeadCollider != null)
        {
            associatedActor.RiderAttributes.mainHeadCollider.enabled = true;
        }

        transform.SetParent(null);
        Rigidbody body = GetComponent<Rigidbody>();
        if (body == null)
        {
            body = gameObject.AddComponent<Rigidbody>();
        }
        body.isKinematic = false;
        Vector3 tumble = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        body.AddForce((Vector3.up + tumble * 0.5f) * knockOffForce, ForceMode.Impulse);
        body.AddTorque(tumble * knockOffForce, ForceMode.Impulse);
    }
}
