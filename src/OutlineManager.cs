/*
 * Builds per-frame selection highlights for the camera it sits on and can composite a day-night
 * pass. Other code queues objects through AddOutlineObject and AddColorObject, and GetObjects adds
 * the hovered guest, the selected object and a valid order target. OnPreRender rebuilds a command
 * buffer that draws these into temporary targets and blits the outline result, then clears both
 * queues, so objects must be re-added every frame. OnRenderImage blits through the composite
 * material and, with the cycle on, blends the environment and mask cameras' textures, replacing
 * them each frame.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;

public class OutlineManager : MonoBehaviour
{
    Camera cam;
    List<Renderer> outlineObjects = new List<Renderer>();
    List<Renderable> selectedObjects = new List<Renderable>();
    List<Mesh> oldObjects = new List<Mesh>();
    List<Mesh> bakedObjects = new List<Mesh>();

    public Material selectedObjectMaterial;
    public Material prePass;
    public Material outline;
    public Material compositeMaterial;

    public Camera enviCam;
    public Camera maskCam;

    [Range(0.0f,1.0f)]
    public float nightness;
    public Material addMaterial; 

    public RenderTexture Scene;  
    public RenderTexture Envoirement;  
    public RenderTexture Mask;  
    public Material CombiMaterial;
    public Material RemoveBuilding; 
    public Material depthTest; 
    public bool daynightcycle;
    bool createdTextures;

    CommandBuffer commandBuffer;
    /// <summary>
    /// Property IDs that name the temporary render targets the command buffer allocates and
    /// releases each frame.
    /// </summary>
    int textureId = Shader.PropertyToID("_RenderTex");
    int selectedObjectID = Shader.PropertyToID("_SelectedTex");
    int temp = Shader.PropertyToID("_TEMP");
    int deptTex = Shader.PropertyToID("_deptTex");
    public int antiAliasing;
    public bool hideOutlines;

    public static OutlineManager instance;

    void Awake()
    {
        //Initialize singleton
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A second instance removes its GameObject, and the first keeps the static reference.
            Destroy(gameObject);
        }

        commandBuffer = new CommandBuffer();
        commandBuffer.name = "Selection and outline buffer";
        cam = GetComponent<Camera>();
        // Queued at BeforeImageEffects, the buffer runs before this camera's OnRenderImage blits.
        cam.AddCommandBuffer(CameraEvent.BeforeImageEffects, commandBuffer);
    }

    void Start()
    {       
    }

    public void AddOutlineObject(GameObject gameObject)
    {
        // Active child renderers are queued for this frame only, and repeated calls queue the same
        // renderers again.
        outlineObjects.AddRange(gameObject.GetComponentsInChildren<Renderer>());
    }

    public void AddColorObject(GameObject gameObject, Color color)
    {
        // Destroyed objects and hidden outlines add nothing, so no meshes are baked for them.
        if (gameObject == null || hideOutlines)
            return;

        Renderable result = new Renderable();
        Renderer[] r = gameObject.GetComponentsInChildren<Renderer>();
        result.meshes = new Mesh[r.Length];
        result.transforms = new Matrix4x4[r.Length];

        for (int i = 0; i < r.Length; i++)
        {
            // A skinned mesh is baked into a new Mesh that holds its current pose, and the mesh is
            // tracked in bakedObjects so OnPreRender can destroy it later.
            if (r[i].GetType() == typeof(SkinnedMeshRenderer))
            {              
                Mesh tempMesh = new Mesh();
                bakedObjects.Add(tempMesh);
                Transform t = ((SkinnedMeshRenderer)r[i]).transform;
                
                ((SkinnedMeshRenderer)r[i]).BakeMesh(tempMesh);
                result.meshes[i] = tempMesh;
                // This is the world matrix with the lossy scale divided out, so position and
                // rotation stay; e.g. a lossyScale of (2,2,2) becomes scale 1.
                result.transforms[i] = t.localToWorldMatrix * Matrix4x4.Scale(t.lossyScale).inverse;
            }
            else if (r[i].gameObject.GetComponent<MeshFilter>())
            {
                result.meshes[i] = r[i].gameObject.GetComponent<MeshFilter>().mesh;
                result.transforms[i] = r[i].localToWorldMatrix;
            }
        }
        // A renderer that is neither skinned nor has a MeshFilter leaves a null slot, which
        // RenderColorObjects skips.
        result.color = color;
        selectedObjects.Add(result);
    }

    void RenderOutlineObjects()
    {
        if (outlineObjects == null)
        {
            return;
        }

        for (int i = 0; i < outlineObjects.Count; i++)
        {
            if (outlineObjects[i] == null) {
                continue;
            }

            // One draw is made per material slot, so each submesh of a multi-material renderer is
            // written with prePass.
            for (int j = 0; j < outlineObjects[i].sharedMaterials.Length; j++)
            {               
                commandBuffer.DrawRenderer(outlineObjects[i], prePass, j);
            }
        }
    }

    void RenderColorObjects()
    {
        if (selectedObjects == null)
        {
            return;
        }

        for (int i = 0; i < selectedObjects.Count; i++)
        {
            for (int j = 0; j < selectedObjects[i].meshes.Length; j++)
            {
                if (selectedObjects[i].meshes[j] == null)
                {
                    continue;
                }

                // The property block carries the tint per mesh, so the shared
                // selectedObjectMaterial is not changed.
                MaterialPropertyBlock b = new MaterialPropertyBlock();
                b.SetColor("_Color", selectedObjects[i].color);

                for (int k = 0; k < selectedObjects[i].meshes[j].subMeshCount; k++)
                {
                    // Every submesh is drawn with shader pass 0 of selectedObjectMaterial.
                    commandBuffer.DrawMesh(selectedObjects[i].meshes[j], selectedObjects[i].transforms[j], selectedObjectMaterial, k, 0, b);
                }
            }
        }
    }

    void GetObjects()
    {
        // A hovered guest gets a faint white tint with alpha 0.1.
        if (MouseInput.IsInteractable() != InteractableType.None && MouseInput.IsInteractable() == InteractableType.Guest)
        {
            AddColorObject(MouseInput.GetObject(), new Color(1, 1, 1, 0.1f));
        }

        if (Singleton<MouseInput>.Instance.selectedObject != null)
            outlineObjects.AddRange(Singleton<MouseInput>.Instance.selectedObject.GetComponentsInChildren<Renderer>());

        // While a waiter is selected, the object under the mouse is tinted red when its order
        // passes TestOrder for that waiter.
        if (Singleton<WaiterManager>.Instance.currentSelected != null)
        {
            Order order = Singleton<MouseInput>.Instance.GetOrder();
            if (order != null && order.TestOrder(Singleton<WaiterManager>.Instance.currentSelected))
            {
                AddColorObject(MouseInput.GetObject(), Color.red);
            }
        }
    }


    void OnPreRender()
    {
        // Gathering runs first, so this frame's baked meshes are in bakedObjects before they are
        // moved to oldObjects below.
        GetObjects();
        //Destroy objects that were backed.
        if (oldObjects != null)
        {
            for (int i = 0; i < oldObjects.Count; i++)
            {
                Destroy(oldObjects[i]);
            }
            oldObjects.Clear();
        }
        // This frame's baked meshes are drawn by the buffer below and destroyed next frame.
        oldObjects.AddRange(bakedObjects);
        bakedObjects.Clear();

        // The buffer is rebuilt from scratch each frame, so the previous frame's commands are
        // dropped.
        commandBuffer.Clear();

        GetTemporaryRTCommandBufferAntiAliasing(temp, Screen.width, Screen.height, 0, FilterMode.Bilinear, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);


        // Outline renderers are drawn into the cleared, transparent temp target, which is then
        // blitted through the outline material.
        commandBuffer.SetRenderTarget(temp);
        commandBuffer.ClearRenderTarget(true, true, Color.clear);

        RenderOutlineObjects();

        GetTemporaryRTCommandBufferAntiAliasing(selectedObjectID, Screen.width, Screen.height, 32, FilterMode.Bilinear, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        commandBuffer.SetRenderTarget(selectedObjectID);
        commandBuffer.ClearRenderTarget(true, true, Color.clear);
        RenderColorObjects();

        commandBuffer.GetTemporaryRT(deptTex, Screen.width, Screen.height, 32, FilterMode.Bilinear, RenderTextureFormat.Depth, RenderTextureReadWrite.Default);
        commandBuffer.SetRenderTarget(deptTex);
        commandBuffer.ClearRenderTarget(true, true, Color.clear);
        RenderColorObjects();



        GetTemporaryRTCommandBufferAntiAliasing(textureId, Screen.width, Screen.height, 0, FilterMode.Bilinear, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        // The outline material turns temp into textureId, and all four targets are released at the
        // end of the buffer.
        commandBuffer.Blit(temp, textureId, outline);

        commandBuffer.ReleaseTemporaryRT(deptTex);

        commandBuffer.ReleaseTemporaryRT(selectedObjectID);

        commandBuffer.ReleaseTemporaryRT(temp);
        commandBuffer.ReleaseTemporaryRT(textureId);

        selectedObjects.Clear();
        outlineObjects.Clear();
    }

    void OnPostRender()
    {
    }
    void GetTemporaryRTCommandBufferAntiAliasing(int nameId, int width, int height, int depthBuffer, FilterMode filterMode, RenderTextureFormat renderTextureFormat, RenderTextureReadWrite readWrite)
    {
        // With anti-aliasing off, the overload without a sample count is used; otherwise the
        // quality setting's MSAA count, e.g. 4, is passed.
        if (QualitySettings.antiAliasing == 0)
        {
            commandBuffer.GetTemporaryRT(nameId, width, height, depthBuffer, filterMode, renderTextureFormat, readWrite);
            return;
        }
        commandBuffer.GetTemporaryRT(nameId, width, height, depthBuffer, filterMode, renderTextureFormat, readWrite, QualitySettings.antiAliasing);
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The composite blit always runs; with the cycle on, the blits below write to destination
        // again.
        Graphics.Blit(source, destination, compositeMaterial);

        // New render textures are created every frame and the old Envoirement and Mask released
        // (and destroyed once made here), so cameras must be retargeted each time.
        if (daynightcycle)
        {
            RenderTexture test = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.Default);
            test.Create();

            RenderTexture temp = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.Default);
            temp.Create();

            // The environment texture passes through RemoveBuilding into test, and addMaterial
            // then reads test as _Dest.
            Graphics.Blit(Envoirement, test, RemoveBuilding);

            addMaterial.SetTexture("_Dest", test);

            // Scene colour goes through CombiMaterial into temp, and then temp goes through
            // addMaterial into destination.
            Graphics.Blit(source, temp, CombiMaterial);
            Graphics.Blit(temp, destination, addMaterial);

            // Both scratch textures are created and destroyed within this call.
            Destroy(test);
            Destroy(temp);
            Mask.Release();
            Envoirement.Release();
            // The textures made here on an earlier frame are destroyed; the inspector's own are
            // only released.
            if (createdTextures)
            {
                Destroy(Mask);
                Destroy(Envoirement);
            }
            createdTextures = true;

            // A fresh screen-sized target becomes Envoirement, so the current Screen size is
            // picked up on every frame.
            RenderTexture moennLight = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.Default);
            moennLight.Create();
            Envoirement = moennLight;


            enviCam.targetTexture = moennLight;
            enviCam.depthTextureMode = DepthTextureMode.Depth;

            enviCam.targetTexture = moennLight;
            enviCam.SetTargetBuffers(moennLight.colorBuffer, moennLight.depthBuffer);

            RenderTexture mask = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.Default);
            mask.Create();
            Mask = mask;
            // The mask camera writes its colour to mask but shares the new environment texture's
            // depth buffer.
            maskCam.SetTargetBuffers(mask.colorBuffer, Envoirement.depthBuffer);
        }
    }
}
