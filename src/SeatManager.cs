/*
 * Tracks every registered seat in one of three state lists keyed by SeatState, with a reverse map
 * from each seat to its state; ChangeSeatStateSimple changes both together. Guests request the
 * first empty seat, and on leaving the seat moves to Dirty or Empty. A third map ties plate
 * transforms to seats until the plate is cleaned. Save writes the occupied and dirty seats by
 * chair position along with their tableware, and Load finds each seat by that position and
 * restores its state and items in the same order.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeatManager : Singleton<SeatManager>, ISaveable
{
    private Dictionary<SeatState, List<Seat>> seats = new Dictionary<SeatState, List<Seat>>();
    private Dictionary<Seat, SeatState> seatState = new Dictionary<Seat, SeatState>();
    private Dictionary<Transform, Seat> plateToSeat = new Dictionary<Transform, Seat>();

    protected override void Awake()
    {
        // Creates a list for state values 0 to 2. Any SeatState used here must fall in that range,
        // or its lookup throws KeyNotFoundException.
        for (int i = 0; i < 3; i++)
        {
            seats[(SeatState)i] = new List<Seat>();
        }
    }

    public void AddSeat(Seat seat, Table table)
    {
        // Dictionary.Add throws if the seat is already registered, and new seats always start
        // Empty.
        seatState.Add(seat, SeatState.Empty);
        seats[seatState[seat]].Add(seat);

        if (!table.seats.Contains(seat))
        {
            table.seats.Add(seat);
        }
    }

    public void RemoveSeat(Seat seat)
    {
        // The list is found through the seat's current state, so that entry must be read before it
        // is removed.
        seats[seatState[seat]].Remove(seat);
        seatState.Remove(seat);
        seat.table.seats.Remove(seat);
        seat.RemoveSeat();
    }

    public void RemoveTable(Table table)
    {
        // Works on a copy because RemoveSeat removes each seat from table.seats while this loop
        // runs.
        Seat[] seatsToDelete = new Seat[table.seats.Count];
        table.seats.CopyTo(seatsToDelete);

        for (int i = 0; i < seatsToDelete.Length; i++)
        {
            RemoveSeat(seatsToDelete[i]);
        }
    }

    public void ChangeSeatState(Seat seat, SeatState newState)
    {
        if (!seatState.ContainsKey(seat))
            return;

        // CleanSeat runs only on a move into Empty from another state; ChangeSeatStateSimple skips
        // it.
        if (newState == SeatState.Empty && seatState[seat] != SeatState.Empty)
        {
            seat.CleanSeat();
        }

        ChangeSeatStateSimple(seat, newState);
    }

    public void ChangeSeatStateSimple(Seat seat, SeatState newState)
    {
        if (!seatState.ContainsKey(seat))
            return;

        seats[seatState[seat]].Remove(seat);
        seats[newState].Add(seat);

        seatState[seat] = newState;
    }

    public Seat GetSeat(SeatState state)
    {
        if (seats[state].Count > 0)
        {
            return seats[state][0];
        }
        else
        {
            return null;
        }
    }

    public Seat GetSeat(SeatState state, int index)
    {
        if (seats[state].Count > index)
        {
            return seats[state][index];
        }
        else
        {
            return null;
        }
    }

    public SeatState GetSeatState(Seat seat)
    {
        return seatState[seat];
    }

    /// <summary>
    /// Takes the first empty seat and marks it Occupied at once, so the next request gets a
    /// different seat.
    /// </summary>
    public Seat RequestSeat(Guest guest)
    {
        if (seats[SeatState.Empty].Count > 0)
        {
            Seat seat = seats[SeatState.Empty][0];

            ChangeSeatState(seat, SeatState.Occupied);

            return seat;
        }

        return null;
    }

    public Seat RequestSeat(Guest guest, int i)
    {
        // Example: with two empty seats, i = 1 claims the second seat and i = 2 returns null.
        if (seats[SeatState.Empty].Count > i)
        {
            Seat seat = seats[SeatState.Empty][i];

            ChangeSeatState(seat, SeatState.Occupied);

            return seat;
        }

        return null;
    }

    public void LeaveSeat(Guest guest)
    {
        if (!seatState.ContainsKey(guest.seat))
            return;

        // The seat turns Dirty only if the guest has eaten and something is still parented under
        // the plate position. Otherwise it goes Empty, which through ChangeSeatState also calls
        // CleanSeat.
        if (guest.state.hasEaten && guest.seat.platePosition != null && guest.seat.platePosition.transform.childCount > 0)
        {
            ChangeSeatState(guest.seat, SeatState.Dirty);
        }
        else
        {
            ChangeSeatState(guest.seat, SeatState.Empty);
        }
    }

    public void CleanSeat(Seat seat, Transform plate)
    {
        if (plateToSeat.ContainsKey(plate))
        {
            plateToSeat.Remove(plate);
        }

        if (!seatState.ContainsKey(seat))
            return;

        ChangeSeatState(seat, SeatState.Empty);
    }

    public Seat GetSeat(Transform plate)
    {
        if (plateToSeat.ContainsKey(plate))
        {
            return plateToSeat[plate];
        }

        return null;
    }

    public void AddPlate(Transform plate, Seat seat)
    {
        plateToSeat.Add(plate, seat);
    }

    public Seat GetSeat(Vector3 seatPosition)
    {
        // Matches by chair position using Unity's Vector3 equality, which tolerates tiny
        // differences. It checks occupied seats, then empty, then dirty, and returns the first
        // hit.
        for (int i = 0; i < seats[SeatState.Occupied].Count; i++)
        {
            if (seats[SeatState.Occupied][i].chairDefaultPostion == seatPosition)
            {
                return seats[SeatState.Occupied][i];
            }
        }

        for (int i = 0; i < seats[SeatState.Empty].Count; i++)
        {
            if (seats[SeatState.Empty][i].chairDefaultPostion == seatPosition)
            {
                return seats[SeatState.Empty][i];
            }
        }

        for (int i = 0; i < seats[SeatState.Dirty].Count; i++)
        {
            if (seats[SeatState.Dirty][i].chairDefaultPostion == seatPosition)
            {
                return seats[SeatState.Dirty][i];
            }
        }

        return null;
    }

    public void Save(GameDataWriter writer)
    {
        // The count uses the same chair-exists filter as the write loop below, so it matches the
        // number of records written.
        int numOccupied = 0;
        for (int i = 0; i < seats[SeatState.Occupied].Count; i++)
        {
            if (Singleton<ObjectManager>.Instance.GetObject(seats[SeatState.Occupied][i].chairID) != null)
            {
                numOccupied++;
            }
        }
        writer.Write(numOccupied);

        for (int i = 0; i < seats[SeatState.Occupied].Count; i++)
        {
            if (Singleton<ObjectManager>.Instance.GetObject(seats[SeatState.Occupied][i].chairID) != null)
            {
                Seat seat = seats[SeatState.Occupied][i];
                writer.Write(seat.chairDefaultPostion);


                // Unity's object-to-bool conversion makes these false when no Plate or Glass child
                // is found.
                bool hasPlate = seat.platePosition.GetComponentInChildren<Plate>() ? true : false;
                bool hasGlass = seat.platePosition.GetComponentInChildren<Glass>() ? true : false;

                // Only logs a plate that is still mapped to this seat but has no Plate child;
                // saving continues.
                if (plateToSeat.ContainsValue(seat) && !seat.platePosition.GetComponentInChildren<Plate>())
                {
                    Debug.LogError("Plate still in plateToSeat");
                }

                writer.Write(hasPlate);
                if (hasPlate)
                {
                    writer.Write(seat.platePosition.GetComponentInChildren<Plate>());
                }

                writer.Write(hasGlass);
                if (hasGlass)
                {
                    writer.Write(seat.platePosition.GetComponentInChildren<Glass>());
                }
            }
        }


        int numDirty = 0;
        for (int i = 0; i < seats[SeatState.Dirty].Count; i++)
        {
            if (Singleton<ObjectManager>.Instance.GetObject(seats[SeatState.Dirty][i].chairID) != null)
            {
                numDirty++;
            }
        }
        writer.Write(numDirty);

        for (int i = 0; i < seats[SeatState.Dirty].Count; i++)
        {
            if (Singleton<ObjectManager>.Instance.GetObject(seats[SeatState.Dirty][i].chairID) != null)
            {
                writer.Write(seats[SeatState.Dirty][i].chairDefaultPostion);

                // A dirty seat stores only a flag for its plate. When there is no plate, the glass
                // under the plate position is written instead.
                bool hasDirtyPlate = plateToSeat.ContainsValue(seats[SeatState.Dirty][i]);
                writer.Write(hasDirtyPlate);
                if (!hasDirtyPlate)
                {
                    writer.Write(seats[SeatState.Dirty][i].platePosition.GetComponentInChildren<Glass>());
                }
            }
        }
    }

    public void Load(GameDataReader reader)
    {
        // Reads fields in exactly the order Save wrote them, so any change to one method must be
        // mirrored in the other.
        int numOccupied = reader.ReadInt();

        for (int i = 0; i < numOccupied; i++)
        {
            Seat seat = GetSeat(reader.ReadVector3());
            seat.CancelEnter();

            // ChangeSeatState calls CleanSeat only for moves into Empty, so this move leaves the
            // seat's items alone.
            ChangeSeatState(seat, SeatState.Occupied);

            if (reader.ReadBool())
            {
                Plate plate = reader.ReadPlate(seat.platePosition);
                plateToSeat.Add(plate.transform, seat);
            }

            if (reader.ReadBool())
            {
                reader.ReadBeer(seat.platePosition);
            }
        }

        int numDirty = reader.ReadInt();

        for (int i = 0; i < numDirty; i++)
        {
            Seat seat = GetSeat(reader.ReadVector3());
            seat.CancelEnter();

            ChangeSeatState(seat, SeatState.Dirty);
            if (reader.ReadBool())
            {
                // Only a flag was saved, so a fresh plate is created, mapped to the seat and then
                // set Dirty.
                Plate plate = Plate.CreatePlate(PlateState.Empty, seat.platePosition);
                plateToSeat.Add(plate.transform, seat);
                plate.ChangeState(PlateState.Dirty);
            }
            else
            {
                reader.ReadBeer(seat.platePosition);
            }
        }

    }
}
