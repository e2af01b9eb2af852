/*
 * Slot machine with four spinning reels. Spin sets a start speed that falls by 8 per second. When
 * the speed passes below zero, the machine stops, pays 3 gambling money and sets finished. Init
 * and Leave each offer a PlaySlotmachine order, so a new guest can use the machine after the
 * previous one leaves. Save and Load write and read the same three fields in the same order.
 */
using UnityEngine;

public class SlotMachine : MonoBehaviour, ISaveable, ISittable
{
    public Transform[] rotators;

    public bool finished { get; private set; }
    public bool spinning;

    public Transform seatTransform;

    float currentRotationSpeed;

    Interactable interactable;

    public bool loaded;
    void Awake()
    {
        interactable = GetComponent<Interactable>();
    }

    public void Init()
    {
        interactable.SubmitOrder(new PlaySlotmachine(this));
    }

    void Update()
    {
        if(spinning)
            currentRotationSpeed -= Time.deltaTime * 8;

        // Expects at least four rotators; reel i turns at (1 + 0.5 i) times the base speed.
        for (int i = 0; i < 4; i++)
        {
			rotators[i].transform.localRotation *= Quaternion.AngleAxis(Time.deltaTime * (currentRotationSpeed + i * currentRotationSpeed * 0.5f), Vector3.up);
		}

		// Only a spinning machine decrements the speed, so this fires once per spin: from 160 that
		// is after 20 s.
		if (currentRotationSpeed < 0)
		{
			spinning = false;
			currentRotationSpeed = 0;
            Singleton<MoneyManager>.Instance.ReceiveMoney(transform.position, 3, MoneyType.Gambling);
			finished = true;
		}
	}

    public void Spin()
    {
        // A running spin is not restarted.
        if(spinning)
        {
            return;
        }
        
        currentRotationSpeed = 160;
        spinning = true;
		finished = false;
	}

	public bool Leave(Guest guest) {
		currentRotationSpeed = 0;
		spinning = false;
		finished = true;

		interactable.SubmitOrder(new PlaySlotmachine(this));

		return true;
	}

	public void Save(GameDataWriter writer)
	{
		writer.Write(spinning);
		writer.Write(currentRotationSpeed);
		writer.Write(finished);
	}

	public void Load(GameDataReader reader)
	{		
		spinning = reader.ReadBool();
		currentRotationSpeed = reader.ReadFloat();
		finished = reader.ReadBool();
	}
}
