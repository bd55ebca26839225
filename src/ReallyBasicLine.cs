using UnityEngine;
using Vectrosity;

// This is the first thing to try out: draw a line with only one line of code
public class ReallyBasicLine : MonoBehaviour {

    void Start()
    {
        // Runs corner to corner, bottom-left to top-right.
        VectorLine.SetLine(Color.white, new Vector2[] { new Vector2(0, 0), new Vector2(Screen.width - 1, Screen.height - 1) });
    }

}
