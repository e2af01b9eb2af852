/*
 * Randomly picks a guest's gender when the guest is created and sets the guest up to match. It
 * gives the Animator the avatar and controller for that gender, shows only the matching body
 * object, and dresses it through its Clothing. It then points GuestUI at that body's head bone and
 * stores the gender on Guest.
 */
using UnityEngine;

public class GenderSelector : MonoBehaviour
{
    public Avatar men;
    public Avatar woman;
    public GameObject menObject;
    public GameObject womanObject;
    public RuntimeAnimatorController menAnim;
    public RuntimeAnimatorController WomanAnim;

    void Awake()
    {
        // The int overload of Random.Range excludes its upper bound, so this yields 0 or 1, which
        // is then cast to Gender.
        int random = Random.Range(0, 2);
        Gender gender = (Gender)random;

        Animator anim = GetComponent<Animator>();

        if (gender == Gender.Men)
        {
            anim.avatar = men;
            anim.runtimeAnimatorController = menAnim;
            menObject.SetActive(true);
            womanObject.SetActive(false);

            menObject.GetComponent<Clothing>().Init(gender);

            GetComponent<GuestUI>().headBone = menObject.GetComponent<Clothing>().headBone;
        }
        if(gender == Gender.Woman)
        {
            anim.avatar = woman;
            anim.runtimeAnimatorController = WomanAnim;
            womanObject.SetActive(true);
            menObject.SetActive(false);

            womanObject.GetComponent<Clothing>().Init(gender);

            GetComponent<GuestUI>().headBone = womanObject.GetComponent<Clothing>().headBone;
        }

        GetComponent<Guest>().gender = gender;
    }
}
