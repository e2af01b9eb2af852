using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace RennoTo
{
    /// <summary>
    /// Main menu panel that lists the save files as LoadButtons, one per file, labelled with the
    /// game's name. A LoadButton selects its file here; Load starts the selected game.
    /// </summary>
    public class LoadingPanel : Singleton<LoadingPanel>
    {
        public GameObject loadButtonPrefab;
        public Transform buttonParent;
        public Color colorSelected;
        public Color colorDeselected;

        private List<GameObject> buttons = new List<GameObject>();
        private string selectedFile;
        private Image selectedImage;

        /// <summary>
        /// The list is rebuilt each time the panel opens, so games saved since then show up.
        /// </summary>
        void OnEnable()
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                Destroy(buttons[i]);
            }
            buttons.Clear();
            selectedFile = null;
            selectedImage = null;

            string[] files = Directory.GetFiles(Application.persistentDataPath, "*" + PersistentStorage.fileExtension);
            System.Array.Sort(files);
            for (int i = 0; i < files.Length; i++)
            {
                GameObject button = Instantiate(loadButtonPrefab);
                button.transform.SetParent(buttonParent, false);
                button.GetComponentInChildren<Text>().text = Path.GetFileNameWithoutExtension(files[i]);
                button.GetComponent<Image>().color = colorDeselected;
                buttons.Add(button);
            }
        }

        public void SelectButton(string text, Image image)
        {
            if (selectedImage != null)
            {
                selectedImage.color = colorDeselected;
            }

            selectedFile = text;
            selectedImage = image;
            selectedImage.color = colorSelected;
        }

        /// <summary>
        /// Does nothing until a file is selected.
        /// </summary>
        public void Load()
        {
            if (selectedFile == null)
                return;

            Singleton<MainMenu>.Instance.LoadGame(selectedFile);
        }
    }
}
