/*
 * State in which a guest sits on a given toilet until the bladder is empty, then queues a
 * hand-washing order. The toilet is saved by position and looked up again on load.
 */
using RennoTo;
using DialogueEditor;
using UnityEngine;
public class Pissing : State
{
    Toilet toilet;
    public Pissing(Toilet toilet)
    {
        this.toilet = toilet;
    }
    /// <summary>
    /// Fails when no toilet was supplied. Otherwise it snaps the guest 0.2 units along the toilet's
    /// -right, turned -90 degrees about Y, and adds one poop.
    /// </summary>
    protected override bool InitializeState()
    {
        if (toilet == null)
        {
            return false;
        }
        aiBase.transform.position = toilet.transform.position + toilet.transform.right * -0.2f;
        aiBase.transform.rotation = toilet.transform.rotation * Quaternion.Euler(0, -90, 0);
        aiBase.anim.SetBool("IsSitting", true);
        aiBase.anim.SetBool("IsEating", false);
        ((Guest)aiBase).sittable = toilet;

        if (((Guest)aiBase).gender == Gender.Men)
            aiBase.GetComponentInChildren<Clothing>().pantsObject.SetActive(false);

        toilet.poop.AddPoop();
        return true;
    }

    protected override ExecutionStatus ExecuteState()
    {
        aiBase.anim.SetBool("IsEating", false);
        // The bladder drains 7 units per second; for example, 70 units take 10 seconds. The finish
        // block then runs once.
        if (((Guest)aiBase).state.Bladder <= 0)
        {
            aiBase.anim.SetBool("IsSitting", false);
            if (((Guest)aiBase).gender == Gender.Men)
                aiBase.GetComponentInChildren<Clothing>().pantsObject.SetActive(true);
            Order[] o = OrderManager.Instance.RequestOrder(typeof(Washhands), aiBase, false, true);
            // Dirtyness grows by half on every finished visit, whether or not a sink was found.
            aiBase.agent.dirtyness *= 1.5f;

            if (o != null)
                aiBase.SubmitOrders(o);
            else
            {
                // The int overload excludes 4, so the missing-sink warning shows with a 1 in 4
                // chance.
                if (Random.Range(0, 4) == 1)
                    MessageBox.Instance.ShowMessage("水槽数量不足", MessageType.Warning);
            }
            return ExecutionStatus.Finished;
        }
        else
        {
            ((Guest)aiBase).state.Bladder -= Time.deltaTime * 7;
            return ExecutionStatus.InProcess;
        }

    }

    protected override void CancelState()
    {

    }

    protected override void SaveState(GameDataWriter writer)
    {
        writer.Write(toilet.transform.position);
    }
    protected override void LoadState(GameDataReader reader)
    {
        // The position written by SaveState must equal a key in toilets for this lookup to
        // succeed. Orders still on that toilet are cancelled after loading.
        toilet = Restaurant.Instance.toilets[reader.ReadVector3()];
        toilet.gameObject.GetComponent<Interactable>().CancelAllOrders();
    }


}
