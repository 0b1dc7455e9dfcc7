using UnityEngine;

/// <summary>
/// Declared outside the SylaLio namespace, unlike the other effects.
/// </summary>
public class circleMovement : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public float radius = 0.5f;
    public float time = 6f;

    // Update is called once per frame
    void Update()
    {
        
    }
}
