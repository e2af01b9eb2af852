/*
 * Forwards menu button actions to the ObjectSelector, which assigns itself here when it opens this
 * menu window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectMenu : MonoBehaviour
{
    public ObjectSelector selector;
    public void Move()
    {
        selector.Move();
    }

    public void Remove()
    {
        selector.Remove();
    }
}
