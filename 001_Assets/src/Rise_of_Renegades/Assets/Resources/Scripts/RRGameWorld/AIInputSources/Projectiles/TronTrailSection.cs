/*
 * Plain data for one trail point: position, up direction, the actor's position at creation, and a
 * timestamp. The two-argument constructor sets only the point and the time.
 */
using UnityEngine;

class TronTrailSection
{
	public Vector3 point;
    public Vector3 upDir;
    public Vector3 pointOfActorAtMomentSectionCreated;
	public float time;

	public TronTrailSection()
	{
	}

	public TronTrailSection(Vector3 p, float t)
	{
		point = p;
		time = t;
	}
}
