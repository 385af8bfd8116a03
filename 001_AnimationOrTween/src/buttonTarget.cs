using UnityEngine;

// Marks a keyboard button that ButtonManager finds under a tap; the button plays its own audio.
public class buttonTarget : MonoBehaviour
{
}
