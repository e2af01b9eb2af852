/*
 * Mixes dough for a time the player sets with a slider, then offers the dough for collection. A
 * UseMixer order starts mixing. Update animates the dough and mixer, and when time runs out it
 * marks the dough ready and submits a CollectDough order, whose TakeDough call resets the mixer
 * and offers UseMixer again. The slider data also serves as the context menu content. Save and
 * Load keep the mixing state across sessions.
 */
using RennoTo;
using UnityEngine;

[System.Serializable]
public class DoughMixer : MonoBehaviour, IContextMenuObject, ISaveable
{
    public SliderPanelData data;

    public bool isMixing
    {
        get;
        private set;
    }

    public bool doughIsReady
    {
        get;
        private set;
    }

    public Transform mixer;
    public Transform dough;
    public float mixingTime;
    public float mixingSpeed;
    float t;
    Vector3 doughStartPosition;
    Vector3 doughEndPosition;
    public Interactable interactable;

    private void Awake()
    {
        interactable = GetComponent<Interactable>();
        data = new RennoTo.SliderPanelData();
        data.sliderValue = 0.5f;
        data.title = "Dough mixer";
        data.propertieName = "Mix time";
        doughStartPosition = dough.transform.localPosition;
        // The dough rises 0.3 local units over one mixing run.
        doughEndPosition = doughStartPosition + Vector3.up * 0.3f;
    }

    void Start()
    {
        if(!doughIsReady && !isMixing)
        {
            interactable.SubmitOrder(new UseMixer(this));
        }
    }

    public void StartMixing()
    {
        isMixing = true;
        dough.transform.localPosition = doughStartPosition;
    }

    public void TakeDough()
    {
        doughIsReady = false;
        dough.transform.localPosition = doughStartPosition;
        interactable.SubmitOrder(new UseMixer(this));
    }

    void Update()
    {
        // Mixing lasts mixingTime times (slider + 0.5). With mixingTime 10, a slider of 0.5 gives
        // 10 seconds and a slider of 1 gives 15. The panel's text shows the same value.
        data.textValue = mixingTime * (data.sliderValue + 0.5f);
        if (isMixing)
        {
            t += Time.deltaTime;
            dough.transform.localPosition = Vector3.Lerp(doughStartPosition, doughEndPosition, t / (mixingTime * (data.sliderValue + 0.5f)));
            mixer.transform.localEulerAngles += new Vector3(0, mixingSpeed * Time.deltaTime, 0);
            if(t > mixingTime * (data.sliderValue + 0.5f) && !doughIsReady)
            {
                t = 0;
                isMixing = false;
                doughIsReady = true;
                interactable.SubmitOrder(new CollectDough(this));
            }
        }
    }

    public ContextMenuData GetContextMenuData()
    {
        return data;
    }

    public void Save(GameDataWriter writer)
    {
        // The saved layout is the slider value, then the ready flag. Only when the dough is not
        // ready does the mixing flag follow, and only when mixing does the elapsed time follow.
        // Load reads the values in this same order.
        writer.Write(data.sliderValue);
        writer.Write(doughIsReady);
        if(doughIsReady)
        {
            return;
        }

        writer.Write(isMixing);
        if(isMixing)
        {
            writer.Write(t);
        }
    }

    public void Load(GameDataReader reader)
    {
        data.sliderValue = reader.ReadFloat();
        if (reader.ReadBool())
        {
            doughIsReady = true;
            dough.transform.localPosition = doughEndPosition;
            // Orders already offered are cancelled so that the restored state decides which order
            // exists.
            interactable.CancelAllOrders();
            interactable.SubmitOrder(new CollectDough(this));
            return;
        }

        if(reader.ReadBool())
        {
            isMixing = true;
            t = reader.ReadFloat();
            interactable.CancelAllOrders();
            dough.transform.localPosition = Vector3.Lerp(doughStartPosition, doughEndPosition, t / (mixingTime * (data.sliderValue + 0.5f)));
        }
    }
}
