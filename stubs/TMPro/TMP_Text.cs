// Stand-in for the Unity engine: TMPro's text component, which only keeps its text.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}
