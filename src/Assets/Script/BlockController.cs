using UnityEngine;
using System.Collections;

/// <summary>
/// Blocks start with their colliders off, so none can be hit until Activate runs. Deactivate and
/// Activate are invoked by name through SendMessage from GameController.
/// </summary>
public class BlockController : MonoBehaviour
{
    //List of blocks
    public GameObject[] Blocks;
    // Use this for initialization
    void Start()
    {
        //Go though the all blocks and deactivate 
        foreach (GameObject Block in Blocks)
        {
            //Switching off the collider of the block
            Block.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    /// <summary>
    /// Colliders go off before the Hide trigger, so a block that is animating away can no longer
    /// score.
    /// </summary>
    IEnumerator Deactivate()
    {
        //Go though the all blocks and deactivate 
        foreach (GameObject Block in Blocks)
        {
            //Switching off the collider of the block
            Block.GetComponent<BoxCollider2D>().enabled = false;
            //Play animation
            Block.GetComponent<Animator>().SetTrigger("Hide");
        }

        //Wait, when animation is finised
        yield return new WaitForSeconds(1f);
     
       
    }

    /// <summary>
    /// Every element of Blocks needs both a BoxCollider2D and an Animator.
    /// </summary>
    IEnumerator Activate()
    {
        //Go though the all blocks and activate 
        foreach (GameObject Block in Blocks)
        {
            //Switching on the collider of the block
            Block.GetComponent<BoxCollider2D>().enabled = true;
            //Play animation
            Block.GetComponent<Animator>().SetTrigger("Show");
        }

        //Wait, when animation is finised
        yield return new WaitForSeconds(0.5f);
      
    }

}
