// Stand-in for TextMesh Pro's text component: plain code, not TextMesh Pro. It keeps the text for
// the host to show.
using UnityEngine;

namespace TMPro {
    public class TMP_Text : Behaviour {
        public string text;
    }
}
