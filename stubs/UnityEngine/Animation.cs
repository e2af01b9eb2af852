// Stand-in for UnityEngine.Animator, Avatar and RuntimeAnimatorController (the Unity engine is not available here).
// An Animator keeps the parameter values it is given; nothing is animated.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Avatar : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        // Parameters are runtime state: Instantiate leaves the copy's own empty dictionaries.
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public float speed { get; set; } = 1;
        public Avatar avatar { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            bools.TryGetValue(name, out value);
            return value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        /// <summary>
        /// A number for the name: the CRC-32 of its UTF-8 bytes.
        /// </summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name)) {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }
    }
}
