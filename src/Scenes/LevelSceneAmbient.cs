using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's ambient life around the restaurant: a mill, a gramophone, a pond with a fish, two
/// cows and a farmer at the far corner of the grid; the frame limiter; the HUD fading in; and the
/// controls panel that closes itself.
/// </summary>
public static partial class LevelScene
{
    static void BuildAmbient()
    {
        Root("FrameLimiter").AddComponent<FrameLimiter>();

        GameObject ambient = Root("Ambient");
        ambient.transform.position = new Vector3(11, 0, 11);

        Mill mill = Child(ambient.transform, "Mill").AddComponent<Mill>();
        mill.RotateSpeed = 30;

        GameObject gramophoneObject = Child(ambient.transform, "Grahmophone");
        gramophoneObject.AddComponent<AudioSource>().enabled = false;
        Grahmophone grahmophone = gramophoneObject.AddComponent<Grahmophone>();
        grahmophone.krank = Child(gramophoneObject.transform, "Krank").transform;
        grahmophone.plate = Child(gramophoneObject.transform, "Plate").transform;
        grahmophone.krankSpeed = 90;
        grahmophone.plateSpeed = 180;

        // Fish swims about its start inside the box, its model turned back against the pond's turn.
        GameObject pond = Child(ambient.transform, "Pond");
        GameObject fishObject = Child(pond.transform, "Fish");
        Fish fish = fishObject.AddComponent<Fish>();
        fish.box = new Vector3(2, 0.5f, 2);
        fish.speed = 1;
        fish.fishModel = Child(fishObject.transform, "Model").transform;

        for (int i = 0; i < 2; i++)
        {
            GameObject cow = Child(ambient.transform, "Cow");
            cow.transform.localPosition = new Vector3(i, 0, -i);
            Agent agent = cow.AddComponent<Agent>();
            agent.speed = 1;
            agent.speedMultiplier = 1;
            cow.AddComponent<Animator>();
            cow.AddComponent<Cow>();
        }

        // CharacterRandomizer shows one of the hair objects and colours the shirt's third material.
        GameObject farmer = Child(ambient.transform, "Farmer");
        farmer.SetActive(false);
        CharacterRandomizer randomizer = farmer.AddComponent<CharacterRandomizer>();
        randomizer.hair = new[] { Child(farmer.transform, "Hair1"), Child(farmer.transform, "Hair2") };
        randomizer.hair[0].SetActive(false);
        randomizer.hair[1].SetActive(false);
        randomizer.colors = new[] { Color.red, Color.white };
        randomizer.shirt = Child(farmer.transform, "Shirt").AddComponent<MeshRenderer>();
        randomizer.shirt.sharedMaterials = new[] { NewMaterial(), NewMaterial(), NewMaterial() };
        farmer.SetActive(true);

        // The HUD fades in over the first second.
        GameObject hud = canvas.transform.Find("HUD").gameObject;
        hud.AddComponent<CanvasGroup>().alpha = 0;
        hud.AddComponent<CanvasFadeIn>();

        GameObject controls = UI(canvas.transform, "Controls");
        Label(controls.transform, "Text", "WASD, Q/E, R");
        Btn(controls.transform, "Close", controls.AddComponent<ControllTutorail>().Destroy);
    }
}
