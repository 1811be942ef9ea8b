using System;
using UnityEngine;

/// <summary>
/// Tornado visual effect for when "A barrel bounces off of a vehicle" pops up.
/// </summary>
public class CarTornado : MonoBehaviour
{
   // Make the tornado cycle around this shared center point.
   [SerializeField]
   private Transform centerPoint; //The center point of the tornado

   // These values vary each time the tornado is instantiated.
   private float currentHeight;
   /// <summary>
   /// A random unit axis is chosen per instance and used for the self-spin in Update.
   /// </summary>
   private Vector3 rotationalDirection;
   /// <summary>
   /// This starts false, so the tornado first sinks until its height drops below 170.
   /// </summary>
   private bool movingUp;
   
   // Designers shouldn't need to tweak these, but it's plausible that a designer would use this
   // for a smaller torando particle. These are the original values.
   /// <summary>
   /// The tornado's angular speed relative to the current coordinate system.
   /// The higher the value, the faster it cycles around the origin.
   /// </summary>
   [SerializeField]
   private float rotationalSpeed = 15;
   /// <summary>
   /// Speed of the tornado in worldspace.
   /// </summary>
   [SerializeField]
   private float speed = 10f;
   [SerializeField]
   private float heightMovementSpeed = 40f;
   
   // Use this for initialization
   void Start ()
   {
      // Set the initial height
      currentHeight = transform.position.y;
      
      // Set its movement type/style
      rotationalSpeed = UnityEngine.Random.Range(150, 250);
      // These replace the serialized values, so inspector settings for all three speeds are lost
      // at Start. Integer Range excludes the max, giving 150–249, 13–18 and 75–124.
      heightMovementSpeed = UnityEngine.Random.Range(13, 19);
      speed = UnityEngine.Random.Range(75, 125);
      
      // Set the designated directions
      rotationalDirection = UnityEngine.Random.onUnitSphere;
   }
	
   // Update is called once per frame
   void Update ()
   {
      // Orbit the tornado around its center point
      transform.RotateAround(centerPoint.position, Vector3.up, rotationalSpeed*Time.deltaTime);
      
      // Rotate the tornado on its own axis as it travels.
      transform.Rotate(rotationalDirection, speed * Time.deltaTime);

      // Calculate its new height
      if (movingUp)
         {
            currentHeight += heightMovementSpeed * Time.deltaTime;
         }
      else
         {
            // Descent runs at half the climb rate. At 16 units/s up it falls at 8 units/s, so the
            // 45-unit band from 170 to 215 takes about 2.8 s to climb and 5.6 s to fall.
            currentHeight -= heightMovementSpeed * 0.5f * Time.deltaTime;
         }
	
      // If our tornado reaches a specific max height, have it start coming down
      if (currentHeight > 215)
         movingUp = false;
      
      // If our tornado flies back under the world, make it go up
      if (currentHeight < 170)
         movingUp = true;
      
      // Recalculate the tornado's position
      transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
   }
}
