/*
 * Slides a tunnel tile toward negative x at speed units per second and measures how far it has
 * moved from a start marker. Start snaps the tile onto the marker and fixes y and z, and after
 * that only x changes. The travelled distance can be read, reset to zero or jumped to directly.
 */
using UnityEngine;

public class TunnelTile : MonoBehaviour{

    [SerializeField] private Transform startTransform;
    [SerializeField] private Transform endTransform;

    public float LevelDistanceDone = 0;

    public float speed;

    private Vector3 newPosition = new Vector3(0.0f, 0.0f, 0.0f);

    void Start()
    {
        transform.position = startTransform.position;

        // y and z are captured once here; because Update writes the whole newPosition every frame,
        // any later change to them from elsewhere is overwritten.
        newPosition.y = transform.position.y;
        newPosition.z = transform.position.z;
    }

    void Update(){

        newPosition.x = transform.position.x - speed * Time.deltaTime;
        transform.position = newPosition;
    }

    public float GetLevelDistanceDone(){

        if (!m_AppController.current.isReleaseVersion){
            Debug.Log("GetLevelDistanceDone: " + (startTransform.position.x - transform.position.x));
        }

        // The result is positive as the tile moves left: a start x of 16 and a current x of 10
        // give 6.
        return (startTransform.position.x - transform.position.x);
    }

    public void Reset(){
        transform.position = new Vector3(16.0f, 0, 0.5f);
        // Moving the marker together with the tile makes the measured distance restart at 0.
        startTransform.position = transform.position;
    }

    public void GoToDistanceDone(float distanceToGo){
        // This is the inverse of GetLevelDistanceDone: with x set to start minus distanceToGo,
        // that method returns distanceToGo.
        newPosition.x = startTransform.position.x - distanceToGo;
        transform.position = newPosition;
    }
}
