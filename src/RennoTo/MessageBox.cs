/*
 * Shows pop-up messages as prefabs stacked under this RectTransform and suppresses repeats. Each
 * shown text's hash, plus an optional extra hashMessage key, is stored with the unscaled time and
 * blocks that text for 30 seconds. A new message appears only when none is on screen, unless force
 * is set. Force also bypasses the history and does not write to it. LateUpdate reassigns each
 * message's target slot by its list index and prunes old history.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RennoTo
{
    public class MessageBox : Singleton<MessageBox>
    {
        public List<Message> texts = new List<Message>();
        private RectTransform trans;
        public float coordinate;
        public float moveSpeed;
        public float lifeTime;
        public GameObject messagePrefab;
        public float lineSpacing, offset;

        public Texture2D ToughtImage;
        public Texture2D WarningImage;

        public Color red, white, green, redText;
        public Dictionary<int, float> messageHashHistory = new Dictionary<int, float>();

        public SoundDef Warningalert;
        public MessageHistory messageHistory;

        public void ShowMessage(string message, MessageType type)
        {
            ShowMessage(message, type, lifeTime);
        }

        public void ShowMessage(string message, MessageType type, float lifeTime, bool force = false, string hashMessage = "")
        {
            if (messageHashHistory.ContainsKey(Animator.StringToHash(message)) && !force)
            {
                return;
            }

            if (hashMessage != "" && messageHashHistory.ContainsKey(Animator.StringToHash(hashMessage)) && !force)
            {
                return;
            }

            // If the same text is already on screen, its lifetime is renewed instead of adding a
            // duplicate.
            for (int i = 0; i < texts.Count; i++)
            {
                if (texts[i].text.text.Equals(message))
                {
                    texts[i].ResetLifeTime();
                    return;
                }
            }

            // Only add a message if there are no other messages present
            if (texts.Count > 0 && !force)
            {
                return;
            }

            // trans is set in Start, so messages are parented under this box only after Start has
            // run.
            GameObject gameObject = Instantiate(messagePrefab, Vector3.zero, Quaternion.identity, trans);
            Message thisMessage = gameObject.GetComponent<Message>();

            thisMessage.text.text = message;
            thisMessage.moveSpeed = moveSpeed;
            thisMessage.lifeTime = lifeTime;
            gameObject.GetComponent<Image>().color = white;

            switch (type)
            {
                case MessageType.Tought:
                    thisMessage.image.texture = ToughtImage;
                    thisMessage.text.color = new Color(0.1254902f, 0.1254902f, 0.1254902f);
                    thisMessage.image.color = Color.black;
                    break;
                case MessageType.Warning:
                    Audio.Instance.Play(Warningalert);

                    thisMessage.image.texture = WarningImage;
                    gameObject.GetComponent<Image>().color = red;
                    thisMessage.text.color = redText;
                    break;
                case MessageType.Info:
                    thisMessage.image.texture = WarningImage;
                    gameObject.GetComponent<Image>().color = green;
                    break;
            }

            texts.Add(thisMessage);
            messageHistory.AddHistoryMessage(message);


            // A new message is placed a quarter of lineSpacing above its slot, and LateUpdate then
            // sets that slot as its target.
            thisMessage.transform.GetComponent<RectTransform>().anchoredPosition = IndexToPosition(texts.Count - 1, lineSpacing * 0.25f);

            if (!force)
            {
                // Add cannot meet an existing key here, because the check above already returned
                // for it. The extra key uses the indexer and overwrites its time.
                messageHashHistory.Add(Animator.StringToHash(message), Time.unscaledTime);
                if (hashMessage != "")
                {
                    messageHashHistory[Animator.StringToHash(hashMessage)] = Time.unscaledTime;
                }
            }
        }

        void Start()
        {
            trans = this.transform as RectTransform;
        }

        void LateUpdate()
        {
            // Reposition message when one is deleted (destroyed)
            for (int i = 0; i < texts.Count; i++)
            {
                texts[i].targetPosition = IndexToPosition(i);
            }

            // Remove old <message, time> pairs from dictionary
            List<int> removableKeys = new List<int>();

            foreach (KeyValuePair<int, float> pair in messageHashHistory)
            {
                // Unscaled time keeps entries expiring while the game's time scale is zero.
                if (Time.unscaledTime - pair.Value > 30f)
                {
                    removableKeys.Add(pair.Key);
                }
            }

            for (int i = 0; i < removableKeys.Count; i++)
            {
                messageHashHistory.Remove(removableKeys[i]);
            }
        }

        /// <summary>
        /// Index 0 sits at (offset, -offset), and each later index sits lineSpacing lower. For
        /// example, offset 10, spacing 40 and index 2 give (10, -90).
        /// </summary>
        public Vector2 IndexToPosition(int index, float heightOffset)
        {
            return new Vector2(offset, -offset) - Vector2.up * lineSpacing * index + Vector2.up * heightOffset;
        }

        public Vector2 IndexToPosition(int index)
        {
            return IndexToPosition(index, 0);
        }
    }
}
