using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the car's rigidbody. All of the car's collisions come through here: the car parts that were hit lose HP (and pop off),
/// and we keep the car parts' colliders off unless the car is in view and someone with a gun is close enough to shoot them.
/// </summary>
public class CarMainColliderScript : HPColliderScript
{
	/// <summary>
	/// Raised when a car crashes into a rider's bike. Provided with the car.
	/// </summary>
	public static event Action<RRCar> CarRRActorCollision_Event;

	[Tooltip("If this is checked, every car part that loses any HP pops off the car right away.")]
	public bool carPartsInvolvedInCollisionShouldPopOffImmediately;

	[Tooltip("Collisions slower than this don't damage the car parts that were hit.")]
	[SerializeField]
	private float minCollisionSpeedToDamageCarParts = 10f;

	[Tooltip("How much HP a car part that was hit loses for each unit of collision speed.")]
	[SerializeField]
	private float carPartDamagePerCollisionSpeed = 0.05f;

	private RRCar car;
	private CarPartHealthTracker[] carParts = new CarPartHealthTracker[0];
	private readonly List<Collider> carPartColliders = new List<Collider>();

	private bool carInView;
	private bool carPartCollidersEnabled = true;

	protected override bool AttemptRRInitializeHpCollider()
	{
		FindCarParts();
		return true;
	}

	public void MultiplayerInitialize()
	{
		FindCarParts();
	}

	protected override bool AttemptRRDeactuateHpCollider()
	{
		SetCarPartColliders(false);
		return true;
	}

	public void AllowForCarPartsToBeEnabledBecauseCarInView()
	{
		carInView = true;
	}

	public void DisableAllPartCollidersBecauseCarOutOfView()
	{
		carInView = false;
		SetCarPartColliders(false);
	}

	/// <summary>
	/// Someone with a gun is close: turn on the colliders of the car parts still on the car, on the side of the car facing the gun.
	/// </summary>
	public void EnableShootableCarPartColliders(Vector3 gunPosition)
	{
		if (!carInView)
		{
			return;
		}

		Vector3 carCenter = transform.position;
		Vector3 towardGun = gunPosition - carCenter;
		for (int i = 0; i < carParts.Length; i++)
		{
			Collider partCollider = carPartColliders[i];
			if (carParts[i] == null || partCollider == null)
			{
				continue;
			}
			bool partStillOnCar = carParts[i].DamageState != CarPartHealthTracker.CarPartDamagedState.NO_MESHES_LEFT_TO_DEAL_WITH;
			bool partFacesGun = Vector3.Dot(carParts[i].transform.position - carCenter, towardGun) >= 0f;
			partCollider.enabled = partStillOnCar && partFacesGun;
		}
		carPartCollidersEnabled = true;
	}

	public void DisableCarPartCollidersBecauseOutofLOSWithGun()
	{
		SetCarPartColliders(false);
	}

	public void AllCarPartsShouldPopOffFromExplosion()
	{
		for (int i = 0; i < carParts.Length; i++)
		{
			CarPartHealthTracker carPart = carParts[i];
			if (carPart != null && carPart.damagedMesh != null && carPart.DamageState != CarPartHealthTracker.CarPartDamagedState.NO_MESHES_LEFT_TO_DEAL_WITH)
			{
				carPart.PartShouldPopOffImmediately();
			}
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (!IsHpColliderRRActuated)
		{
			return;
		}
		HandleCollisions(collision);
	}

	protected virtual void HandleCollisions(Collision collision)
	{
		CheckForOnCollisionEnterCosmeticImpactEffect(collision);

		if (collision.collider != null && collision.collider.GetComponentInParent<RRBike>() != null && car != null)
		{
			if (CarRRActorCollision_Event != null) { CarRRActorCollision_Event(car); }
		}

		float collisionSpeed = collision.relativeVelocity.magnitude;
		if (collisionSpeed < minCollisionSpeedToDamageCarParts)
		{
			return;
		}

		for (int i = 0; i < collision.contacts.Length; i++)
		{
			Collider partCollider = collision.contacts[i].thisCollider;
			CarPartHealthTracker carPart = partCollider != null ? partCollider.GetComponent<CarPartHealthTracker>() : null;
			if (carPart != null)
			{
				carPart.DamageDealtAttemptFromCarCollision(collisionSpeed * carPartDamagePerCollisionSpeed);
			}
		}
	}

	private void FindCarParts()
	{
		car = GetComponent<RRCar>();
		carParts = GetComponentsInChildren<CarPartHealthTracker>(true);
		carPartColliders.Clear();
		for (int i = 0; i < carParts.Length; i++)
		{
			carPartColliders.Add(carParts[i].GetComponent<Collider>());
		}
		carPartCollidersEnabled = true;
		SetCarPartColliders(false);
	}

	private void SetCarPartColliders(bool collidersEnabled)
	{
		if (carPartCollidersEnabled == collidersEnabled)
		{
			return;
		}
		carPartCollidersEnabled = collidersEnabled;
		for (int i = 0; i < carPartColliders.Count; i++)
		{
			if (carPartColliders[i] != null)
			{
				carPartColliders[i].enabled = collidersEnabled;
			}
		}
	}
}
