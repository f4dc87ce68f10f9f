using UnityEngine;

/// <summary>
/// Gently rocks a model in place with a sine wave on its local position and Z rotation.
/// </summary>
public class RandomModelMove : MonoBehaviour {
    private float rangeX, rangeY, tiltZ;
    public float randomMoveX = 20.0f;
    public float randomMoveY = 20.0f;
    public float randomMoveZ = 2.0f;
    
    // Update is called once per frame
    void Update () {
        // rangeX is between 0 and 2/randomMoveX. With 20 it runs from 0 to 0.1.
        rangeX = (Mathf.Sin(Time.time) + 1.0f) / randomMoveX;
        rangeY = (Mathf.Sin(Time.time) + 1.0f) / randomMoveY;
        tiltZ = (Mathf.Sin(Time.time) * randomMoveZ);
        // rangeX - rangeX/2 equals rangeX/2. With the defaults, the model moves between 0 and 0.05 on
        // X and Y.
        transform.localPosition = new Vector3(rangeX - rangeX/2, rangeY - rangeY/2, 0f);
        // The Z tilt swings by plus or minus randomMoveZ degrees. Slerp with 2*deltaTime eases
        // toward it, so the tilt trails the sine a little.
        transform.localRotation = Quaternion.Slerp(transform.localRotation,
                                                   Quaternion.Euler(new Vector3(0f,0f,tiltZ)), 2.0f * Time.deltaTime);
    }
}
