using UnityEngine;
using Xunit;

namespace Tests.Riding
{
    public class ScratchTests : RidingTest
    {
        [Fact]
        public void AiActorInitializes()
        {
            Riders.Overseer();
            Riders.Mission();
            RRActor actor = Riders.Actor(new Vector3(2f, 0f, 8f));
            Assert.True(actor.RRInitializeParticipant());
            foreach (Component c in actor.GetComponentsInChildren<Component>(true)) foreach (var f in c.GetType().GetFields(System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.NonPublic)) { var v = f.GetValue(c); if (v is BoxCollider bc && bc.GetComponent<RRBike>() != null) System.Console.WriteLine("ALIAS " + c.GetType().Name + "." + f.Name); if (v is Collider[] arr) foreach (var x in arr) if (x is BoxCollider b2 && b2.GetComponent<RRBike>() != null) System.Console.WriteLine("ALIASARR " + c.GetType().Name + "." + f.Name + " on " + c.name + " parent " + c.transform.parent.name); }
            var rg = actor.GetRagdoll(false); System.Console.WriteLine("RAG " + (rg == null ? "null" : rg.name + " root " + (rg.ragdollRootBone == null ? "null" : rg.ragdollRootBone.name + " parent " + rg.ragdollRootBone.transform.parent.name)));
            foreach (var x in (Collider[])typeof(RagdollController).GetField("bodyColliders", System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic).GetValue(rg)) { var t = x.transform; string path = ""; while (t != null) { path = t.name + "/" + path; t = t.parent; } System.Console.WriteLine("BC " + x.GetType().Name + " " + path); }
            System.Console.WriteLine("E1 " + actor.Bike.GetComponent<BoxCollider>().enabled);
            Assert.True(actor.RRInitializeParticipantForScene());
            System.Console.WriteLine("E2 " + actor.Bike.GetComponent<BoxCollider>().enabled);
            Assert.True(actor.RRActuateParticipant());
            System.Console.WriteLine("E3 " + actor.Bike.GetComponent<BoxCollider>().enabled);
            Vector3 start = actor.VehicleTransform.position;
            actor.Bike.BikeCrashed += b => System.Console.WriteLine("CRASH " + System.Environment.StackTrace);
            Frames(120);
            foreach (Collider c in actor.Bike.GetComponents<Collider>()) System.Console.WriteLine("COLL " + c.GetType().Name + " " + c.enabled + " " + c.isTrigger + " " + c.bounds);
            foreach (Collider c in actor.GetComponentsInChildren<Collider>()) if (c.enabled && !c.isTrigger) System.Console.WriteLine("SOLID " + c.GetType().Name + " " + c.name + " " + c.transform.position + " rb " + (c.attachedRigidbody == null ? "none" : c.attachedRigidbody.name));
            System.Console.WriteLine("MOVED " + start + " -> " + actor.VehicleTransform.position + " speed " + actor.Bike.Rigidbody.velocity + " gas " + actor.ActorController.Gas.Value + " allow " + actor.ActorController.AllowInput + " bike " + actor.Bike.transform.position + " kin " + actor.Bike.Rigidbody.isKinematic + " con " + actor.Bike.Rigidbody.constraints + " grounded " + actor.Bike.wheelColliderFront.isGrounded + " torque " + actor.Bike.wheelColliderFront.motorTorque + " active " + actor.Bike.isActiveAndEnabled);
        }
    }
}
