/*
 * Builds a new rider from a model by giving it the generator's components, skeleton objects and
 * collider materials, and also drives a rider's head look-at through a timed state machine.
 * RiderGenerator_Create runs on a clone of the generator, which instantiates the fbx into
 * fbxToTurnIntoRider. Every later step works on that shared field. The steps run in a fixed order:
 * layers, root components, missing skeleton objects, remaining components, reference remapping,
 * then physic materials. Objects are matched only by name throughout. RiderLookAtScript advances
 * Inactive, RampUp, Active, RampDown and back to Inactive from OnAnimatorIK, starting when an
 * aggro event or a direct call sets a target.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Editor-only tool. Every copy and remap step below matches objects between hierarchies by
/// GameObject name, so renaming a bone in the fbx or in the skeleton silently drops it from copying
/// and remapping.
/// </summary>
public class RiderGenerator_Create : MonoBehaviour
{
    private const string destinationPath = "Assets/Prefabs/Riders/Generated Riders/";

    private const string riderMaterialPath = "Assets/Release/Riders/Riders/Rider Materials/";

    [SerializeField, Tooltip("The fbx or prefab that we want to give all of this canvas's components (rigidbodies, colliders, scripts, joints, etc) to. A prefab with his same name will then be generated and put in a folder.")]
    private GameObject riderFbxToGiveComponents;
    /// <summary>
    /// When this list has entries, one generation pass runs per entry; when it is empty, a single
    /// pass runs.
    /// </summary>
    [SerializeField]
    private List<RRRiderAttributes> existingRidersToReplace;
    // The skeletal system with all our ragdoll stuff and other objects. We'll copy all of this stuff over to the new character that we base on our fbx.
    [SerializeField, Tooltip("The skeletal system with all our ragdoll stuff and other objects. We'll copy all of this stuff over to the new character that we base on our fbx.")]
    private GameObject originalRootSkeleton;
    [SerializeField, Tooltip("If enabled, the generator will use the prop bone values on this object rather than keeping the existing rider values")]
    private bool copyPropBoneValuesFromGenerator;

    /// <summary>
    /// Holds the live fbx instance between the steps of MakeNewRider; each step reads and changes
    /// it, so the steps only work after MakeNewRider has assigned it.
    /// </summary>
    private GameObject fbxToTurnIntoRider;

    /// <summary>
    /// Entry point, called on the generator itself rather than on a clone. With three riders
    /// listed, three full passes run, each on its own clone.
    /// </summary>
    public void CreateNewRiderPrefabs()
    {
        if (existingRidersToReplace.Count > 0)
        {
            foreach (var rider in existingRidersToReplace)
            {
                CreateNewRiderPrefab(rider);
            }
        }
        else
        {
            CreateNewRiderPrefab(null);
        }
    }

    /// <summary>
    /// Runs on a throwaway clone of the generator. Unity's Instantiate remaps references inside the
    /// cloned hierarchy, so the clone's originalRootSkeleton points at the clone's own skeleton.
    /// Reparenting it in TransferOverChildObjects then leaves the real generator intact.
    /// </summary>
    private void CreateNewRiderPrefab(RRRiderAttributes existingRiderToReplace)
    {
        if (!Application.isEditor)
        {
            PDLogger.LogError(this, "The rider generator does not function outside of the Editor.");
            return;
        }

        GameObject clone = Instantiate(this.gameObject);
        RiderGenerator_Create instance = clone.GetComponent<RiderGenerator_Create>();

        // The clone's MakeNewRider does the work, but the original generator object is passed as
        // the template, so physic materials are read from objects that were not reparented.
        GameObject newRider = instance.MakeNewRider(riderFbxToGiveComponents, this.gameObject);

        // A null result means validation failed (no fbx, or the fbx already has rider scripts);
        // only the clone needs removing.
        if (newRider == null)
        {
            DestroyImmediate(clone);
            return;
        }

        // CopyTopLevelComponents copied the generator's own scripts onto the new rider, so these
        // are removed before the rider itself is destroyed.
        DestroyImmediate(newRider.GetComponent<RiderGenerator_Create>());
        DestroyImmediate(newRider.GetComponent<RiderGenerator_CopySettings>());
        DestroyImmediate(newRider);
        DestroyImmediate(clone);
    }

    private GameObject CopyRiderAttributes(RRRiderAttributes existingRiderToReplace, GameObject newRiderObject)
    {
        return null;
    }

    /// <summary>
    /// Order matters. Layers and root components come first. Missing skeleton objects are moved
    /// into the fbx before CopyRemainingComponents rebuilds its name list. The remapping steps need
    /// every copied component in place, because copied fields still point at the generator's
    /// objects.
    /// </summary>
    private GameObject MakeNewRider(GameObject newRiderFBX, GameObject newRiderTemplate)
    {
        fbxToTurnIntoRider = newRiderFBX;

        if (fbxToTurnIntoRider == null)
        {
            PDLogger.LogWarning(this, "Your rider maker (blank canvas) prefab doesn't have an fbx assigned.");
            return null;
        }
        
        // An fbx that already carries RRRiderAttributes or RiderAnimScript is treated as an
        // existing rider and refused.
        if (fbxToTurnIntoRider.GetComponent<RRRiderAttributes>() != null || fbxToTurnIntoRider.GetComponent<RiderAnimScript>() != null)
        {
            PDLogger.Log(this, "You placed a rider gameobject that already has the RiderAttributes script or RiderAnimScript into the Rider Maker. The Rider Maker is for making NEW riders from .fbx files!");
            return null;
        }

        // Work on an instance so the source fbx asset itself is not modified
        fbxToTurnIntoRider = Instantiate(fbxToTurnIntoRider, transform.position, transform.rotation) as GameObject;

        // The steps below rely on fbxToTurnIntoRider now being the scene instance.
        GiveFbxObjectsAppropriateLayers();
        CopyTopLevelComponents();
        TransferOverChildObjects();
        CopyRemainingComponents();

        MakeAllComponentReferencesLocalToNewCharacter();
        MakeAllGameObjectReferencesLocalToNewCharacter();

        CopyOverPhysicalMaterialsOnAllCollidersOfOriginalGenerator(newRiderTemplate);

        return fbxToTurnIntoRider;
    }

    /// <summary>
    /// Copies layers by name. The fbx root always takes the generator's layer. Each generator
    /// transform, including the root itself, gives its layer to the first fbx transform of the same
    /// name. Example: generator "Hips" on a ragdoll layer sets the layer of fbx "Hips"; fbx objects
    /// with no namesake keep their own layer.
    /// </summary>
    private void GiveFbxObjectsAppropriateLayers()
    {
        fbxToTurnIntoRider.layer = gameObject.layer;
        // GetComponentsInChildren includes the object itself and inactive-skipping rules of Unity
        // apply, so this list starts with the generator root.
        Transform[] parents = gameObject.GetComponentsInChildren<Transform>();
        Transform[] children = fbxToTurnIntoRider.GetComponentsInChildren<Transform>();
        string[] childNames = new string[children.Length];
        for (int i = 0; i < children.Length; ++i)
        {
            childNames[i] = children[i].name;
        }

        for (int i = 0; i < parents.Length; ++i)
        {
            int indexInChildFbx = childNames.IndexOf(parents[i].name);
            if (indexInChildFbx != -1)
            {
                children[indexInChildFbx].gameObject.layer = parents[i].gameObject.layer;
            }
        }
    }

    /// <summary>
    /// Puts the generator root's components, apart from its Transform, onto the fbx root. The
    /// Animator is reused instead of added.
    /// </summary>
    private void CopyTopLevelComponents()
    {
        // name gets overwritten by the components we copy next, so we need to make a copy of his name prior...
        string copiedName = fbxToTurnIntoRider.name;

        // Copying settable properties includes Component.name, which renames the GameObject. For
        // example, an fbx instance "RiderA(Clone)" would take the generator clone's name, so it is
        // restored afterwards.
        CopyComponents(
            GetComponents<Component>(),
            fbxToTurnIntoRider,
            true);

        fbxToTurnIntoRider.name = copiedName;
    }

    /// <summary>
    /// Moves skeleton objects that have no namesake in the fbx under the fbx transform named like
    /// their current parent. Example: a skeleton "Hand_R/WeaponSocket" with no fbx "WeaponSocket"
    /// is reparented under fbx "Hand_R".
    /// </summary>
    private void TransferOverChildObjects()
    {
        Transform[] parents = originalRootSkeleton.GetComponentsInChildren<Transform>();
        Transform[] children = fbxToTurnIntoRider.GetComponentsInChildren<Transform>();
        // The name list is built once, before any move. A moved object's own children have a
        // parent name absent from the fbx, so they are not moved again; they travel with their
        // parent.
        string[] childNames = new string[children.Length];

        for (int i = 0; i < children.Length; ++i)
        {
            childNames[i] = children[i].name;
        }

        // Make sure the fbx includes all the same transforms; if it doesn't, then inherit them as all appropriate children to the appropriate transform parent
        for (int i = 0; i < parents.Length; ++i)
        {
            // The generator root is skipped; its components were handled at the top level.
            if (parents[i] == transform)
                continue;

            if (!childNames.Contains(parents[i].name))
            {
                // Lookup uses the parent's name. If no fbx transform has that name, the object
                // stays under the skeleton.
                int indexInChildFbx = childNames.IndexOf(parents[i].parent.name);
                if (indexInChildFbx != -1)
                {
                    // Setting parent keeps the world position, so the local offset is saved and
                    // reapplied relative to the new parent. Rotation is not restored.
                    Vector3 oldPos = parents[i].localPosition;
                    parents[i].parent = children[indexInChildFbx];
                    parents[i].localPosition = oldPos;
                }
            }
        }
    }

    /// <summary>
    /// Runs after TransferOverChildObjects. Objects moved there are no longer under
    /// originalRootSkeleton, so they are not visited here; only skeleton transforms with an fbx
    /// namesake copy their components.
    /// </summary>
    private void CopyRemainingComponents()
    {
        // loop over the definition and the new fbx's transform hierarchies in-sync
        // - for each match we make on same-name gameobjects in a hierarchy, we'll copy over all components
        Transform[] parents = originalRootSkeleton.GetComponentsInChildren<Transform>();
        // Rebuilt after the transfer, so it also lists the moved skeleton objects now inside the
        // fbx.
        Transform[] children = fbxToTurnIntoRider.GetComponentsInChildren<Transform>();
        string[] childNames = new string[children.Length];

        // collect fbx children's names in a string
        for (int i = 0; i < children.Length; ++i)
        {
            childNames[i] = children[i].name;
        }

        for (int i = 0; i < parents.Length; ++i)
        {
            if (parents[i] == transform)        // The generator's own components were already copied by CopyTopLevelComponents
                continue;

            // We also already took care of copying components from the definition's body object
            if (parents[i].name == "body")
                continue;

            // Passing false means an Animator found here is always added fresh rather than reused.
            int indexInChildFbx = childNames.IndexOf(parents[i].name);
            if (indexInChildFbx != -1)
            {
                CopyComponents(
                    parents[i].GetComponents<Component>(), 
                    children[indexInChildFbx].gameObject, 
                    false);
            }
        }
    }

    // Remap component references on the new character so they point at its own children instead of the generator's
    private void MakeAllComponentReferencesLocalToNewCharacter()
    {
        // GetFields and GetProperties without binding flags return only public members, so
        // non-public serialized fields keep whatever reference CopyComponents gave them.
        Transform[] children = fbxToTurnIntoRider.GetComponentsInChildren<Transform>();
        string[] childNames = new string[children.Length];
        for (int i = 0; i < children.Length; ++i)
        {
            childNames[i] = children[i].name;
        }

        // Includes components on the moved skeleton objects and the copied generator scripts.
        Component[] components = fbxToTurnIntoRider.GetComponentsInChildren<Component>();
        foreach (var outerComponent in components)
        {
            if (outerComponent == null)
                continue;

            // A reference is remapped when its object's name matches an fbx transform; the
            // replacement is the component of the field's type on that transform, and it is null
            // if that transform lacks one. Example: a Rigidbody field pointing at the generator's
            // "Spine" becomes fbx "Spine".GetComponent(Rigidbody).
            FieldInfo[] fields = outerComponent.GetType().GetFields();
            foreach (var field in fields)
            {
                Type type = field.FieldType;

                // IsSubclassOf excludes the type itself, so a field declared exactly as Component
                // is not remapped.
                if (type.IsSubclassOf(typeof(Component)) || type.IsSubclassOf(typeof(Behaviour)))
                {
                    Component component = field.GetValue(outerComponent) as Component;

                    if (component != null)
                    {
                        string oldComponentName = component.name;
                        int indexInChildFbx = childNames.IndexOf(oldComponentName);

                        // Corresponding child was found, so use that reference instead
                        if (indexInChildFbx != -1)
                        {
                            field.SetValue(outerComponent, children[indexInChildFbx].GetComponent(type));
                        }
                        else if (oldComponentName == this.name)
                        {
                            // A reference to the generator root, matched by this clone's name,
                            // maps to the fbx root.
                            field.SetValue(outerComponent, fbxToTurnIntoRider.GetComponent(type));
                        }
                    }
                }


                // Handle arrays specially; we need to map each element in the array, then modify the field reference (which copies by value, not reference)
                if (type.BaseType == typeof(System.Array))
                {
                    // Arrays are edited in place and stored back. Unlike single fields, elements
                    // have no fallback to the fbx root, and elements with no namesake keep the
                    // generator reference.
                    Array arrayValues = (Array)field.GetValue(outerComponent);

                    if (arrayValues.Length > 0)
                    {
                        Type elementType = arrayValues.GetType().GetElementType();

                        if (elementType.IsSubclassOf(typeof(Component)) || elementType.IsSubclassOf(typeof(Behaviour)))
                        {
                            for (int i = 0; i < arrayValues.Length; ++i)
                            {
                                if (arrayValues.GetValue(i) == null)
                                    continue;

                                string valueName = (arrayValues.GetValue(i) as Component).name;
                                int indexInChildFbx = childNames.IndexOf(valueName);

                                if (indexInChildFbx != -1)
                                {
                                    arrayValues.SetValue(children[indexInChildFbx].GetComponent(elementType), i);
                                }
                            }

                            field.SetValue(outerComponent, arrayValues);
                        }

                    }
                }
                else if (type == typeof(RagdollBones))
                {
                    // GetValue returns the RagdollBones value as an object. Bones are rewritten on
                    // that object and then stored back with field.SetValue, which is what keeps
                    // the change if RagdollBones is a value type.
                    object ragdoll = field.GetValue(outerComponent);
                    foreach (var field2 in type.GetFields())
                    {
                        Transform bone = field2.GetValue(ragdoll) as Transform;

                        if (bone != null)
                        {
                            string oldBoneName = bone.name;
                            int indexInChildFbx = childNames.IndexOf(oldBoneName);

                            if (indexInChildFbx != -1)
                            {
                                field2.SetValue(ragdoll, children[indexInChildFbx]);
                            }
                            else if (oldBoneName == this.name)
                            {
                                field2.SetValue(ragdoll, fbxToTurnIntoRider.transform);
                            }
                        }
                    }

                    field.SetValue(outerComponent, ragdoll);
                }
            }

            // Properties only cover types deriving from Component. Read-only ones are left
            // unchanged when a namesake child is found.
            PropertyInfo[] properties = outerComponent.GetType().GetProperties();
            foreach (var property in properties)
            {
                Type type = property.PropertyType;

                if (type.IsSubclassOf(typeof(Component)))
                {
                    Component component = property.GetValue(outerComponent, null) as Component;

                    if (component != null)
                    {
                        string oldComponentName = component.name;
                        int indexInChildFbx = childNames.IndexOf(oldComponentName);

                        if (indexInChildFbx != -1)
                        {
                            if (property.GetSetMethod() != null)
                            {
                                property.SetValue(outerComponent, children[indexInChildFbx].GetComponent(type), null);
                            }
                        }
                        else if (oldComponentName == this.name)
                        {
                            property.SetValue(outerComponent, gameObject.GetComponent(type), null);
                        }
                    }
                }
            }
        }
    }

    // Same as MakeAllComponentReferencesLocalToNewCharacter, but tailored specifically to gameObjects instead
    private void MakeAllGameObjectReferencesLocalToNewCharacter()
    {
        // Same name-matching rules as the component pass, applied to public GameObject fields,
        // GameObject arrays and GameObject properties.
        Transform[] children = fbxToTurnIntoRider.GetComponentsInChildren<Transform>();
        string[] childNames = new string[children.Length];
        for (int i = 0; i < children.Length; ++i)
        {
            childNames[i] = children[i].name;
        }

        Component[] components = fbxToTurnIntoRider.GetComponentsInChildren<Component>();
        foreach (var outerComponent in components)
        {
            // GetComponentsInChildren can return null entries, such as a component whose script is
            // missing; they are logged and skipped.
            if (outerComponent == null)
            {
                PDLogger.Log("Component in one of our rider generator's children is null!");
                continue;
            }

            FieldInfo[] fields = outerComponent.GetType().GetFields();
            PropertyInfo[] properties = outerComponent.GetType().GetProperties();

            foreach (var field in fields)
            {
                Type type = field.FieldType;

                // If the field type is itself a gameObject, rather than a component
                if (type == typeof(GameObject))
                {
                    if (field.GetValue(outerComponent) as GameObject != null)
                    {
                        string oldComponentName = (field.GetValue(outerComponent) as GameObject).name;
                        int indexInChildFbx = childNames.IndexOf(oldComponentName);

                        // Corresponding child was found, so use that reference instead
                        if (indexInChildFbx != -1)
                        {
                            field.SetValue(outerComponent, children[indexInChildFbx].gameObject);
                        }
                        else if (oldComponentName == this.name)
                        {
                            field.SetValue(outerComponent, fbxToTurnIntoRider.gameObject);
                        }
                    }
                }

                // A GameObject field is never an array, so this check only applies to other field
                // types. Array elements with no namesake keep their old object.
                if (type.BaseType == typeof(System.Array))
                {
                    Array arrayValues = (Array)field.GetValue(outerComponent);

                    if (arrayValues.Length > 0)
                    {
                        Type elementType = arrayValues.GetType().GetElementType();

                        // If the array element is a gameObject
                        if (elementType == typeof(GameObject))
                        {
                            for (int i = 0; i < arrayValues.Length; ++i)
                            {
                                if (arrayValues.GetValue(i) == null)
                                    continue;

                                string valueName = (arrayValues.GetValue(i) as GameObject).name;
                                int indexInChildFbx = childNames.IndexOf(valueName);

                                // Corresponding child was found, so use that reference instead
                                if (indexInChildFbx != -1)
                                {
                                    arrayValues.SetValue(children[indexInChildFbx].gameObject, i);
                                }
                            }

                            field.SetValue(outerComponent, arrayValues);
                        }
                    }
                }
            }

            foreach (var property in properties)
            {
                Type type = property.PropertyType;

                if (type == typeof(GameObject))
                {
                    if (property.GetValue(outerComponent, null) as GameObject != null)
                    {
                        string oldComponentName = (property.GetValue(outerComponent, null) as GameObject).name;
                        int indexInChildFbx = childNames.IndexOf(oldComponentName);

                        if (indexInChildFbx != -1)
                        {
                            if (property.GetSetMethod() != null)
                            {
                                property.SetValue(outerComponent, children[indexInChildFbx].gameObject, null);
                            }
                        }
                        else if (oldComponentName == this.name)
                        {
                            property.SetValue(outerComponent, gameObject, null);
                        }
                    }
                }
                
            }
        }
    }

    // Make sure the new character has the same physic materials on its colliders as the matching objects of the original generator
    private void CopyOverPhysicalMaterialsOnAllCollidersOfOriginalGenerator(GameObject srcParentGameObject)
    {
        // Runs last, over every name pair between the fbx and the template, so the cost is the
        // product of both hierarchy sizes. When names repeat, the last matching template object's
        // material wins.
        Transform[] childTransforms = fbxToTurnIntoRider.GetComponentsInChildren<Transform>();
        Transform[] parentTransforms = srcParentGameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < childTransforms.Length; ++i)
        {
            for (int j = 0; j < parentTransforms.Length; ++j)
            {
                if (childTransforms[i].gameObject.name == parentTransforms[j].gameObject.name)
                {
                    Collider childColl = childTransforms[i].GetComponent<Collider>();
                    Collider parentColl = parentTransforms[j].GetComponent<Collider>();

                    // Only the first Collider on each object is compared; objects without a
                    // collider on either side are skipped.
                    if (childColl != null && parentColl != null)
                    {
                        childColl.sharedMaterial = parentColl.sharedMaterial;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds one component per source component and copies its public fields and settable properties
    /// by value. Reference fields still point at the source hierarchy afterwards, which is why the
    /// two remap passes run later.
    /// </summary>
    private void CopyComponents(Component[] srcComponents, GameObject dstGameObject, bool topLevel)
    {
        for (int k = 0; k < srcComponents.Length; ++k)
        {
            // copy all the fields in match components
            Type type = srcComponents[k].GetType();

            // We don't want to copy the transform, that would override our position...
            if (type == typeof(Transform))
                continue;

            Component targCom;
            // The top-level Animator is reused if it already exists
            if (topLevel && type == typeof(Animator))
            {
                targCom = dstGameObject.GetOrAddComponent<Animator>();
            }
            else
            {
                targCom = dstGameObject.AddComponent(type);
            }

            FieldInfo[] srcFields = type.GetFields();
            foreach (var field in srcFields)
            {
                // Each public field, including inherited ones, is set on the new component.
                field.SetValue(targCom, field.GetValue(srcComponents[k]));
            }

            // copy some variables that are properties; e.g. AvatarRoot in Animator
            PropertyInfo[] srcProperties = type.GetProperties();
            // Only properties with a public setter are copied. Getter-only properties such as
            // computed values are ignored.
            foreach (var property in srcProperties)
            {
                if (property.GetSetMethod() != null)
                {
                    Animator animator = srcComponents[k] as Animator;
                    // For an Animator source, playback mode is started before each property read.
                    if (animator != null)
                    {
                        animator.StartPlayback();
                    }

                    object value = property.GetValue(srcComponents[k], null);
                    property.SetValue(targCom, value, null);
                }
            }
        }
    }
}

/// <summary>
/// IK look-at driver. Weight ramps from 0 to 1 over rampTimeInSec, holds for the active time, then
/// ramps back. A look of 3 s with a 0.5 s ramp lasts about 4 s in total.
/// </summary>
public class RiderLookAtScript : MonoBehaviour
{
    #region Public / Inspector

    [SerializeField, Tooltip("While rendering during play mode or the editor, this will be the target that the rider looks at.")]
    private Transform debugTarget;

    //we want to keep it smooth when the rider starts or stops looking at something
    [SerializeField]
    private float rampTimeInSec = 0.5f;
    [SerializeField]
    private float lookAtTimeInSec = 3f;

    /// <summary>
    /// Compared against Random.value, so 1 always passes and values at or below 0 almost never do.
    /// </summary>
    [SerializeField]
    private float aggroLookAtChance = 1;
    [SerializeField]
    private float passedActorLookAtChance = 1;

    /// <summary>
    /// Added to the target's world Y before aiming, so the rider looks above the target's pivot,
    /// for example at head height.
    /// </summary>
    [SerializeField]
    private float targetYOffset = 1;

    #endregion

    #region Private

    private enum States
    {
        Inactive,
        RampUp,
        Active,
        RampDown
    }

    private Animator animator;
    private Transform myTransform;
    private Transform lookTarget;

    /// <summary>
    /// activeTime is the Active duration for the current look. timer counts seconds in the current
    /// state, and timeLimit is that state's duration. Both are reset by StartState.
    /// </summary>
    private float activeTime;
    private float timer;
    private float timeLimit;
    private States currentState;

    #endregion

    /// <summary>
    /// Every state change goes through here so that timer and timeLimit are reset for the new
    /// state.
    /// </summary>
    private void GotoState(States state)
    {
        currentState = state;
        StartState();
    }

    private void StartState()
    {
        timer = 0;
        switch (currentState)
        {
            // Entering Inactive clears the target, which ends UpdateLookAt calls from
            // OnAnimatorIK.
            case States.Inactive:
                animator.SetLookAtWeight(0);
                lookTarget = null;
                break;
            case States.RampUp:
                timeLimit = rampTimeInSec;
                break;
            case States.Active:
                timeLimit = activeTime;
                break;
            case States.RampDown:
                timeLimit = rampTimeInSec;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called once per IK pass while a target is set and the state is not Inactive; lookTarget must
    /// be non-null here.
    /// </summary>
    private void UpdateLookAt()
    {
        float weight = 0;

        switch (currentState)
        {
            case States.Inactive:
                weight = 0;
                break;
            case States.RampUp:
                // Example: with rampTimeInSec 0.5 and timer 0.25, the weight is 0.5. Lerp clamps,
                // so a timer past the limit gives 1.
                weight = Mathf.Lerp(0, 1, timer / timeLimit);
                break;
            case States.Active:
                weight = 1;
                break;
            case States.RampDown:
                weight = Mathf.Lerp(1, 0, timer / timeLimit);
                break;
            default:
                break;
        }

        // Get the target's position in "myTransform local" space so we can limit behind-the-back rotation...
        Vector3 localTargetPos = myTransform.InverseTransformPoint(lookTarget.position + new Vector3(0, targetYOffset, 0));
        // Example: a local target (0.2, 1, -3) directly behind has |x| < 0.5, so z becomes 1 and
        // the head aims forward. A target at (2, 1, -3) off to the side gets z 0, so it is aimed
        // at from the side instead of behind.
        localTargetPos.z = Mathf.Max(localTargetPos.z, (Mathf.Abs(localTargetPos.x) < 0.5f ? 1 : 0));
        // then convert back to world space, which is the parameter format that SetLookAtPosition expects
        Vector3 worldTargetPos = myTransform.TransformPoint(localTargetPos);

        animator.SetLookAtPosition(worldTargetPos);
        animator.SetLookAtWeight(weight);
        // The timer advances after the weight is applied, so the first frame of a ramp uses weight
        // 0.
        timer += Time.deltaTime;

        // When the timer reaches the limit, the state moves on. Inactive never advances on its
        // own.
        if (timer >= timeLimit)
        {
            switch (currentState)
            {
                case States.Inactive:
                    break;
                case States.RampUp:
                    GotoState(States.Active);
                    break;
                case States.Active:
                    GotoState(States.RampDown);
                    break;
                case States.RampDown:
                    // reset target so anyone can call it again
                    GotoState(States.Inactive);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Accepts only a player actor other than this rider, and only while no look is running.
    /// LookAtThisForXSec itself does no such check and can interrupt.
    /// </summary>
    private bool IsNewLookAtTargetValid(RRActor actor)
    {
        // Player viewer check
        if (actor == null || actor.RiderLookAtScript == this || !actor.IsPlayer)
        {
            return false;
        }

        // we don't want to interrupt an existing lookat
        if (currentState != States.Inactive)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Caches the Animator used by every IK call and subscribes to the static aggro event, which
    /// would keep this object referenced if OnDisable did not unsubscribe.
    /// </summary>
    private void OnEnable()
    {
        animator = GetComponent<Animator>();
        myTransform = transform;

        AggroTrigger.EnemyActorNearby_Event += AggroTriggered;
        lookTarget = null;
        timer = 0;
    }

    private void OnDisable()
    {
        animator = null;
        myTransform = null;

        AggroTrigger.EnemyActorNearby_Event -= AggroTriggered;
        lookTarget = null;
    }

    /// <summary>
    /// Unity calls this during the IK pass, which is where look-at position and weight must be set.
    /// </summary>
    private void OnAnimatorIK(int layerIndex)
    {
        // A debug target restarts the look whenever the state is Inactive.
        if (debugTarget != null && currentState == States.Inactive)
        {
            lookTarget = debugTarget;
            // float.MaxValue keeps the Active state from ever timing out, so the debug look holds
            // until the debug target is cleared and the state changes.
            activeTime = float.MaxValue;
            GotoState(States.RampUp);
        }

        if (lookTarget != null && currentState != States.Inactive)
        {
            UpdateLookAt();
        }
    }

    #region Event Listeners

    private void AggroTriggered(RRActor actor)
    {
        // The validity check runs first, so Random.value is only drawn for acceptable actors.
        if (IsNewLookAtTargetValid(actor) && UnityEngine.Random.value <= aggroLookAtChance)
            LookAtThisForXSec(actor.RiderAnim.transform, lookAtTimeInSec);
    }

    private void PassedActorInRace(RRActor actor)
    {
        if (IsNewLookAtTargetValid(actor) && UnityEngine.Random.value <= passedActorLookAtChance)
            LookAtThisForXSec(actor.RiderAnim.transform, lookAtTimeInSec);
    }

    #endregion

    /// <summary>
    /// Applies lookat on the rider for a limited amount of time
    /// </summary>
    /// <param name="target"></param>
    /// <param name="time">simulated look at time + 2 * rampTime (realworld)</param>
    public void LookAtThisForXSec(Transform target, float time)
    {
        // Replaces any current target and restarts from RampUp with the timer at 0. Calling this
        // mid-look restarts the ramp at weight 0.
        lookTarget = target;
        activeTime = time;

        GotoState(States.RampUp);
    }
}
