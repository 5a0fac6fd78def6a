using UnityEngine;

/// <summary>
/// Moves toward Target at speed units per second, but only while farther away than MaxDist. It
/// destroys itself once Target is gone.
/// </summary>
public class Follower : MonoBehaviour
{
    //Target name
    public Transform Target;
    //Particle speed
    public int speed = 5;
    //Timing
    private Vector3 _startMarker;
    public float MaxDist;
    private float startTime;
    private float _journeyLength;


	// Use this for initialization
	void Start ()
	{
	    startTime = Time.time;
	    _startMarker = transform.position;
	}

    void FixedUpdate()
    {
        //If target killed
        if (Target == null)
        {
            //Destroy particle
            Destroy(gameObject);
            // Destroy only takes effect at the end of the frame. Without this return, reading
            // Target.position below would throw on the destroyed target.
            return;
        }
        //record the current distance between current position and target
        float distance = Vector3.Distance(transform.position, Target.position);
        //If distance are bigger then max allowed
        if (distance > MaxDist)
        {
            //Then graddualy move to targhet
            transform.position = Vector3.MoveTowards(transform.position, Target.position, Time.deltaTime * speed);
        }

    }
}
