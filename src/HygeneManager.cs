/*
 * Tracks floor dirt for each grid cell inside the restaurant, and keeps a spawned dirt or poop
 * object for each cell whose dirt reaches dirtScoreRequired. SetDirtLevel is the common path: it
 * clamps the value, then spawns, updates or removes the cell's object. It adjusts hygiene through
 * ChangeHygeneStats by the change in whole dirt levels. RemoveDirt lowers a cell by one level, and
 * Save stores only cells that have an object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HygeneManager : Singleton<HygeneManager>, ISaveable
{
    /// <summary>
    /// Each entry holds the spawned object and the whole dirt level last charged to hygiene, which
    /// is value divided by dirtScoreRequired and truncated.
    /// </summary>
    private Dictionary<GridCell, DirtObject> dirts = new Dictionary<GridCell, DirtObject>();
    public float generalHygene;

    //test
    public float testDirt;
    public float testDirt2;

    [Range(0, 1)] public float dirtWeight;
    public int dirtScoreRequired;

    public GameObject dirtPrefab;
    public GameObject poopPrefab;

    float t;

    protected override void Awake()
    {
        base.Awake();
        generalHygene = 0;
    }

    public void RemoveDirt(GridCell cell)
    {
        SetDirtLevel(cell, cell.stats.Dirt - dirtScoreRequired, DirtType.Dirt);
    }

    public void SetDirtLevel(GridCell cell, float value, DirtType dirtType = DirtType.Dirt)
    {
        if (!cell.insideRestaurant)
        {
            return;
        }

        // Dirt ranges from 0 to three levels. Example with dirtScoreRequired 10: setting 25 on a
        // clean cell spawns an object at level 2, shown at 25/30, charges -2 * dirtWeight and
        // submits a brooming order. A RemoveDirt call then gives 15, which is level 1 and refunds
        // 1 * dirtWeight; a second gives 5, which refunds the last level and destroys the object.
        value = Mathf.Clamp(value, 0, 3 * dirtScoreRequired);

        // This checks the cell's dirt before the update. Non-Dirt types only take this branch once
        // the cell already holds at least dirtScoreRequired; Dirt once the new value reaches it.
        if (cell.stats.Dirt >= dirtScoreRequired || dirtType == DirtType.Dirt && value >= dirtScoreRequired)
        {
            if (!dirts.ContainsKey(cell))
            {
                GameObject dirtObj = Instantiate(dirtType == DirtType.Dirt ? dirtPrefab : poopPrefab, cell.worldPosition + Vector3.up * 0.035f, Quaternion.Euler(90, 0, 0), transform);
                if (dirtType == DirtType.Poop || value >= dirtScoreRequired)
                {
                    dirtObj.GetComponent<Dirt>().SubmitBroomingOrder();
                }
                DirtObject obj = new DirtObject();
                obj.obj = dirtObj;
                obj.dirtLevel = (int)(value / dirtScoreRequired);
                ChangeHygeneStats(cell, -obj.dirtLevel * dirtWeight);
                dirts.Add(cell, obj);
                dirts[cell].obj.GetComponent<Dirt>().level = value / (3 * dirtScoreRequired);
                cell.stats.Dirt = value;
                return;
            }

            int level2 = (int)(value / dirtScoreRequired);
            ChangeHygeneStats(cell, (dirts[cell].dirtLevel - level2) * dirtWeight);
            dirts[cell].dirtLevel = level2;
            if (level2 > 0)
            {
                dirts[cell].obj.GetComponent<Dirt>().SubmitBroomingOrder();
                dirts[cell].obj.GetComponent<Dirt>().level = value / (3 * dirtScoreRequired);
            }
        }

        cell.stats.Dirt = value;

        // Below the threshold, the object is destroyed and dropped from tracking, and any tracked
        // level not yet refunded goes back to hygiene.
        if (cell.stats.Dirt < dirtScoreRequired && dirts.ContainsKey(cell))
        {
            int level = (int)(value / dirtScoreRequired);
            ChangeHygeneStats(cell, (dirts[cell].dirtLevel - level) * dirtWeight);
            Destroy(dirts[cell].obj);
            dirts.Remove(cell);
        }
    }

    private void ChangeHygeneStats(GridCell cell, float amount)
    {
        CellStats stats = new CellStats();
        stats.Hygene = amount;
        // A negative amount, meaning more dirt, raises generalHygene, which is kept between 0 and
        // 0.1.
        generalHygene -= amount * 0.033f;
        generalHygene = Mathf.Clamp(generalHygene, 0, 0.1f);
        Singleton<Grid>.Instance.ChangeCellStats(cell, stats, 2);
    }

    public Dirt GetDirt(GridCell cell)
    {
        if (dirts.ContainsKey(cell))
        {
            return dirts[cell].obj.GetComponent<Dirt>();
        }

        return null;
    }

    public void Save(GameDataWriter writer)
    {
        writer.Write(dirts.Count);
        foreach (KeyValuePair<GridCell, DirtObject> pair in dirts)
        {
            writer.Write(pair.Key.gridPosition.x);
            writer.Write(pair.Key.gridPosition.y);
            writer.Write(pair.Key.stats.Dirt);
        }
    }

    public void Load(GameDataReader reader)
    {
        int countDirts = reader.ReadInt();
        for (int i = 0; i < countDirts; i++)
        {
            GridCell cell = Singleton<Grid>.Instance.GetCell((int)reader.ReadFloat(), (int)reader.ReadFloat());
            // The stored dirt is truncated to a whole number and restored with the default Dirt
            // type.
            SetDirtLevel(cell, (int)reader.ReadFloat());
        }
    }
}
