/*
 * Holds the list of seats belonging to one table.
 */
using System.Collections.Generic;
using UnityEngine;

public class Table
{
    public List<Seat> seats = new List<Seat>();
}
