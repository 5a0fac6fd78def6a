using UnityEngine;
using System.Collections;

/// <summary>
/// Reports block hits and losses to GameController. StartMoving is invoked by name through
/// SendMessage in GameController.PlayGame, so it must keep that name.
/// </summary>
public class Ball : MonoBehaviour
{
    //GameController script link
    public GameController GameController;
    //Particle effects when the ball destroyin the block
    public GameObject Particle;
    //private Ball gameobject Rigidbody component
    private Rigidbody2D rb;
    //Ball's firstvelocity
    public float ballInitialVelocity = 600f;
    //Need to check when ball is beeing controled by player or he is in play 
    private bool ballInPlay;
    // Use this for initialization
    void Start()
    {
        // Cached once. StartMoving and OnTriggerExit2D both use it, so this object must carry a
        // Rigidbody2D.
        rb = GetComponent<Rigidbody2D>();
    }
    //Waiting before ball will be launched
    IEnumerator StartMoving()
    {
        //Turn of animation 
        GetComponent<Animator>().enabled = false;
        //Setting ball local position to zero ( parent is GameObject Platform)
        this.transform.localPosition = new Vector3(0, 0, 0);
        //wait for animation
        yield return new WaitForSeconds(1f);
        //Launch the ball
        rb.AddForce(new Vector3(0, -ballInitialVelocity, 0));
    }
    //Finish the game if ball not in the platform area
    void OnTriggerExit2D()
    {
        //Run game over method
        GameController.GameOver();
        //Making ball sleep
        rb.Sleep();
    }
    //When ball will reach other collider
    void OnCollisionEnter2D(Collision2D other)
    {
        //Create particle effect
        GameObject particle = Instantiate(Particle, this.gameObject.GetComponentInParent<Transform>().position, transform.rotation) as GameObject;
        //If ball destroy the block
        if (other.gameObject.tag == "Player")
        {
            //Count the point
            GameController.AddCount();
        }
        //Destroy the particle after 1 second 
        Destroy(particle, 1f);
    }
}
