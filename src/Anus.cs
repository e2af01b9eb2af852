/*
 * Spawns pieces from a prefab at this transform and slides each one out along its forward axis.
 * Once a piece gets far enough away, it is released to physics, and the next piece spawns while
 * pooping is still on. StartPooping starts the chain and StopPooping makes the current piece the
 * last one. AddPoop adds poop dirt to the grid cell under the transform, but only while the chain
 * runs.
 */
using UnityEngine;

public class Anus : MonoBehaviour
{
	public GameObject poopPrefabs;

	GameObject currentPoop;
	bool started;
	float distance;

	int poopAmount;
	FloorPoop floorPoop;
	Rigidbody body;

	private void Update()
	{
		if (currentPoop == null)
		{
			return;
		}

		// The piece moves 0.05 units per second along forward from this transform. If the
		// transform stays still, it passes the 0.085 threshold after about 1.7 seconds.
		if (Vector3.Distance(transform.position, currentPoop.transform.position) < .085f)
		{
			distance += Time.deltaTime * .05f;
			currentPoop.transform.position = transform.position + transform.forward * distance;
		}
		else
		{
			// The piece switches from kinematic to a physics body and gets a spin about the right
			// axis and a small forward push.
			currentPoop.GetComponent<Rigidbody>().useGravity = true;
			currentPoop.GetComponent<Rigidbody>().isKinematic = false;
			currentPoop.GetComponent<Rigidbody>().AddTorque(transform.right * 10, ForceMode.Impulse);
			currentPoop.GetComponent<Rigidbody>().AddForce(transform.forward * .03f, ForceMode.Impulse);

			// After StopPooping the last piece falls and no new one spawns; currentPoop lets go of
			// it, so the forces are applied once.
			if (started)
			{
				InstantiateNewPoop();
			}
			else
			{
				currentPoop = null;
			}
		}
	}

	public void StartPooping()
	{
		// Repeated calls do nothing while running, so callers may call this every frame.
		if (started)
		{
			return;
		}

		InstantiateNewPoop();
		started = true;
	}

	public void StopPooping()
	{
		started = false;
	}

	public void AddPoop()
	{
		if (started)
		{
			// This gives half of dirtScoreRequired plus 0.01. For example, a requirement of 2 adds
			// 1.01 dirt.
			float poop = Singleton<HygeneManager>.Instance.dirtScoreRequired * 3 / 6f + .01f;
			Grid.Instance.CellFromWorldPoint(transform.position).AddDirt(poop, DirtType.Poop);
		}
	}

	private void InstantiateNewPoop()
	{
		// Each new piece starts kinematic and without gravity, so Update alone moves it until
		// release. The distance reset restarts its slide from this transform.
		currentPoop = Instantiate(poopPrefabs, transform.position, Quaternion.LookRotation(transform.forward));
		currentPoop.transform.position = transform.position;
		currentPoop.transform.rotation = Quaternion.LookRotation(transform.forward);
		currentPoop.GetComponent<PoepKlont>().anus = this;
		distance = 0;
		poopAmount++;
		currentPoop.GetComponent<Rigidbody>().useGravity = false;
		currentPoop.GetComponent<Rigidbody>().isKinematic = true;
	}
}
