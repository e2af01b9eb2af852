/*
 * Dresses a skinned character. It picks hair, an optional head accessory and colours, and
 * instantiates shirt, pants and shoes prefabs. Their skinned renderers are rebound by bone name to
 * the character's own skeleton so they deform with it. Init does all of this. Start calls Init
 * only for staff, and also hands the anus reference to a parent Guest. Renderers that are kept in
 * clothingRenderers have their materials destroyed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Clothing : MonoBehaviour
{
    private List<Renderer> clothingRenderers = new List<Renderer>();
    private Dictionary<string, Transform> boneMap = new Dictionary<string, Transform>();

    public Color[] shirtColors, pantsColors, hairColors;
    public Color shoesColor;
    public GameObject[] hair;
    public GameObject[] headAccesories;
    public GameObject shirt, pants, pantsObject, shoes;
    public int hairstyleIndex;
    SkinnedMeshRenderer characterRenderer;
    Transform head;
    public Transform headBone { get; private set; }

    static int lastHairstyleIndex;
    public bool staff;

    public Transform armature;
    public Anus anus;
    public Vector3 headOffset;

    void Start()
    {
        if (GetComponentInParent<Guest>())
            GetComponentInParent<Guest>().anus = anus;
        if (staff)
            Init(Gender.Men);
        Singleton<ObjectManager>.Instance.MoveObjectToLayer(gameObject);
    }

    public void Init(Gender gender)
    {
        headBone = GetHeadBone();

        characterRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        // Bones are keyed by GameObject name, so if two bones share a name, the later one wins.
        foreach (Transform bone in characterRenderer.bones)
        {
            boneMap[bone.gameObject.name] = bone;
        }

        if (hair.Length > 0)
        {
            GameObject hairInstance = InstantiateHeadParentedObject(hair[GetHairsyleIndex()]);
            if (hairColors.Length > 0 && hairInstance != null)
            {
                hairInstance.GetComponentInChildren<Renderer>().materials[0].color =
                    hairColors[Random.Range(0, hairColors.Length)];
                clothingRenderers.Add(hairInstance.GetComponentInChildren<Renderer>());
            }
        }

        // Integer Random.Range(0, 3) yields 0, 1 or 2, and only 2 passes, so about one character
        // in three gets an accessory.
        if (headAccesories.Length > 0 && Random.Range(0, 3) > 1)
        {
            InstantiateHeadParentedObject(headAccesories[Random.Range(0, headAccesories.Length)]);
        }

        if (shirt != null)
            EquipClothing(shirt);
        if (pants != null)
            EquipClothing(pants);
        if (shoes != null)
            EquipClothing(shoes);
    }

    /// <summary>
    /// Staff take hairstyles in turn through a static counter shared by all instances; everyone
    /// else gets a random one. With three hairstyles, successive staff get 1, 2, 0, 1 and so on.
    /// </summary>
    private int GetHairsyleIndex()
    {
        if (GetComponent<StaffMember>() != null)
        {
            hairstyleIndex = lastHairstyleIndex + 1;
            if (hairstyleIndex > hair.Length - 1)
                hairstyleIndex = 0;
            lastHairstyleIndex = hairstyleIndex;
            return hairstyleIndex;
        }
        return Random.Range(0, hair.Length);
    }

    private void EquipClothing(GameObject clothing)
    {
        GameObject go = Instantiate(clothing, transform.position, transform.rotation, transform);
        SkinnedMeshRenderer renderer = go.GetComponentInChildren<SkinnedMeshRenderer>();
        renderer.receiveShadows = false;
        clothingRenderers.Add(renderer);

        // The colour is chosen by comparing the prefab reference with the shirt, pants and shoes
        // fields. pantsObject is set only when pantsColors is not empty.
        if (clothing == shirt && shirtColors.Length > 0)
            renderer.materials[0].color = shirtColors[Random.Range(0, shirtColors.Length)];
        if (clothing == pants && pantsColors.Length > 0)
        {
            renderer.materials[0].color = pantsColors[Random.Range(0, pantsColors.Length)];
            pantsObject = go;
        }
        if (clothing == shoes)
            renderer.materials[0].color = shoesColor;

        // Each bone of the clothing mesh is replaced by the character bone with the same name, so
        // the garment follows the character's skeleton instead of its own copy.
        Transform[] boneBuffer = new Transform[renderer.bones.Length];
        for (int boneIdx = 0; boneIdx < renderer.bones.Length; boneIdx++)
        {
            GameObject bone = renderer.bones[boneIdx].gameObject;

            if (!boneMap.TryGetValue(bone.name, out boneBuffer[boneIdx]))
            {
                // An unmatched bone's slot stays null; the later ones are still mapped.
                continue;
            }
        }
        renderer.bones = boneBuffer;
    }

    /// <summary>
    /// The object is first placed under the armature with a reset local pose plus headOffset, then
    /// moved to the head bone. SetParent keeps the world pose by default, so the offset is measured
    /// in armature space.
    /// </summary>
    public GameObject InstantiateHeadParentedObject(GameObject gameObject)
    {
        GameObject instance = Instantiate(gameObject, armature.position, armature.rotation, armature);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero + headOffset;
        instance.transform.localRotation = Quaternion.identity;
        instance.transform.SetParent(GetHeadBone());
        return instance;
    }

    /// <summary>
    /// Tries three rig naming layouts in order and returns null if none matches.
    /// </summary>
    private Transform GetHeadBone()
    {
        Transform boneBuffer = armature.Find("Hips/Spine/Chest/UpperChest/Neck/Head");
        if (boneBuffer == null) boneBuffer = armature.Find("def-hips/def-spine/def-chest/def-neck/def-head");
        if (boneBuffer == null) boneBuffer = armature.Find("Hips/Spine/Chest/Neck/Head");
        return boneBuffer;
    }

    private void OnDestroy()
    {
        // Destroy materials instantiated by this component
        for (int i = 0; i < clothingRenderers.Count; i++)
        {
            // Reading Renderer.materials gives per-renderer material instances, so they are
            // destroyed together with the character.
            for (int j = clothingRenderers[i].materials.Length - 1; j >= 0; j--)
            {
                Destroy(clothingRenderers[i].materials[j]);
            }
        }
    }
}
