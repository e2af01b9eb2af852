/*
 * Gives each character one hair object and a shirt colour in round-robin order, plus up to 5%
 * random size change.
 */
using UnityEngine;

public class CharacterRandomizer : MonoBehaviour {

    public GameObject[] hair;
    public Color[] colors;
    public Renderer shirt;

    /// <summary>
    /// Static, so the cycle continues across all characters; each Start advances before use.
    /// </summary>
    static int indexShirt = 0;
    static int indexHat = 0;

    void Start() {
        indexHat++;
        indexShirt++;

        if (indexHat >= hair.Length) indexHat = 0;
        if (indexShirt >= colors.Length) indexShirt = 0;

        hair[indexHat].SetActive(true);
        shirt.materials[2].color = colors[indexShirt];
        transform.localScale *= Random.Range(0.95f, 1.05f);
    }
}
