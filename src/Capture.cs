/*
 * Holds inspector-set capture options: a flag, an integer and a size choice.
 */
using UnityEngine;
public class Capture : MonoBehaviour {
    public enum ECun
    {
        e65,
        e55,
        e125
    }
    public bool IsCapture = false;
    public int m; 
    public ECun eCun= ECun.e55;
    private void Update()
    {
        
    }

}
