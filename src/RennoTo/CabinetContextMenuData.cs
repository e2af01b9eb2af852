/*
 * Holds the data for a cabinet's context menu: the cabinet, its plate and glass counts, and a
 * stored transform.
 */
using UnityEngine;
using RennoTo;

namespace RennoTo
{
    public class CabinetContextMenuData : ContextMenuData
    {
        public Cabinet cabinet;
        Transform trans;

        public int numPlates;
        public int numGlasses;
        public CabinetContextMenuData(Transform transform)
        {
            trans = transform;
        }
    }
}
