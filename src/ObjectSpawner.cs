/*
 * A scene-wide singleton that holds prefab references and spawns effects such as image and text
 * particles, XP bubbles and happy or sad markers. Other code reaches it through
 * Singleton<ObjectSpawner>.Instance, either to spawn something directly or to fetch a prefab and
 * instantiate it itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectSpawner : Singleton<ObjectSpawner>
{
    public GameObject particlePrefab;
    public GameObject textParticlePrefab;
    public GameObject happyParticle;
    public GameObject sadParticale;
    public GameObject platePrefab;
    public GameObject beer;
    public GameObject XpBubble;
    public GameObject LockUI;
    public GameObject CleanDishes;
    public GameObject floorPoop;
    public GameObject WineGlass;
    public GameObject NoPath;

    public void SpawnUIParticle(Texture image, Vector3 position)
    {
        // The prefab must contain a RawImage among its children, and the first one found receives
        // the texture.
        RawImage rawImageInstance = GameObject.Instantiate(particlePrefab, position, Quaternion.identity).GetComponentInChildren<RawImage>();
        rawImageInstance.texture = image;
    }

    public GameObject GetPlatePrefab()
    {
        return platePrefab;
    }

    public GameObject GetBeerPrefab()
    {
        return beer;
    }

    public GameObject GetWineGlassPrefab()
    {
        return WineGlass;
    }

    public void SpawnXp(Vector3 position)
    {
        GameObject.Instantiate(XpBubble, position, Quaternion.identity);
    }

    //spawn text with image

    public void SpawnUIParticle(Texture image, string text, Vector3 position)
    {
        GameObject gameObjectInstance = GameObject.Instantiate(textParticlePrefab, position, Quaternion.identity);
        RawImage rawImageInstance = gameObjectInstance.GetComponentInChildren<RawImage>();
        // As with the image-only version, the first RawImage and Text under the new instance
        // receive the image and the text.
        Text textInstance = gameObjectInstance.GetComponentInChildren<Text>();
        rawImageInstance.texture = image;
        textInstance.text = text;
    }

    public void SpawnHappynessParticle(float deltaHappyness, Vector3 position)
    {
        // Mathf.Sign returns 1 for zero, so a change of exactly 0 shows the happy particle.
        if(Mathf.Sign(deltaHappyness) > 0)
        {
            GameObject.Instantiate(happyParticle, position, Quaternion.identity);    
        }

        else
        {
            GameObject.Instantiate(sadParticale, position, Quaternion.identity);
        }
    }
}
