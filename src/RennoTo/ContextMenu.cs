/*
 * Base for a Unity context menu that stores the data it was opened with, so subclasses can open
 * and later refresh from it; closing clears that data.
 */
using UnityEngine;

namespace RennoTo
{
    public abstract class ContextMenu : MonoBehaviour
    {
        public ContextMenuData menuData;

        RectTransform rect;
        Vector3 position;

        public System.Type contextDataType { get; protected set; }

        public void OpenContextMenu(ContextMenuData data, Vector3 position)
        {
            this.menuData = data;
            Open(data);
        }

        protected abstract void Open(ContextMenuData data);

        public void RefreshContextMenu()
        {
            // Reuses the data stored by OpenContextMenu, so after CloseContextMenu this passes
            // null.
            Refresh(menuData);
        }

        protected abstract void Refresh(ContextMenuData data);

        public void CloseContextMenu()
        {
            menuData = null;
        }

        /// <summary>
        /// Calls Start first, so an override that sets contextDataType has run even before Unity
        /// calls Start.
        /// </summary>
        public System.Type GetContextType() {  Start(); return contextDataType; }

        protected virtual void Start()
        {
            rect = GetComponent<RectTransform>();
        }
    }
}
